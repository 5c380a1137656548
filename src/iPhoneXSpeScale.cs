using UnityEngine;

public class iPhoneXSpeScale : MonoBehaviour {

	public Vector3 speScale;
	// Use this for initialization
	void Awake () {
		// The scale is replaced, not multiplied. It is skipped when isiPhoneX is 0 or missing.
		if (PlayerPrefs.GetInt ("isiPhoneX") == 0) {			
			Destroy (this);
		} else {			
			transform.localScale = this.speScale;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
