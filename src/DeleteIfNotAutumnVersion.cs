using UnityEngine;

public class DeleteIfNotAutumnVersion : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Removes this object only when the pref is exactly "true".
		if(PlayerPrefs.GetString("NotAutumnVersion") == "true")
		{
			Destroy(gameObject);
		}
	}
}
