/*
 * Holds one saved game as a plain record with public fields. The first group mirrors the Player:
 * attributes, survival meters, tools, inventory, combat modifiers, equipment, skills and buffs.
 * The second group mirrors the GameController: world, clock, travel, event and ground state.
 * GameDataManager fills it field by field before writing it out as XML through XmlSaver. On load
 * it reads the record back and copies the same fields the other way.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class GameData{

	//Player
	
	public string key;
	public string playerName;
	public int level;
	public float exp;
	public int attriPoint;
	public int skillPoint;
	public int str ;
	public int agl ;
	public int inte ;
	public int con ;
	public float speed;
	public float maxHp ;
	public float hp ;
	public int maxMood  ;
	public float mood ;
	public int maxFood ;
	public float food;
	public int maxWater;
	public float water;

	/// <summary>
	/// Starts as four zeros, but GameIntoGameData replaces it with the player's own array, so after
	/// a save its length follows the player's array.
	/// </summary>
	public int[] toolsLevel = new int[4];
	public float nowWeight ;
	public float maxWeight ;
	public int money ;
	public List<InventoryItem> inventoryItem ;

	public float minAttack ;
	public float maxAttack ;
	public float minDefence ;
	public float maxDefence ;
	public float accSpePercent;
	public float attackSpePercent ;
	public float attackStrSpePercent ;
	public float attackAglSpePercent ;
	public float defenceSpePercent;
	public float handCritAtkSpePercent ;
	public float cirtAtkRateSpeAdd ;
	public float cirtAtkPercentSpeAdd;
	public float evdRateSpeAdd ;
	public float anotherAtkRateSpeAdd ;
	public float doubleDefRateSpeAdd;
	public float maxHpSpeAdd ;
	public int maxWeightSpeAdd ;
	public float attackSpeedAdd ;
	public float foodDownRate ;
	public float waterDownRate ;
	public float eatGainRate ;
	public float moodAddRate ;
	public float hpAddRate ;
	public float expAddRate ;
	public float medAddRate ;
	public float workSuccessAddRate ;
	public int weaponEquipID;
	public int headEquipID;
	public int bodyEquipID;
	public int sideEquipID;
	public float critAttackNum;
	public bool[] skills;
	public bool[] postCard;
	
	public List<Buff> playerBuffs ;

	//GameController
	
	public bool gameEnd;
	public string startJob;
	public string jobSkillDescribe;
	public int gameDifficulty ;
    /// <summary>
    /// Defaults to the first world, which is the value a loaded game keeps if the file has no
    /// nowWorld entry.
    /// </summary>
    public int nowWorld = 0;

	public int day;
	public int hour;
	public float minute ;
	public float coveredDistance;
	public float enemyDistance;
	public int noEnemyTime;
	public int bigEventHappened;
    public List<StoryEventPrefabData> storyEventPrefabData;
	public bool worldToChange;



	public int tombCreated;
	public float infamy;
	public int rebelSlowTime ;
	public ADData adData;

	public GroundData nowGround ;
	public float nextGroundDistance ;
}
