/*
 * Serializable item records: ItemData holds the name, weight, value, text and sounds every item
 * shares, and WeaponData, FoodData and PartData each add the fields of one item kind.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ItemData{
	public string name;
	public float weight;
	public float value;
	public string detail;
	public AudioClip clickSound;
	public AudioClip discardSound;
}
//装备的变量结构，继承自itemdata
[System.Serializable]
public class WeaponData:ItemData{
	public int equipType;//类型
	public int mainMaxNum;//主要属性的最大值
	public int mainMinNum;//主要属性的最小值
	public int sideNum;//次要属性
	/// <summary>
	/// Shown as the attack speed line in the equipment panel.
	/// </summary>
	public float weaponSpeed;
	public int mainAttriEff;//表示了对应装备的攻击主要影响什么属性
	public AudioClip[] attackSound;//声音
}


//食物变量结构，继承自itemdata
[System.Serializable]
public class FoodData:ItemData{
	public int gainFood;
	public int gainWater;
	public int gainHp;
	public int gainMood;
	public int ateLeftID;
	public bool unRotten;
	public int addBuffID;
	public float buffTime;
	public bool cureBadBuff;			//治疗坏的buff
	public bool cureBleedBuff;		//治疗出血
}

//部件
[System.Serializable]
public class PartData:ItemData{
	public bool isToy;
}
