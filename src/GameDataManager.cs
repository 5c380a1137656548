/*
 * Saves and loads one game as a single XML file, named by dataFileName, under GetDataPath(). Awake
 * creates an empty GameData, stamps it with the device identifier and finds the Player and
 * GameController by tag. Update counts nextSaveTime down and triggers Save. Save copies live state
 * into gameData with GameIntoGameData, serializes it with XmlSaver, writes the file and plays the
 * save icon tweens. Load reads and deserializes the file, then pushes it back with
 * GameDataIntoGame. The two copy methods must stay mirror images: a field added to one but not the
 * other is lost on save or on load.
 */
using UnityEngine;

public class GameDataManager : MonoBehaviour {

	public GameData gameData;

	public GameObject saveFinishedUI;
	public GameObject saveIcon;

	/// <summary>
	/// Interval in seconds between automatic saves; nextSaveTime counts down from it and each
	/// completed Save resets it.
	/// </summary>
	public float saveTime;
	public float nextSaveTime;
	private Player player;
	private GameController gameController;

	public static string dataFileName = "HomeBehindSave.dat";

	private XmlSaver xs = new XmlSaver();
	// Use this for initialization
	public void Awake () {
		nextSaveTime = saveTime;
		gameData = new GameData();
		
		// The device identifier goes into the save; Load replaces the whole gameData, so after a
		// load key holds the value read from the file.
		gameData.key = SystemInfo.deviceUniqueIdentifier;
		// Both lookups run in Awake, so objects tagged Player and GameController must already be
		// in the scene; Update, Save and the copy methods use these fields directly.
		player=GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		gameController=GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	

	void Update () {
		
		// Counts down with RealTime.deltaTime rather than Time.deltaTime, so the interval keeps
		// elapsing while Time.timeScale is 0, for example while a tutorial is shown.
		nextSaveTime-=RealTime.deltaTime;
		// Save resets nextSaveTime only when its own guards pass; while the player is dead or
		// firstGreenLandFinished is false the timer stays at or below zero and Save is retried
		// every frame.
		if(gameController.canSave&&nextSaveTime<=0) Save();
	}

	/// <summary>
	/// Copies every saved field from the live Player and GameController into gameData. Number and
	/// string fields are snapshots, but toolsLevel, inventoryItem, skills, postCard, playerBuffs
	/// and storyEventPrefabData are assigned by reference, so gameData points at the same
	/// collection objects the game keeps changing.
	/// </summary>
	void GameIntoGameData()
	{
		gameData.playerName = player.playerName;
		
		gameData.level = player.level;
		gameData.exp = player.exp;
		gameData.attriPoint = player.attriPoint;
		gameData.skillPoint = player.skillPoint;
		gameData.str = player.str ;
		gameData.agl = player.agl ;
		gameData.inte = player.inte ;
		gameData.con = player.con ;
		gameData.speed = player.speed;
		
		gameData.maxHp = player.maxHp ;
		gameData.hp = player.hp ;
		gameData.maxMood = player.maxMood  ;
		gameData.mood = player.mood ;
		gameData.maxFood = player.maxFood ;
		gameData.food = player.food;
		gameData.maxWater = player.maxWater;
		gameData.water = player.water;

		gameData.toolsLevel = player.toolsLevel;
		gameData.nowWeight = player.nowWeight ;
		gameData.maxWeight = player.maxWeight ;
		gameData.money = player.money ;
		gameData.inventoryItem = player.inventoryItem ;
		
		gameData.minAttack = player.minAttack ;
		gameData.maxAttack = player.maxAttack ;
		gameData.minDefence = player.minDefence ;
		gameData.maxDefence = player.maxDefence ;
		gameData.accSpePercent = player.accSpePercent;
		gameData.attackSpePercent = player.attackSpePercent ;
		gameData.attackStrSpePercent = player.attackStrSpePercent ;
		gameData.attackAglSpePercent = player.attackAglSpePercent ;
		gameData.defenceSpePercent = player.defenceSpePercent;
		gameData.handCritAtkSpePercent = player.handCritAtkSpePercent ;
		gameData.cirtAtkRateSpeAdd = player.cirtAtkRateSpeAdd ;
		gameData.cirtAtkPercentSpeAdd = player.cirtAtkPercentSpeAdd;
		gameData.evdRateSpeAdd = player.evdRateSpeAdd ;
		gameData.anotherAtkRateSpeAdd = player.anotherAtkRateSpeAdd ;
		gameData.doubleDefRateSpeAdd = player.doubleDefRateSpeAdd;
		gameData.maxHpSpeAdd = player.maxHpSpeAdd ;
		gameData.maxWeightSpeAdd = player.maxWeightSpeAdd ;
		gameData.attackSpeedAdd = player.attackSpeedAdd ;
		gameData.foodDownRate = player.foodDownRate ;
		gameData.waterDownRate = player.waterDownRate ;
		gameData.eatGainRate = player.eatGainRate ;
		gameData.moodAddRate = player.moodAddRate ;
		gameData.hpAddRate = player.hpAddRate ;
		gameData.expAddRate = player.expAddRate ;
		gameData.medAddRate = player.medAddRate ;
		gameData.workSuccessAddRate = player.workSuccessAddRate ;
		gameData.weaponEquipID = player.weaponEquipID;
		gameData.bodyEquipID = player.bodyEquipID;
		gameData.headEquipID = player.headEquipID;
		gameData.sideEquipID = player.sideEquipID;
		gameData.critAttackNum = player.critAttackNum;
		gameData.skills = player.skills;
		gameData.postCard = player.postCard;
		
		gameData.playerBuffs = player.playerBuffs;

		gameData.gameEnd=gameController.gameEnd;
		gameData.startJob=gameController.startJob;
		gameData.jobSkillDescribe=gameController.jobSkillDescribe;
		gameData.gameDifficulty =gameController.gameDifficulty ;
		gameData.nowWorld=gameController.nowWorld;

		gameData.day=gameController.day;
		gameData.hour=gameController.hour;
		gameData.minute =gameController.minute ;
		gameData.coveredDistance=gameController.coveredDistance;
		gameData.enemyDistance=gameController.enemyDistance;
		gameData.noEnemyTime = gameController.noEnemyTime;
		gameData.bigEventHappened=gameController.bigEventHappened;
        gameData.storyEventPrefabData= gameController.storyEventPrefabData;
		gameData.worldToChange = gameController.worldToChange;



		gameData.tombCreated=gameController.tombCreated;
		gameData.infamy=gameController.infamy;
		gameData.rebelSlowTime=gameController.rebelSlowTime;
		gameData.adData=gameController.adData;


	}

	/// <summary>
	/// Mirror of GameIntoGameData, run by Load after deserializing: it overwrites the live Player
	/// and GameController fields and hands them the deserialized collections directly. Values not
	/// stored in GameData, such as the player's temp attributes, are not rebuilt here;
	/// GameStartController recalculates them from the buffs after calling Load.
	/// </summary>
	void  GameDataIntoGame()
	{
		player.playerName=gameData.playerName;

		player.level=gameData.level;
		player.exp=gameData.exp;
		player.attriPoint=gameData.attriPoint;
		player.skillPoint=gameData.skillPoint;
		player.str =gameData.str ;
		player.agl =gameData.agl ;
		player.inte= gameData.inte ;
		player.con =gameData.con ;
		player.speed=gameData.speed;

		player.maxHp =gameData.maxHp ;
		player.hp =gameData.hp ;
		player.maxMood =gameData.maxMood  ;
		player.mood =gameData.mood ;
		player.maxFood =gameData.maxFood;
		player.food=gameData.food;
		player.maxWater=gameData.maxWater;
		player.water=gameData.water;
		
		player.toolsLevel=gameData.toolsLevel;
		player.nowWeight =gameData.nowWeight ;
		player.maxWeight =gameData.maxWeight ;
		player.money =gameData.money ;
		player.inventoryItem =gameData.inventoryItem ;

		player.minAttack =gameData.minAttack ;
		player.maxAttack =gameData.maxAttack ;
		player.minDefence =gameData.minDefence ;
		player.maxDefence =gameData.maxDefence ;
		player.accSpePercent=gameData.accSpePercent;
		player.attackSpePercent =gameData.attackSpePercent ;
		player.attackStrSpePercent =gameData.attackStrSpePercent ;
		player.attackAglSpePercent =gameData.attackAglSpePercent ;
		player.defenceSpePercent=gameData.defenceSpePercent;
		player.handCritAtkSpePercent =gameData.handCritAtkSpePercent ;
		player.cirtAtkRateSpeAdd =gameData.cirtAtkRateSpeAdd;
		player.cirtAtkPercentSpeAdd =gameData.cirtAtkPercentSpeAdd;
		player.evdRateSpeAdd =gameData.evdRateSpeAdd;
		player.anotherAtkRateSpeAdd =gameData.anotherAtkRateSpeAdd;
		player.doubleDefRateSpeAdd =gameData.doubleDefRateSpeAdd;
		player.maxHpSpeAdd =gameData.maxHpSpeAdd;
		player.maxWeightSpeAdd =gameData.maxWeightSpeAdd;
		player.attackSpeedAdd =gameData.attackSpeedAdd ;
		player.foodDownRate =gameData.foodDownRate;
		player.waterDownRate =gameData.waterDownRate ;
		player.eatGainRate =gameData.eatGainRate ;
		player.moodAddRate =gameData.moodAddRate ;
		player.hpAddRate =gameData.hpAddRate ;
		player.expAddRate =gameData.expAddRate ;
		player.medAddRate =gameData.medAddRate ;
		player.workSuccessAddRate =gameData.workSuccessAddRate ;
		player.weaponEquipID=gameData.weaponEquipID;
		player.bodyEquipID=gameData.bodyEquipID;
		player.headEquipID=gameData.headEquipID;
		player.sideEquipID=gameData.sideEquipID;
		player.critAttackNum = gameData.critAttackNum;
		player.skills = gameData.skills;
		player.postCard = gameData.postCard;
		
		player.playerBuffs=gameData.playerBuffs;

		gameController.gameEnd=gameData.gameEnd;
		gameController.startJob=gameData.startJob;
		gameController.jobSkillDescribe=gameData.jobSkillDescribe;
		gameController.gameDifficulty=gameData.gameDifficulty;
		gameController.nowWorld=gameData.nowWorld;

		gameController.day=gameData.day;
		gameController.hour=gameData.hour;
		gameController.minute=gameData.minute;
		gameController.coveredDistance=gameData.coveredDistance;
		gameController.enemyDistance=gameData.enemyDistance;
		gameController.noEnemyTime=gameData.noEnemyTime;
		gameController.bigEventHappened=gameData.bigEventHappened;
        gameController.storyEventPrefabData= gameData.storyEventPrefabData;
		gameController.worldToChange = gameData.worldToChange;

		gameController.tombCreated=gameData.tombCreated;
		gameController.infamy=gameData.infamy;
		gameController.rebelSlowTime=gameData.rebelSlowTime;
		gameController.adData=gameData.adData;
	}

	public void DeleteSave()
	{
		// Deletes the same path that Save writes and Load reads.
		string filePath=GetDataPath() + "/" + dataFileName;
		xs.DeleteFile(filePath);

	}

	public void Save()
	{
		// Saving is skipped while canSave is false, after the player has died, and until
		// firstGreenLandFinished is set; GameStartController sets that flag false for a normal new
		// game and true for a cheat start.
		if(gameController.canSave==false||gameController.playerDead||gameController.firstGreenLandFinished==false) return;


		// The timer is reset before writing, so a Save called from elsewhere also postpones the
		// next automatic one by a full saveTime.
		nextSaveTime=saveTime;
		GameIntoGameData();
		string filePath=GetDataPath() + "/" + dataFileName;
		string xml=xs.SerializeObject(gameData,typeof(GameData));
		xs.CreateXML(filePath,xml);
		
		// The icon's scale, alpha and rotation tweens are each rewound before playing, so every
		// save replays the full animation even if the previous one has not finished.
		saveIcon.SetActive(true);
		saveIcon.GetComponent<TweenScale>().ResetToBeginning();
		saveIcon.GetComponent<TweenScale>().PlayForward();

		saveIcon.GetComponent<TweenAlpha>().ResetToBeginning();
		saveIcon.GetComponent<TweenAlpha>().PlayForward();

		saveIcon.GetComponent<TweenRotation>().ResetToBeginning();
		saveIcon.GetComponent<TweenRotation>().PlayForward();
	}



	public void Load()
	{
		string filePath=GetDataPath() + "/" + dataFileName;
		// With no save file nothing happens: gameData stays the empty object made in Awake, and
		// the Player and GameController keep their scene values.
		if(xs.hasFile(filePath))
		{
		string xml=xs.LoadXML(filePath);

		gameData=xs.DeserializeObject(xml,typeof(GameData)) as GameData;

		GameDataIntoGame();
		}
		else
		{
		}
		
	}

	public static string GetDataPath()
	{
		// iPhone and Android players keep the file under persistentDataPath; every other platform
		// uses Application.dataPath.
		if ((Application.platform == RuntimePlatform.IPhonePlayer)||(Application.platform == RuntimePlatform.Android))
			return Application.persistentDataPath ;


		return Application.dataPath  ;
		
	}
}
