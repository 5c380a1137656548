/*
 * Each frame, raises the object by upSpeed scaled by RealTime.deltaTime.
 */
using UnityEngine;

public class AdjustPos : MonoBehaviour {
	public float upSpeed;
	void Update () {
		transform.position += new Vector3(0,upSpeed * RealTime.deltaTime,0);
	}
}
