/*
 * Lines the player says about low health, mood, food or water, with three arrays per stat for
 * three low levels.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerSelfText{

	public string[] hpLowText;//血健康度极低的句子
	public string[] hpLow2Text;//次低血
	public string[] hpLow3Text;//过低血

	public string[] moodLowText;
	public string[] moodLow2Text;
	public string[] moodLow3Text;

	public string[] foodLowText;
	public string[] foodLow2Text;
	public string[] foodLow3Text;

	public string[] waterLowText;
	public string[] waterLow2Text;
	public string[] waterLow3Text;

}
