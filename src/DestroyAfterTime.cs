using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
	public float lifeTime;
	public float countTime;
	
	// Update is called once per frame
	void Update ()
	{
		// Uses real time, so time scale does not change the lifetime.
		countTime += RealTime.deltaTime;
		if(countTime > lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
