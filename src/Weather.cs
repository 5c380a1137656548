using UnityEngine;

[System.Serializable]
public class Weather
{
	public string weatherName;
	public GameObject weatherPrefab;
	public float weatherSpeed;
	
	public float weatherLastTime;

	public string[] startPlayerSpeak;
	public string[] endPlayerSpeak;

	/// <summary>
	/// -1 means this weather adds no buff.
	/// </summary>
	public int addBuffID = -1;
	/// <summary>
	/// 0是马卢岛 1是猪人岛 2是猫咪岛 3是蜂巢岛 废弃 true代表会激活 false代表不会
	/// </summary>
	public bool[] worldLimit = new bool[4];

	public Weather()
	{
		
	}
}
