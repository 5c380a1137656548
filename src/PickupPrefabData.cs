/*
 * Spawn entry for a pickup prefab: weight, start distance and per-world flags.
 */
using UnityEngine;
[System.Serializable]
public class PickupPrefabData{
	public GameObject pickupPrefab;
	public int rateValue;
	public float startDistance;
	public bool[] worldLimit = new bool[4];
}
