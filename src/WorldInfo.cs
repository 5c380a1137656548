/*
 * Per-world settings: name and text, spawn rates for events, NPCs, enemies, houses, signs and
 * traps, allowed house IDs, and decoration count and Y ranges.
 */
using UnityEngine;
using System;

[Serializable]
public class WorldInfo {
	public string worldName;
	public string worldDescribe;
	public float eventRate;
	public float NPCRate;
	public float enemyRate;
	public int[] worldHouseID;
	public float worldHouseRate;
	public int worldNearDecorationNum;
	public int worldNearDecorationYPos;
	public int worldMiddleDecorationYPosMin;
	public int worldMiddleDecorationYPosMax;
	public string endLoadingText;
	public float signRate;
	public float rebelTrapRate;
}
