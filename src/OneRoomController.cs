/*
 * Sets up one room. It spawns the room's overlay into the sibling AbovePanel, then reveals the
 * room at once or creates an unlocked or locked door, and randomizes the net sprites. Update polls
 * the door's Door component to remove the cover once the door is seen through and to latch
 * doorOpened.
 */
using UnityEngine;

public class OneRoomController : MonoBehaviour {
	public RoomController roomController;
	public int doorType;
	public bool seenThroughed;
	public bool doorOpened;
	public GameObject doorPrefab;
	public GameObject door;
	public EventChoice[] brokenDoorChoice;
	public EventChoice[] brokenIronDoorChoice;
	public EventChoice[] ironDoorChoice;
	public GameObject roomAbovePrefab;
	public GameObject roomAbove;
	public GameObject[] furnitureInside;

	/// <summary>
	/// Sprite names indexed by Door.doorType 0 to 3, matching the types CreateDoor assigns.
	/// </summary>
	string[] doorTypeName = new string[]{"木门", "坏木门", "铁门", "坏铁门"};

	/// <summary>
	/// Net sprite variants 0 to 2, since the int Random.Range excludes this value.
	/// </summary>
	int netTypeNum = 3;
	void Start () {
		roomController = GameObject.FindGameObjectWithTag ("RoomController").GetComponent<RoomController> ();
		roomAbove = NGUITools.AddChild (transform.parent.FindChild ("AbovePanel").gameObject, roomAbovePrefab);
		roomAbove.transform.localPosition = transform.localPosition;
		// An already seen-through room gets no door. doorType -1 always gets an unlocked door.
		// Otherwise it is 50/50 between an unlocked door (possibly already open) and CreateDoor.
		if (seenThroughed) {
			OpenCover ();
		} else if (doorType == -1) {
			CreateUnlockedDoor (false);
		} else if (Random.Range (0, 2) == 0) {
			CreateUnlockedDoor (true);
		} else {
			CreateDoor ();
		}

		// Each net gets a random variant and a random horizontal mirror.
		roomAbove.transform.FindChild("UpNet").GetComponent<UISprite>().spriteName = "Net" + Random.Range(0, netTypeNum).ToString() + "Up";
		roomAbove.transform.FindChild("UpNet").transform.localScale = new Vector3(Random.Range(0, 2) == 0 ? 1 : -1, 1, 1);
		roomAbove.transform.FindChild("UpNet").GetComponent<UISprite>().MakePixelPerfect();
		roomAbove.transform.FindChild("DownNet").GetComponent<UISprite>().spriteName = "Net" + Random.Range(0, netTypeNum).ToString() + "Down";
		roomAbove.transform.FindChild("DownNet").transform.localScale = new Vector3(Random.Range(0, 2) == 0 ? 1 : -1, 1, 1);
		roomAbove.transform.FindChild("DownNet").GetComponent<UISprite>().MakePixelPerfect();
	}
	
	void Update () {
		if (!seenThroughed && door.GetComponent<Door> ().seenThroughed) {
			OpenCover ();
		}
		if (!doorOpened && door.GetComponent<Door> ().opened) {
			doorOpened = true;
		}
	}

	public void CreateUnlockedDoor (bool autoOpen) {
		door = NGUITools.AddChild (transform.parent.FindChild ("AbovePanel").gameObject, doorPrefab);
		// Shifted left by half the room width plus half the door width, less 1 so they overlap by
		// one unit, and down 163. A 200-wide room with a 40-wide door gives an x shift of 119.
		door.transform.localPosition = transform.localPosition - new Vector3 (0.5f * (GetComponent<UISprite> ().width + door.GetComponent<UISprite> ().width) - 1, 163, 0);
		// One in five auto-open doors starts open, silent and without a collider, which is 10% of
		// rooms on the random branch of Start. Every other door is just unlocked.
		if (autoOpen && Random.Range (0, 5) == 0) {
			door.GetComponent<Door> ().opened = true;
			door.GetComponent<Door> ().noOpenSound = true;
			door.GetComponent<Collider> ().enabled = false;
		} else {
			door.GetComponent<Door> ().unlocked = true;
		}
	}

	public void OpenCover ()
	{
		seenThroughed = true;
		roomAbove.transform.FindChild ("Cover").gameObject.SetActive (false);
	}

	public void CreateDoor ()
	{
		door = NGUITools.AddChild (transform.parent.FindChild ("AbovePanel").gameObject, doorPrefab);
		// Random.Range(0,5) gives 0 to 4, so this branch is taken 4/5 of the time in world 0, 3/5
		// in world 1, and never from world 4 on. Half of these become broken wood, and the rest
		// keep the prefab's type and event data.
		if(Random.Range(0, 5) <= 3 - GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().nowWorld){
			if(Random.Range(0, 2) == 0){
				door.GetComponent<Door>().doorType = 1;
				door.GetComponent<EventPointData>().eventName = "破木门";
				door.GetComponent<EventPointData>().eventChoices = brokenDoorChoice;
			}
		}else{
			// Otherwise it is an even split between a broken iron door and an iron door, each with
			// its own choice set.
			if(Random.Range(0, 2) == 0){
				door.GetComponent<Door>().doorType = 3;
				door.GetComponent<EventPointData>().eventName = "破铁门";
				door.GetComponent<EventPointData>().eventChoices = brokenIronDoorChoice;
			}else{
				door.GetComponent<Door>().doorType = 2;
				door.GetComponent<EventPointData>().eventName = "铁门";
				door.GetComponent<EventPointData>().eventChoices = ironDoorChoice;
			}
		}
		door.GetComponent<UISprite> ().spriteName = doorTypeName [door.GetComponent<Door> ().doorType];
		// Must run before positioning, which reads the door's final width.
		door.GetComponent<UISprite> ().MakePixelPerfect ();
		door.transform.localPosition = transform.localPosition - new Vector3 (0.5f * (GetComponent<UISprite> ().width + door.GetComponent<UISprite> ().width) - 1, 163, 0);
	}
}
