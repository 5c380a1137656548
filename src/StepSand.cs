using UnityEngine;

/// <summary>
/// A short-lived sand puff. It drifts at a random velocity and destroys itself after 1.58 seconds,
/// around the length of its scale tween.
/// </summary>
public class StepSand : MonoBehaviour {
	
	public Vector3 randomSpeed;

	float timeDelete = 0f;
	// Use this for initialization
	void Start () {
		randomSpeed = new Vector3(Random.Range(-40,30),Random.Range(-30,30),0f);

		float scale=Random.Range(0.7f,1.2f);
		GetComponent<TweenScale>().from = Vector3.one*scale;

		transform.Rotate(new Vector3(0,0,Random.Range(-30,30)));
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition+=randomSpeed*Time.deltaTime;

		timeDelete+=Time.deltaTime;
		if(timeDelete>1.58f)
			Destroy(gameObject);
	}
}
