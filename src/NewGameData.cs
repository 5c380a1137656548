/*
 * Plain data holder for the job, difficulty and other new-game settings.
 */
using UnityEngine;

public class NewGameData : MonoBehaviour {
	public int playerJobId;
	public string playerJobName;
	public string playerJobDescribe;
	public int gameDifficulty;
	public int jumpLevel;
	public bool cheatOpen;
}
