/*
 * Serializable data records describing indoor scenes, the rooms within them and the furniture in
 * those rooms. They hold only public fields and no behaviour, so nothing here reads, validates or
 * links these values; other code consumes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marking the class Serializable lets Unity show and save its public fields in the inspector and
/// in assets.
/// </summary>
[Serializable]
public class IndoorSceneData
{
	public string indoorSceneName;	

	public string enterCallFuc;
	public string[] roomRandomBackName;
	public int[] roomNumRange;
	
	public List<int> firstRandomRoomID;
	public List<int> middleRandomRoomID;
	public List<int> lastRandomRoomID;
}


[Serializable]
public class RoomData
{
	public string roomName;
	public int[] randomFurnitureNum;
	public List<int> randomFurnitureID;
	
	public float EnemyRate;
	public bool SpeEnemy;
	public int SpeEnemyID;

	public float NPCRate;
	public bool SpeNPC;
	public int SpeNPCID;
	
	public int[] furnitureMustHave;
    public int speDoorID;
    /// <summary>
    /// An object reference rather than an ID, so it must be assigned to a Unity asset or scene
    /// object.
    /// </summary>
    public GameObject speEventPrefab;
}



[Serializable]
public class FurnitureData
{
	public string furnitureName;
	public int randomSpriteNum;
	public string[] furnitureDescribe;
	public float[] randomYPos;
	public int depth;

	public EventChoice[] eventChoices;

	public int meetAddBuff;
	public int meetBuffTime;

    public float randomAboveItemRate;
    public int randomAboveItemNum;

	public float randomAboveFurnitureRate;

	public int[] clickGetItem;
	/// <summary>
	/// Holds a direct asset reference, unlike the numeric item IDs in clickGetItem.
	/// </summary>
	public AudioClip clickSound;

	public bool clickEnd;

	public bool noScale;

	public bool noFlip;

	public Vector3[] randomPosBox;

	public bool forceStop;

	public bool upPivot;
    
	public bool chineseSpe;
	public string chinesePreName;
}
