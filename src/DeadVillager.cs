/*
 * Randomly mirrors the object horizontally and scales it to between 0.7 and 1.
 */
using UnityEngine;

public class DeadVillager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		transform.localScale = new Vector3(Random.Range(0,2)==0 ? 1 : -1,1,1);
		transform.localScale *= Random.Range(0.7f,1f);
	}
}
