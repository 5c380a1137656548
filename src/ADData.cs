/*
 * Serializable ad timers and a per-world food ad count.
 */
using UnityEngine;

[System.Serializable]
public class ADData{
	//食物类AD时间
	public float foodADTime;
	//食物类AD次数
	public int thisWorldFoodADNum;
	//剧情概率修正AD时间
	public float chanceADTime;
}
