/*
 * Serializable spawn descriptors for event prefabs by name, story events by ID and big events,
 * holding Y position, enemy flags, distance windows and world limits; the named kind keeps one
 * flag per world in a four-entry array.
 */
using UnityEngine;
[System.Serializable]
public class EventPrefabData{
	public string eventName;
	public int yPos;
	public bool isEnemy;
	public float startDistance;
	public float endDistance;
	public bool noEnemy;
	public bool beforePlayer;
	public bool useXPos;
	public int xPos;
	public bool[] worldLimit=new bool[4];
	public bool notIndoor;
}

[System.Serializable]
public class StoryEventPrefabData{
	public int storyEventPrefabID;
	public int yPos;
	public bool isEnemy;
	public int worldLimit;
	public float startDistance;
	public float endDistance;
	public bool noEnemy;
	public bool beforePlayer;
}

[System.Serializable]
public class BigEventPrefabData{
	public string bigEventName;
	public int yPos;
	public bool isEnemy;
}
