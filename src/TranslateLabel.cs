using UnityEngine;

public class TranslateLabel : MonoBehaviour {

	private string keyText;
	public bool keepUpdate;
	// Use this for initialization
	void Start () {
		// The text set on the label in the scene serves as the localization key.
		keyText = GetComponent<UILabel> ().text;
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<UILabel> ().text = LTLocalization.GetText (keyText);
		// Translation repeats every frame while a NewStart-tagged object exists or keepUpdate is
		// set. Destroy removes only this component.
		if (GameObject.FindGameObjectWithTag ("NewStart") == null && !keepUpdate) {
			Destroy (this);
		}
	}
}
