/*
 * Plays the scale tween forward on enable and reverses it after timeDeactive seconds; 0.2 seconds
 * later it disables the object and resets the count.
 */
using UnityEngine;

public class DeactiveAfterTime : MonoBehaviour
{
	public float timeDeactive;
	public float timeCount;

	void OnEnable()
	{
		GetComponent<TweenScale>().PlayForward();
	}
	// Update is called once per frame
	void Update ()
	{
		timeCount += Time.deltaTime;

		if(timeCount > timeDeactive + 0.2f)
		{
			timeCount = 0;
			gameObject.SetActive(false);
		}
		else if(timeCount > timeDeactive)
		{
			GetComponent<TweenScale>().PlayReverse();
		}
	}
}
