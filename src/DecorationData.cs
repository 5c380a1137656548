/*
 * Serializable settings for spawning one decoration: weight, world limit, layering, Y range, name
 * variants, depth and scale.
 */
using UnityEngine;
using Random = UnityEngine.Random;
[System.Serializable]
public class DecorationData{
	public string decorationName;
	public int rateValue;
	public int worldLimit;
	public bool beforePlayer;
	public int speYPos;
	public int speYPosMin;
	public int randomNameNum;
	public int forceDepth;
	public float baseScale=1f;
}
