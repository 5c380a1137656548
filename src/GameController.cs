/*
 * Prepares the travel scene once when the component starts, working from values already set on the
 * component. nowWorld picks the background atlas, the sprite names and the title text, and gameEnd
 * swaps the title for fixed text. Saved display settings in PlayerPrefs are replayed through their
 * button handlers, and stored tomb positions are read back and sorted. The hour then chooses a day
 * or night tint for the background layers and the mist opacity. Start indexes several arrays with
 * nowWorld, so each of those arrays needs an entry for every world number in use.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class GameController : MonoBehaviour {
	public int nearNPCyPos = -160;
	public int farNPCyPos = -150;
	/// <summary>
	/// Static, so one value is shared by all instances and can be read without a reference to any
	/// of them.
	/// </summary>
	public static GameObject selectedObject;
	public int enemyStartChaseDay;
	public GameDataManager gameDataManager;

	public bool canSave;

	public int day = 1;
	/// <summary>
	/// With the default of 8, Start takes the day branch: day tint on the backgrounds and mist
	/// alpha 0.
	/// </summary>
	public int hour = 8;

	public GameObject gameCamera;

	public Vector3 fightCameraPos;

	public List<LeftRightSetting> leftRightSettings;

	public GameObject NPCUI;
	public Color[] attriBaseColor;

	//Bottom Menu
	public UISprite soundButtonSprite;
	public UISprite eventMarkButtonSprite;
	public UISprite autoFightButtonSprite;
	public UISprite leftRightButtonSprite;
	public UISprite NoColorButtonSprite;
	public UISprite noiseEffectButtonSprite;

	//Game Difficulty
	public string startJob;
	public string jobSkillDescribe;
	public int gameDifficulty;

	public bool gameEnd;
	public GameObject endGameUI;

	//World And Location
	public WorldInfo[] worldInfo;
	/// <summary>
	/// Used as the index into worldInfo, skyNameList and the three background name lists, and as
	/// the number at the end of the Resources path BackGround/World{n} that Start loads. A value
	/// past the end of any of those arrays throws in Start.
	/// </summary>
	public int nowWorld;
	public bool worldToChange;
	public bool worldIsChanging;

	public GameObject worldChangePrefab;

	//Data
	public WeaponData[] weaponDate;
	public FoodData[] foodDate;
	public PartData[] partDate;
	
	//Player
	public GameObject player;

	public GameTutorial gameTutorial;


	//Indoor
	public RoomController roomController;
	public GameObject roomTopPanel;
	public bool isIndoor;
	public bool noLeave;

	public UILabel indoorLabel;

	public GameObject leaveButton;
	public GameObject speMenu;
	public GameObject speName;
	public GameObject[] speButton;
	public GameObject indoorButton;
	
	//Random
	public GameObject nowEventObject;
	public GameObject stuffUI;
	public GameObject successText;

	//Dead
	public GameObject gameOverUI;
	public GameObject[] bloodMistPrefab;
	public GameObject smokePrefab;



	//Talk
	public GameObject NPCTalkUI;
	private int NPCTalkUIDepth;
	public GameObject NPCTradeUI;
	public GameObject NPCGambleUI;
	public GameObject NPCGambleItem;

	public GameObject blackUI;
	public GameObject worldTitle;
	public GameObject paperUI;
	public GameObject verySpeTalkUI;

	/// <summary>
	/// Both trade item fields are found by name under NPCTradeUI in Start. If a child is renamed,
	/// FindChild returns null and reading .gameObject throws.
	/// </summary>
	GameObject playerTradeItem;
	GameObject npcTradeItem;
	/// <summary>
	/// Public, but Start overwrites it with NPCTradeUI's NotEnoughItem child, so any inspector
	/// value is replaced.
	/// </summary>
	public GameObject notEnoughItem;

	public UIButton tradeButton;
	 
	public GameObject sureLeaveMenu;
	
	//Progress
	public int timeScale;
	public float minute = 0f;
	public float infamy = 0f;
	public float totalDistance;
	public float coveredDistance;
	public float enemyDistance = 0f;//追兵距离，当enemydistance<totaldistance时，锁死goButton
	public float speedPerMin;
	
	//Day And Night
	public Color dayColor;
	public Color nightColor;
	public Color dawnColor;
	
	//Scrolling Effect
	public float scrollSpeed;
	public float finalScrollSpeed;
	public GameObject sky;
	public GameObject pickUps;

	public float NPCZorder = -0.01f;
	
	public GameObject mostNearDecoration;
	public List<EventPrefabData> eventPrefabData;
	public List<EventPrefabData> NPCPrefabData;
	public List<EventPrefabData> enemyPrefabData;
	private string EventPrefabFloder = "WorldEventPrefab/";
	private string BigEventPrefabFloder = "BigEventPrefabs/";
	public List<GameObject> storyEventPrefabs;
	public List<StoryEventPrefabData> storyEventPrefabData;
	public List<PickupPrefabData> pickupPrefabs;
	public GameObject spePolicePrefab;
	public GameObject speISPrefab;
	
	private int eventNum = -1;
	public int noEnemyTime;
	public bool lastEventEnemy;
	public DecorationData[] mostNearDecorationData;
	public DecorationData[] nearDecorationData;
	public DecorationData[] middleDecorationData;
	public DecorationData[] farDecorationData;
	public string[] backGroundNearRandomNameList;
	public string[] backGroundMiddleRandomNameList;
	public string[] backGroundFarRandomNameList;
	public string[] skyNameList;
	
	public float nowTimeScale =1f;

	/// <summary>
	/// Holds the three background layers by index: 0 near, 1 middle, 2 far. This order matches the
	/// name lists and the layer number passed to CreateDecoration. backGroundNext holds a second
	/// copy of each layer.
	/// </summary>
	public GameObject[] backGroundNow = new GameObject[3];
	public GameObject[] backGroundNext = new GameObject[3];

	public GameObject rootObject;
	
	public GameObject forGroundPanel;
	
	//Button Menu
	public GameObject GameUI;
	public bool going;
	public bool running;
	public GameObject goButton;
	public GameObject noGoIcon;
	public GameObject restButton;
	public GameObject itemButton;
	public GameObject hudButton;
	public GameObject upgradeButton;
	public GameObject mapButton;
	public GameObject noItemIcon;

	public GameObject timeScaleButton;
	public GameObject itemMenu;
	public GameObject hudMenu;
	public GameObject buffSheet;
	public GameObject atkMenu;

	public GameObject startFightButton;
	public SkeletonAnimation startFightAnim;
	public GameObject sureStartFightMenu;
	public GameObject settingButton;
	public GameObject settingMenu;
	public GameObject jobunlockUI;

	//Button LineUp
	public bool fighting = false;
	public List<GameObject> fightDisableUI;

	//Fight
	public bool fightingStarted = false; 
	public GameObject enemy;
	private float npcNextAttack;

	public bool npcStartedAtk;

	private bool playerIsCrit;
	private bool playerIsMiss;

	private bool npcIsCrit;
	private bool npcIsMiss;

	//Another 1 Hit
	private bool playerAnotherAttack;
	private bool enemyAnotherAttack;

	//Defence State
	public bool playerDefencing;

	//Damage Text
	public GameObject damageTextPrefab;

	//UI Of Fight
	private int attackStyle;//攻击风格

	/// <summary>
	/// Start multiplies this by the y scale of the object named UI Root, so the inspector value is
	/// in unscaled units. For example, 40 with a root scale of 0.0025 becomes 0.1.
	/// </summary>
	public float damageUIOffset;
	private bool axis8Reseted;
	private bool axis7Reseted;
	public float bloodOffset;
	public GameObject fightChoice;
	public GameObject[] fightButton;
	public UILabel[] atkInfoText;

	private bool playerCritAttack;

	public GameObject critIcon;

	//Fight Sound
	public AudioClip[] defaultMaleMeetSound;
	public AudioClip[] defaultMaleHitSound;
	public AudioClip[] defaultMaleDieSound;
	public AudioClip[] defaultFemaleMeetSound;
	public AudioClip[] defaultFemaleHitSound;
	public AudioClip[] defaultFemaleDieSound;
	public AudioClip[] defaultBoyMeetSound;
	public AudioClip[] defaultGirlMeetSound;
	public AudioClip[] BoyLaugh;
	public AudioClip[] GirlLaugh;
	public AudioClip[] playerCritSound;

	//HUD
	private float lastGainHp;
	private float lastGainMood;
	private float lastLoseFood;
	private float lastLoseWater;

	//Little Event
	private float eventStartTime;
	private int nowLittleEvent;

	//Is Player Dead
	public bool playerDead = false;

	//Arrow
	public UISprite hpArrow;
	public UISprite moodArrow;
	public UISprite foodArrow;
	public UISprite waterArrow;

	//Big Event
	public int bigEventHappened;
	public List<BigEventPrefabData> bigEventPrefabs;
	//Special Event
	public bool speTalkingContinuing;
	public bool nowSpeEventCreated;

	//Tomb
	public int tombCreated;
	public GameObject tombPrefab;
	/// <summary>
	/// Start sizes this to the count in PlayerPrefs key ach_DeathTime and fills it from TombPos0,
	/// TombPos1 and so on, then sorts it ascending. A missing key leaves 0, which sorts ahead of
	/// any positive positions.
	/// </summary>
	public float[] tombPos;
	public PlayerSelfText playerSelfText;
	
	//Paper
	public float randomPaperRate;
	public float randomCakeBookRate;
	public List<string> randomPaperText;
	public GameObject paperPrefab;
	public GameObject mooncakePrefab;
	
	//Flag
	public float[] enemyFlagRate;
	public GameObject flagPrefab;
	
	//Post Card
	public GameObject postCardUI;

	//FightSpeak
	public string[] waveWeaponNPCSpeak;
	public string[] critHittenSpeak;
	public string[] hpLowSpeak;

	/// <summary>
	/// Start takes this from the EventData component on the same GameObject, so that component must
	/// be attached next to this one.
	/// </summary>
	List<LittleEventData> littleEventData;

	//简单一点的颜色
	public Color simpleColor;
	public Color strColor;
	public Color aglColor;
	public Color inteColor;
	public Color conColor;

	//Fail
	public int failTimeCount = 0;

	//Miss
	public int missTimeCount = 0;

	//Find Box UI
	public OpenBigBoxUI findBoxUI;

	//Find math
	public MathGameUI findMathUI;

	//MedBar
	public MedBar medBar;

	//Rebel
	public int rebelSlowTime;

	//Buff
	public GameObject hud;
	public GameObject buffGrid;

	private bool goButtonUnloosed;

	//Mist
	public GameObject[] mistObj;
	/// <summary>
	/// Holds each mistObj entry's local position as it stands when Start runs, at the same index.
	/// </summary>
	public Vector3[] mistStartPos;
	public GameObject mistPrefab;
	public float mistSelfSpeed;
	/// <summary>
	/// Alpha that Start gives every mist sprite at night hours; day hours set the alpha to 0.
	/// </summary>
	public float mistFullAlpha;

	//Ad Variable
	public ADType adType;
	public ADData adData;
	public float morechanceADCD;
	public float morechanceADRate;
	public float morefoodADRate;
	public float morefoodADCD;

	public GameObject adMenu;
	public UILabel adText;
	public GameObject adSure;
	public GameObject adNotSure;
	public GameObject ADTVPrefab;
	public float adTVChance;
	public int chanceADTime;
	public bool morechanceADShowed;

	public bool callingChanceAD;
	public GameObject chanceADButton;

	public int chanceADEventID;

	//Save Trod Log
	public bool logTest;
	public float logTime;

	//Defeating Time

	public float EnemyDefeatingTime;

	//Version 2.0

	public bool firstGreenLandFinished = false;

	//Full Version Adv

	public GameObject fullVersionMenu;

	public GameObject rebelTrapPrefab;

	// Use this for initialization
	void Start () {
		// The array is sized to mistObj so each saved position lines up with its object. A null
		// entry in mistObj throws here.
		mistStartPos = new Vector3[mistObj.Length];
		for(int i = 0; i < mistObj.Length; i++){
			mistStartPos[i] = mistObj[i].transform.localPosition;
		}

		playerTradeItem = NPCTradeUI.transform.FindChild("playerTradeItem").gameObject;
		npcTradeItem = NPCTradeUI.transform.FindChild("npcTradeItem").gameObject;
		notEnoughItem = NPCTradeUI.transform.FindChild("NotEnoughItem").gameObject;

		//Get Little Event
		littleEventData = this.GetComponent<EventData>().littleEventData;

		//背景
		UIAtlas worldAtlas = (UIAtlas)Resources.Load("BackGround/World"+nowWorld,typeof(UIAtlas)); 
		// One atlas, loaded by world number, is shared by the sky and all three layers of both
		// copies. If Resources.Load finds nothing, these sprites get a null atlas.
		for(int i = 0; i < 3;i ++){
			backGroundNow[i].GetComponent<UISprite>().atlas = worldAtlas;
			backGroundNext[i].GetComponent<UISprite>().atlas = worldAtlas;
			sky.GetComponent<UISprite>().atlas = worldAtlas;
		}
		// Each world has one sprite name per layer, so the current and next copies start out
		// identical.
		sky.GetComponent<UISprite>().spriteName = skyNameList[nowWorld];
		backGroundNow[0].GetComponent<UISprite>().spriteName = backGroundNearRandomNameList[nowWorld];
		backGroundNow[1].GetComponent<UISprite>().spriteName = backGroundMiddleRandomNameList[nowWorld];
		backGroundNow[2].GetComponent<UISprite>().spriteName = backGroundFarRandomNameList[nowWorld];
		
		backGroundNext[0].GetComponent<UISprite>().spriteName = backGroundNearRandomNameList[nowWorld];
		backGroundNext[1].GetComponent<UISprite>().spriteName = backGroundMiddleRandomNameList[nowWorld];
		backGroundNext[2].GetComponent<UISprite>().spriteName = backGroundFarRandomNameList[nowWorld];
		
		for(int i = 0; i < 3;i ++){
			CreateDecoration(i,backGroundNow[i]);
			CreateDecoration(i,backGroundNext[i]);
		}
		// The title object is shown in both branches; only its text depends on gameEnd.
		worldTitle.SetActive(true);
		if(!gameEnd){
			worldTitle.GetComponent<UILabel>().text = worldInfo[nowWorld].worldName;
			worldTitle.transform.FindChild("WorldInfo").GetComponent<UILabel>().text = worldInfo[nowWorld].worldDescribe;
		}
		else{
			// Once gameEnd is true, fixed end-of-journey text replaces the worldInfo entry.
			worldTitle.GetComponent<UILabel>().text = "难民安置点";
			worldTitle.transform.FindChild("WorldInfo").GetComponent<UILabel>().text = "旅程的终点";
		}
		//BottomManu;
		if(PlayerPrefs.GetInt("soundSetting") == 1){
			// The stored flag is cleared before its handler runs, so the handler starts from the
			// same off value a fresh game would have. Each setting below repeats this pattern.
			PlayerPrefs.SetInt("soundSetting",0);
			//若为1则把它变为0
			settingMenu.GetComponent<SettingMenu>().SoundButtonClicked();
		}
		if(PlayerPrefs.GetInt("eventMarkSetting") == 1){
			PlayerPrefs.SetInt("eventMarkSetting",0);
			EventMarkButtonClicked();
		}
		if(PlayerPrefs.GetInt("noiseEffectSetting") == 1){
			PlayerPrefs.SetInt("noiseEffectSetting",0);
			NoiseEffectButtonClicked();
		}
		if(PlayerPrefs.GetInt("leftRightSetting") == 1){
			PlayerPrefs.SetInt("leftRightSetting",0);
			LeftRightButtonClicked();
		}
		if(PlayerPrefs.GetInt("NoColorMode") == 1){
			PlayerPrefs.SetInt("NoColorMode",0);
			NoColorButtonClicked();
		}

		// Looks up the children named NoGo and NoItem, replacing whatever was assigned in the
		// inspector.
		noGoIcon = goButton.transform.FindChild("NoGo").gameObject;
		noItemIcon = itemButton.transform.FindChild("NoItem").gameObject;

		//初始化坟墓位置
		int deathTimes = 0;
		// Without the key the count stays 0, so tombPos is empty and both loops that follow do
		// nothing.
		if(PlayerPrefs.HasKey("ach_DeathTime")){
			deathTimes = PlayerPrefs.GetInt("ach_DeathTime");
		}
		tombPos = new float[deathTimes];
		for(int i = 0; i < deathTimes;i ++){
			// A death counted without a stored position still gets an entry, set to 0.
			if(PlayerPrefs.HasKey("TombPos"+i)){
				tombPos[i] = PlayerPrefs.GetFloat("TombPos"+i);
			}else{
				tombPos[i] = 0;
			}
		}
		//rearrange
		for(int i = 0; i < deathTimes; i++){
			// Bubble sort: each pass carries the largest remaining value to the end, so the inner
			// bound shrinks by one per pass. For example, [30, 10, 20] becomes [10, 30, 20] and
			// then [10, 20, 30] on the first pass, and the second pass finds nothing to swap.
			for(int j = 0; j < deathTimes - 1 - i; j++){
				if(tombPos[j] > tombPos[j+1]){
					float temp = tombPos[j];
					tombPos[j] = tombPos[j+1];
					tombPos[j+1] = temp;
				}
			}
		}

		//时间判断
		if(hour >= 7 && hour <= 17){
			// Day covers hours 7 to 17 inclusive: all six background sprites take dayColor and the
			// mist is hidden.
			for(int i = 0; i < 3;i ++){
				backGroundNow[i].GetComponent<UISprite>().color = dayColor;
				backGroundNext[i].GetComponent<UISprite>().color = dayColor;
			}
			for(int i = 0; i < mistObj.Length;i++){
				mistObj[i].GetComponent<UISprite>().alpha = 0;
			}
		}else if(hour >= 19 || hour <= 5){
			// Night covers 19 to 23 and 0 to 5. Hours 6 and 18 match neither branch, so the
			// sprites keep their existing colour and the mist keeps its current alpha.
			for(int i = 0; i < 3;i ++){
				backGroundNow[i].GetComponent<UISprite>().color = nightColor;
				backGroundNext[i].GetComponent<UISprite>().color = nightColor;
			}			
			// At night every mist sprite is set to full opacity at once.
			for(int i = 0; i < mistObj.Length;i++){
				mistObj[i].GetComponent<UISprite>().alpha = mistFullAlpha;
			}
		}
		//Y Fix
		damageUIOffset *= GameObject.Find("UI Root").transform.localScale.y;
	}

}
