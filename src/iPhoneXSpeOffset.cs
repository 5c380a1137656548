using UnityEngine;

public class iPhoneXSpeOffset : MonoBehaviour {

	public Vector3 speOffset;
	private Vector3 originPos;
	// Use this for initialization
	void Awake () {
		originPos = transform.localPosition;		
		// GetInt returns 0 for a missing key. The offset is added once, or the component removes
		// itself.
		if (PlayerPrefs.GetInt ("isiPhoneX") == 0) {			
			Destroy (this);
		} else {
			transform.localPosition += this.speOffset;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
