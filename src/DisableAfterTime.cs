using UnityEngine;

public class DisableAfterTime : MonoBehaviour
{
	public float lifeTime;
	public float countTime;
	// Update is called once per frame
	void Update ()
	{
		// Scaled time; the count resets so the object can be reused after re-enabling.
		countTime += Time.deltaTime;
		if(countTime > lifeTime)
		{
			countTime = 0;
			gameObject.SetActive(false);
		}
	}
}
