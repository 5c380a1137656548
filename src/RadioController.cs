/*
 * Plays a random radio clip from a random point and keeps background music off while the radio
 * exists. It does this by setting noBgm on the GameController's BGMController every frame and
 * clearing it on destroy.
 */
using UnityEngine;

public class RadioController : MonoBehaviour {

	public AudioClip[] radioClip;
	private GameObject gameController;
	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag("GameController");

		if(radioClip.Length > 0 && radioClip[0]!=null)
		{
			GetComponent<AudioSource>().clip = radioClip[Random.Range(0,radioClip.Length)];
			// For example, a 100-second clip starts somewhere between 0 and 70 seconds.
			GetComponent<AudioSource>().time = Random.Range(0,0.7f*GetComponent<AudioSource>().clip.length);
			GetComponent<AudioSource>().Play();
		}
		else
		{
			// With no clips the radio removes itself, and OnDestroy then clears noBgm.
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		gameController.GetComponent<BGMController>().noBgm = true;
	
	}

	void OnDestroy()
	{
		gameController.GetComponent<BGMController>().noBgm = false;
	}
}
