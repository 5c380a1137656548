/*
 * Fades a weather effect in and out by ramping particle emission rates and sound volume. Awake
 * records each emitter's configured min/max emission as targets. WeatherStart zeroes them and the
 * volume. The starting flag, set elsewhere, then raises them over startTime seconds. ending lowers
 * them over endTime seconds and deactivates the object once emitter 0 has been at or below zero
 * for over 3 s.
 */
using UnityEngine;

public class WeatherSPEController : MonoBehaviour {
	public ParticleEmitter[] emitters;
	public float startTime; 
	public float endTime;
	private float[] minNums;
	private float[] maxNums;
	private AudioSource weatherSound;

	public bool starting;
	public bool ending;
	public float endTimeDelay;

	// Use this for initialization
	void Awake () {

		weatherSound = GetComponent<AudioSource> ();	
		minNums = new float[emitters.Length];
		maxNums = new float[emitters.Length];
		for (int i = 0; i < emitters.Length; i++) {
			minNums [i] = emitters [i].minEmission;
			maxNums [i] = emitters [i].maxEmission;
		}

	}				
	public void WeatherStart () {
		
		for (int i = 0; i < emitters.Length; i++) {
			emitters [i].minEmission = 0f;
			emitters [i].maxEmission = 0f;
		}	
		weatherSound.volume = 0f;
		endTimeDelay = 0f;
	}
	// Update is called once per frame
	void Update () {
		if (starting) {
			for (int i = 0; i < emitters.Length; i++) {
				// Rate per second is target/startTime; for example, a target of 20 with startTime
				// 4 rises by 5 per second.
				emitters [i].minEmission += (minNums [i] * Time.deltaTime / startTime);
				emitters [i].maxEmission += (maxNums [i] * Time.deltaTime / startTime);
			}
			// Volume goes from 0 to 1 over startTime.
			weatherSound.volume += (Time.deltaTime / startTime);
			// Only emitter 0 is checked to end the ramp.
			if (emitters [0].minEmission >= minNums [0]) {
				starting = false;
			}
		} else if (ending) {			
			for (int i = 0; i < emitters.Length; i++) {
				emitters [i].minEmission -= (minNums [i] * Time.deltaTime / endTime);
				emitters [i].maxEmission -= (maxNums [i] * Time.deltaTime / endTime);
			}
			weatherSound.volume -= (Time.deltaTime / endTime);
			if (emitters [0].minEmission <= 0f) {				
				endTimeDelay += Time.deltaTime;
				if (endTimeDelay > 3f) {
					endTimeDelay = 0f;
					ending = false;
					this.gameObject.SetActive (false);	
				}
			}
		}
	}
}
