/*
 * Runs a tapping contest on a 0–100 strength scale that starts at 50. Strength drains at
 * strDownSpeed per second once the first tap arrives, and each AddStrNum tap adds 3. Reaching 0 or
 * 100 sends loseCallFuc or winCallFuc to the GameController, resets strength to 50 and hides the
 * panel.
 */
using UnityEngine;

public class WrestUI : MonoBehaviour {

	private float strNum = 50f;
	private bool startWrest;
	public UISprite strBar;
	private int strBarWidth;
	public float strDownSpeed;
	public string winCallFuc;
	public string loseCallFuc;
	public UILabel buttonText;
	// Use this for initialization
	void Start () {
		strBarWidth = strBar.GetComponent<UISprite> ().width;
	}

	// Update is called once per frame
	void Update () {
		if (startWrest) {
			strNum -= (Time.deltaTime * strDownSpeed);
		}
		// Example: strength 25 on a 200-wide bar gives width 50.
		strBar.GetComponent<UISprite> ().width = (int)(strBarWidth * strNum / 100f);
		if (strNum <= 0f) {
			GameObject.FindGameObjectWithTag ("GameController").SendMessage (loseCallFuc);
			startWrest = false;
			strNum = 50f;
			this.gameObject.SetActive (false);
			NGUITools.PlaySound ((Resources.Load ("Sound/EndBell")) as AudioClip);
			// Each loss slows the drain by 2, down to 9; for example, 15 becomes 13.
			strDownSpeed = Mathf.Max (9f, strDownSpeed - 2f);

		} else if (strNum >= 100f) {
			GameObject.FindGameObjectWithTag ("GameController").SendMessage (winCallFuc);
			startWrest = false;
			strNum = 50f;
			this.gameObject.SetActive (false);
			NGUITools.PlaySound ((Resources.Load ("Sound/EndBell")) as AudioClip);
		}
	}


	public void AddStrNum () {
		startWrest = true;
		strNum += 3f;
	}
}
