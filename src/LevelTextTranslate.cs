/*
 * Sets its label to the localized 等级 text followed by the GameObject's own name.
 */
using UnityEngine;

public class LevelTextTranslate : MonoBehaviour {

	void Start () {
		this.GetComponent<UILabel>().text = LTLocalization.GetText("等级") + this.gameObject.name;
	}
}
