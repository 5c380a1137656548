/*
 * Destroys any object tagged PickUp or Decoration whose collider enters this trigger.
 */
using UnityEngine;

public class DestroyBox : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("PickUp") || other.CompareTag("Decoration"))
		{
			Destroy(other.gameObject);
		}
	}
}
