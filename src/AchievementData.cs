/*
 * Serializable record of one achievement's text fields and integer goal array.
 */
using UnityEngine;

[System.Serializable]
public class AchievementData {
    public string achName;
    public string achDescribe;
    public string playerPrefabName;
    public string dataType;
    public int[] goal;
}
