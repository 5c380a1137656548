using UnityEngine;
using System;



[Serializable]
public class EventChoice{
	public string choiceText;
	public bool haveEffect;
	public Attributes effectAttri;
	public int effectRate;
	public string choiceDescribe;
	public int baseChance;
	/// <summary>
	/// Name of the GameController method that a click on this choice sends.
	/// </summary>
	public string callSpeFuc;
	public AudioClip soundClip;
	public bool hide;

	public string successFuc;
	public string successPlayerSpeak;
	public string[] successDescribe;

	public string failFuc;
	public string failPlayerSpeak;
	public string[] failDescribe;

	public int addSuccessNum;
	/// <summary>
	/// Remaining uses; the sprite changer sets it randomly.
	/// </summary>
	public int leftTimes;
	/// <summary>
	/// Uses left at run time, counted down on each click; 0 or below means no limit is shown.
	/// </summary>
	public int nowLeftTimes;

	//parameter pannel
	public int consumeExploreParameter;
	public bool baseParameterRandom;
	public int randomBaseParameterMin;
	public int randomBaseParameterMax;
	public bool recordRandomParameter;

	public bool consumeMood;
	public bool parameterRandom;
	public int randomParameterMin;
	public int randomParameterMax;
	public bool recordRandomParameter2;

	/// <summary>
	/// These flags choose between recorded values and freshly rolled random parameters.
	/// </summary>
	public bool useRecordParameter;
	public bool useRecordRandomParameter;
	public Attributes forceAttribute;

	public bool lotteryRandom;
	public int randomLotteryMin;
	public int randomLotteryMax;
	public bool recordRandomLottery;

}
