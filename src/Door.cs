/*
 * Shows a localized door description and opens the door once, either through a call to OpenDoor or
 * by setting opened, which Update turns into one OpenDoor call guarded by finishedOpen.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	public int doorType;
	public string[] doorDestribe;
	
	public bool seenThroughed;
	public bool unlocked;
	public bool opened;

	public bool noOpenSound;

	private bool finishedOpen;

	// Use this for initialization
	void Start ()
	{
		GetComponent<EventPointData>().baseDescribe[0] = LTLocalization.GetText(doorDestribe[doorType]);
	}

	void Update()
	{
		if(opened && !finishedOpen)
		{
			OpenDoor();
		}
	}

	public void OpenDoor()
	{
		foreach(Transform item in transform)
		{
			if(item.CompareTag("EventIcon"))
			{
				item.GetComponent<UIPlayTween>().Play(true);
			}
		}
		finishedOpen = true;
		GetComponent<Collider>().enabled = false;
		seenThroughed = true;
		unlocked = true;
		// Switches to the sprite whose name carries the open suffix.
		GetComponent<UISprite>().spriteName += "开";
		GetComponent<UISprite>().MakePixelPerfect();
		GetComponent<TweenScale>().enabled = true;
		GetComponent<TweenAlpha>().enabled = true;
		if(!noOpenSound)
		{
			// Random.Range with ints excludes 7, so one of clips 0 to 6 is chosen.
			NGUITools.PlaySound(Resources.Load("Sound/Door/" + Random.Range(0,7)) as AudioClip);
		}
	}
}
