/*
 * A click closes the shown paper once: it hides the back, reverses the paper tween, disables its
 * own collider, notifies the GameController and plays a sound.
 */
using UnityEngine;

public class PaperUI : MonoBehaviour
{
	void Start ()
	{
	}

	void OnClick()
	{
		if(GetComponent<BoxCollider>().enabled)
		{
			transform.FindChild("back").gameObject.SetActive(false);
			transform.FindChild("Paper").GetComponent<TweenPosition>().PlayReverse();
			GetComponent<BoxCollider>().enabled=false;
			GameObject.FindGameObjectWithTag("GameController").SendMessage("StopPaperInfo");
			GetComponent<AudioSource>().Play();
		}
	}
}
