/*
 * Runs the outdoor weather cycle. A timer alternates between weathers[0] and a randomly drawn
 * weather, and the current weather's buff and effect object follow the player in and out of doors.
 * Named weathers also roll small buff chances once a second. Each switch removes the old buff
 * before the new one is added.
 */
using UnityEngine;

public class EnvironmentController : MonoBehaviour {
	
	public Weather[] weathers;
	public Weather nowWeather;
	public GameObject[] environmentSPE;
	public float weatherChangeTime;
	bool weatherStarted = false;
	public float lastWeatherChangeTime;
	Player player;
	float weatherBuffTimeCount=1f;

	// Use this for initialization
	void Start () {
		// Clears every weather's buff at start so none survives from earlier play before the cycle
		// begins.
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		for(int i=0;i<weathers.Length;i++){
			player.RemoveBuff(weathers[i].addBuffID);
		}
	}

	void StartSandWeather(){
		nowWeather = weathers[1];
		weatherChangeTime = 15f;
		nowWeather.weatherPrefab.SetActive(true);
		nowWeather.weatherPrefab.GetComponent<WeatherSPEController> ().starting = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Outdoors the timer always runs; indoors it runs only while a named weather is current,
		// so an unnamed weather waits while the player is inside.
		if (!GetComponent<GameController> ().isIndoor || nowWeather.weatherName != string.Empty) {
			lastWeatherChangeTime += Time.deltaTime;
		}
		if (GetComponent<GameController> ().isIndoor) {
			if(nowWeather.weatherName!=string.Empty){
				player.RemoveBuff(nowWeather.addBuffID);
				nowWeather.weatherPrefab.SetActive(false);
			}
		} else {

			if (nowWeather.weatherName != string.Empty) {
				// Applied again each outdoor frame with -99f as the time, pairing with the indoor
				// removal above.
				player.AddBuff (nowWeather.addBuffID, -99f);
				nowWeather.weatherPrefab.SetActive (true);
			}
			if (lastWeatherChangeTime >= weatherChangeTime) {
				player.RemoveBuff (nowWeather.addBuffID);
				lastWeatherChangeTime = 0;
				Weather lastWeather = nowWeather;
				if (nowWeather != weathers [0]) {
					if(nowWeather.endPlayerSpeak.Length>0){
						player.PlayerTalk(nowWeather.endPlayerSpeak[Random.Range(0,nowWeather.endPlayerSpeak.Length)]);
					}
					nowWeather = weathers [0];
					weatherChangeTime = weathers [0].weatherLastTime;
				} else {
					// Draws any entry, weathers[0] included, and redraws until that weather's
					// worldLimit flag for the current world is true; with four weathers
					// Random.Range(0, 4) yields 0 to 3.
					nowWeather = weathers [Random.Range (0, weathers.Length)];
					while (!nowWeather.worldLimit [GetComponent<GameController> ().nowWorld]) {
						nowWeather = weathers [Random.Range (0, weathers.Length)];
					}
					weatherChangeTime = nowWeather.weatherLastTime;
					if (nowWeather.addBuffID != -1) {
						player.AddBuff (nowWeather.addBuffID, -99f);
					}
					if(nowWeather.startPlayerSpeak.Length>0){
						player.PlayerTalk(nowWeather.startPlayerSpeak[Random.Range(0,nowWeather.startPlayerSpeak.Length)]);
					}
				}
				// Only a real change starts the new effect and flags the old one as ending;
				// drawing the same weather again leaves its effect running.
				if(nowWeather!=lastWeather){
					if(nowWeather.weatherPrefab!=null){
						nowWeather.weatherPrefab.SetActive(true);
						nowWeather.weatherPrefab.GetComponent<WeatherSPEController>().starting = true;
						nowWeather.weatherPrefab.GetComponent<WeatherSPEController>().WeatherStart();
					}
					if(lastWeather.weatherPrefab!=null){
						lastWeather.weatherPrefab.GetComponent<WeatherSPEController>().ending = true;
					}
				}
			}
			// Counts down one second between rolls, so each 1% chance below is tried about once
			// per second while outdoors.
			weatherBuffTimeCount-=Time.deltaTime;
			if(weatherBuffTimeCount<0){
				weatherBuffTimeCount = 1f;
				if(nowWeather.weatherName=="沙尘暴" && Random.Range(0f,1f)<0.01f){
					GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().AddBuff(29,10f);
				}
				if(nowWeather.weatherName=="暴雨"){
					if(Random.Range(0f,1f)<0.01f){
						GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().AddBuffTime(21,30f);
					} 
					if(Random.Range(0f,1f)<0.01f){
						GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().AddBuffTime(28,20f);
					}
				}
			}
		}
	}
}
