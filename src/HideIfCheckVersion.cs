using UnityEngine;

/// <summary>
/// Hides this object at start when the CheckVersion preference is 1.
/// </summary>
public class HideIfCheckVersion : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("CheckVersion") == 1){
			this.gameObject.SetActive(false);
		}
	}
}
