/*
 * Lets a joystick pick up the nearest listed object when the PlayerPrefs value Platform is PS4; on
 * any other platform the component destroys itself in Awake. Each frame Update prunes null,
 * inactive or collider-disabled entries. When there is no fight, no DoingStuff time, no tutorial,
 * no open menu and no enabled paperUI collider, it sorts pickUps by distance, shows pickUpIcon
 * under the nearest one, and forwards JoystickButton1 press and release to it as OnPress.
 */
using UnityEngine;
using System.Collections.Generic;

public class JoystickPickUp : MonoBehaviour
{
	public List<Transform> pickUps;
	public GameObject pickUpIcon;

	private GameController gameController;

	void Awake ()
	{
		if (PlayerPrefs.GetString("Platform")!="PS4")
		{
			Destroy(this);
		}
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	// Update is called once per frame
	void Update ()
	{
		// Walks backwards so that removing an entry does not skip the one after it.
		for (int i=pickUps.Count-1;i>=0;i--)
		{
			if (pickUps[i] == null || !pickUps[i].gameObject.activeInHierarchy || !pickUps[i].GetComponent<Collider>().enabled)
			{
				pickUps.Remove(pickUps[i]);
			}
		}

		if (pickUps.Count!=0 && !gameController.fighting && gameController.stuffUI.GetComponent<DoingStuff>().totalTime == 0 
		    && gameController.GetComponent<GameTutorial>().tutorialStarted==0 
		    && !gameController.itemMenu.activeInHierarchy && !gameController.settingMenu.activeInHierarchy && !gameController.verySpeTalkUI.activeInHierarchy
		    && !gameController.paperUI.GetComponent<Collider>().enabled)
		{	
			SortPickUps(pickUps,0,pickUps.Count-1);
			pickUpIcon.SetActive(true);
			pickUpIcon.transform.position = new Vector3(pickUps[0].transform.position.x,pickUps[0].transform.position.y-
			                                            pickUpIcon.GetComponent<UISprite>().height*0.5f*GameObject.Find("UI Root").transform.localScale.y,pickUps[0].transform.position.z);
			// Press and release are forwarded only when the nearest pick-up is less than 2 units
			// away horizontally.
			if (Input.GetKeyDown(KeyCode.JoystickButton1) && DistanceFromPlayer(pickUps[0]) < 2)
			{
				pickUps[0].SendMessage("OnPress", true,SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetKeyUp(KeyCode.JoystickButton1) && DistanceFromPlayer(pickUps[0]) < 2)
			{
				pickUps[0].SendMessage("OnPress", false,SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			pickUpIcon.SetActive(false);
		}
	}

	/// <summary>
	/// Partition step of a quicksort. The first element is the pivot; farther entries move right,
	/// nearer ones move left, and the pivot lands where low and high meet, whose index is returned.
	/// For example, distances 3, 1, 5 become 1, 3, 5 and the call returns 1.
	/// </summary>
	int SortPickUpsUnit (List<Transform> pickUps,int low,int high)
	{
		Transform pivot = pickUps[low];
		
		while (low < high) 
		{
			while(DistanceFromPlayer(pickUps[high])>=DistanceFromPlayer(pivot)&&high>low)
			{
				high--;
			}
			pickUps[low] = pickUps[high];
			
			while(DistanceFromPlayer(pickUps[low])<=DistanceFromPlayer(pivot)&&high>low)
			{
				low++;
			}
			pickUps[high] = pickUps[low];
		}
		
		pickUps[low] = pivot;
		
		return high;
	}

	/// <summary>
	/// Sorts in ascending DistanceFromPlayer order, so index 0 is the nearest pick-up.
	/// </summary>
	void SortPickUps (List<Transform> pickUps,int low,int high)
	{
		if (low < high) 
		{
			int mid = SortPickUpsUnit(pickUps,low,high);
			SortPickUps(pickUps,low,mid-1);
			SortPickUps(pickUps,mid+1,high);
		}
	}

	/// <summary>
	/// Measures only the x gap between the pick-up and this component's transform.
	/// </summary>
	float DistanceFromPlayer (Transform pickUp)
	{
		return Mathf.Abs(pickUp.position.x - transform.position.x);
	}
}
