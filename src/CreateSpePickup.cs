/*
 * On Start, spawns spePickUp under the PickUps object at this object's and its parent's local
 * positions plus offSet.
 */
using UnityEngine;

public class CreateSpePickup : MonoBehaviour
{
	public GameObject spePickUp;
	public Vector3 offSet;
	// Use this for initialization
	void Start ()
	{
		
		GameObject spePickUpInstance = NGUITools.AddChild(GameObject.Find("PickUps"),spePickUp);
		spePickUpInstance.transform.localPosition = transform.localPosition + transform.parent.localPosition + offSet;
	}
}
