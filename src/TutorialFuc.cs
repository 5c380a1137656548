/*
 * On click, asks the GameController to run MainTutorialGo by message.
 */
using UnityEngine;

public class TutorialFuc : MonoBehaviour {

	void OnClick () {
		GameObject.FindGameObjectWithTag ("GameController").SendMessage ("MainTutorialGo");
	}
}
