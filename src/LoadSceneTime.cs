using UnityEngine;

public class LoadSceneTime : MonoBehaviour {

	public string loadSceneName;
	public float loadSceneTime;


	private float timePassed;

	// Use this for initialization
	void Start () {
		timePassed = 0;
	}
	
	// Update is called once per frame
	void Update () {
		timePassed += Time.deltaTime;

		// Strictly greater, so a loadSceneTime of 0 still waits one frame.
		if(timePassed > loadSceneTime){
			Application.LoadLevel(loadSceneName);
		}
	}
}
