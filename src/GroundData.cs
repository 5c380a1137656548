/*
 * Serializable ground type with speed, mood and distance values and four world flags.
 */
using UnityEngine;

[System.Serializable]
public class GroundData  {
    public string name;
    public float speedEff;
    public float moodEff;
    public float baseDistance;
    public bool[] worldLimit=new bool[4];
}
