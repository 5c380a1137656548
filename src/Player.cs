/*
 * Holds the player's attributes, survival meters, buffs, inventory and equipment, and recomputes
 * the derived combat values every frame. Update clamps the meters, drives the torch, the danger
 * overlay and the bancheSkeletonAnimation, counts down timed buffs, and keeps condition buffs in
 * step with time of day and carried weight. AddBuff applies stat deltas and RemoveBuff applies the
 * mirrored ones, so the modifier fields hold a running sum of active buffs, learned skills and
 * gear. The inventory stacks items by id, with one day stamp per unit, and GetItem, DiscardItem
 * and UseItem keep nowWeight, maxMood and the item menu consistent with it.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class Player : MonoBehaviour {
	public GameController gameController;
	public GameObject playerCollider;
	public GameObject hudUI;
	public GameObject hudMenu;

	/// <summary>
	/// Cached in Start from hudUI children; ChangeState places each HUD popup at the matching
	/// icon's local position.
	/// </summary>
	Transform hpUIPos;
	Transform moodUIPos;
	Transform foodUIPos;
	Transform waterUIPos;

	public GameObject damageTextPrefab;

	public GameObject getitemUIPrefab;

	public GameObject torchFire;

	public GameObject dangerUI;

	public GameObject weaponTrail;

	public string playerName;

	//player animation
	public SkeletonAnimation skeletonAnimation;

	/// <summary>
	/// Spine event names that HandleEvent matches to trigger footsteps and attacks.
	/// </summary>
	string leftFootstepEventName="Leftfootstep";
	string rightFootstepEventName="Rightfootstep";

	public string attackEventName="Attack";
	
	public SkeletonAnimation bancheSkeletonAnimation;
	
	public AudioSource footstepAudioSource;


	//Stat
	public int level;
	/// <summary>
	/// Update recomputes maxExp every frame as 10+18*level, so level 2 needs 46 and any value
	/// assigned elsewhere is overwritten.
	/// </summary>
	public float exp;
	public float maxExp;

	public int attriPoint;
	public int skillPoint;

	public int str;
	public int agl;
	public int inte;
	public int con;

	/// <summary>
	/// A buff that moves a base attribute moves its temp field by the same amount, but AttriPlus
	/// raises only the base one.
	/// </summary>
	public int tempStr;
	public int tempAgl;
	public int tempInte;
	public int tempCon;

	public float speed;

	//state
	public float hp;
	/// <summary>
	/// CountPlayerMaxHp recomputes this on every Update, so the initializer only holds before the
	/// first frame.
	/// </summary>
	public float maxHp=100f;

	public float mood;
	/// <summary>
	/// Rises by one for each toy part unit gained and falls by one for each unit discarded.
	/// </summary>
	public int maxMood=100;

	/// <summary>
	/// Food and water may sink to -100, and ChangeState turns a deficit below zero into hp and mood
	/// loss.
	/// </summary>
	public float food;
	public int maxFood=100;

	public float water;
	public int maxWater=100;

	//tools

	public int[] toolsLevel=new int[4];

	/// <summary>
	/// Counts carried items and equipped gear alike; Update compares it with maxWeight to choose
	/// overload buff 30 or 31.
	/// </summary>
	public float nowWeight;
	public float maxWeight;

	//csv state

	public int money;

	//player inventory
	public List<InventoryItem> inventoryItem;
	public GameObject itemList;

	public AudioClip discardSound;

	/// <summary>
	/// -1 marks an empty slot. weaponEquipID also selects the hand attachment and the weaponDate
	/// row used for damage, accuracy and speed.
	/// </summary>
	public int weaponEquipID;
	public int headEquipID;
	public int bodyEquipID;
	public int sideEquipID;
	
	public GameObject levelUpUI;
	
	//equip csv state
	public float minAttack;
	public float maxAttack;
	public float minDefence;
	public float maxDefence;
	
	/// <summary>
	/// Running sums of fractional modifiers from buffs, skills and gear. Each AddBuff delta has a
	/// matching RemoveBuff delta, so changing one case means changing its mirror too.
	/// </summary>
	public float accSpePercent;
	public float attackSpePercent;
	public float attackStrSpePercent;
	public float attackAglSpePercent;
	public float defenceSpePercent;
	
	public float handCritAtkSpePercent;
	
	public float cirtAtkRateSpeAdd;
	public float cirtAtkPercentSpeAdd;
	public float evdRateSpeAdd;
	public float anotherAtkRateSpeAdd;
	public float doubleDefRateSpeAdd;
	public float maxHpSpeAdd;
	public int maxWeightSpeAdd;
	public float attackSpeedAdd;

	public float foodDownRate;
	public float waterDownRate;

	public float eatGainRate;
	public float moodAddRate;
	public float hpAddRate;
	public float expAddRate;
	public float medAddRate;
	public float workSuccessAddRate;


	//equip cal num
	public float attackSpeed;
	public float minDamage;
	public float maxDamage;
	public float minArmor;
	public float maxArmor;
	public float baseAcc;
	public float cirtAtkRate;
	public float cirtAtkPercent;
	public float evdRate;
	public float anotherAtkRate;
	public float doubleDefRate;

	public float handCritAtkPercent;

	public GameObject playerTalkUI;
	
	public float critAttackNum;

	/// <summary>
	/// Indexed by skill id. AddSkill sets an entry and applies that skill's bonus once.
	/// </summary>
	public bool[] skills;

	public bool[] postCard;
	
	
	/// <summary>
	/// Active buffs. A leftTime of -99 means the buff has no timer and stays until RemoveBuff is
	/// called.
	/// </summary>
	public List<Buff> playerBuffs;

	public List<BuffInfo> buffInfos;

	/// <summary>
	/// Flips with each hp popup, so successive numbers alternate between two offsets and overlap
	/// less.
	/// </summary>
	public bool isUIRightPos;
	
	public CraftItemMenu craftItem;

	public GameObject roadBlockPrefab;

	public UISprite sun;

	/// <summary>
	/// Caches the HUD icon transforms and subscribes HandleEvent to Spine events before the walk
	/// animation starts.
	/// </summary>
	void Start () {
		hpUIPos=hudUI.transform.Find("head");
		moodUIPos=hudUI.transform.Find("MoodIcon");
		foodUIPos=hudUI.transform.Find("FoodIcon");
		waterUIPos=hudUI.transform.Find("WaterIcon");

		skeletonAnimation.state.Event+=HandleEvent;
		
		skeletonAnimation.AnimationName="Walk";
		RefreshPlayerWeapon();


		//danger alpha;
		if(PlayerPrefs.GetInt("CheckVersion")==0){
			//1.4.1
			dangerUI.GetComponent<UISprite>().color=Color.white;
		}else{
			//later
			dangerUI.GetComponent<UISprite>().color=new Color(0.01f,0.01f,0.01f);
		}
	}

	/// <summary>
	/// Salvages ingredients from discarded equipment. Each roll of Random.Range(1,6) succeeds with
	/// chance toolsLevel[2]/5, so level 3 gives 60%. Item 0 gets a single roll for item 424, and
	/// other items use the first recipe that crafts them.
	/// </summary>
	void DismauntEquipment(int itemID,Vector3 getMatPosition){
		NGUITools.PlaySound(Resources.Load("Sound/MaterialLittle") as AudioClip);
		if(itemID==0){
			if(Random.Range(1,6)<=toolsLevel[2]){
				GetItem(424,getMatPosition,false);
			}
		}else{
			List<int> needItemsID=new List<int>();
			for(int a=0;a<craftItem.craftRecipes.Length;a++){
				if(craftItem.craftRecipes[a].itemCraftedID==itemID){
					for(int b=0;b<craftItem.craftRecipes[a].itemUsedID.Length;b++){
						// -1 marks an empty ingredient slot in a recipe.
						if(craftItem.craftRecipes[a].itemUsedID[b]!=-1){
							needItemsID.Add(craftItem.craftRecipes[a].itemUsedID[b]);
						}
					}
					break;
				}
			}
			// Draws continue while rolls succeed and stop at the first failure. Remove drops only
			// one matching entry, so an ingredient listed twice can come back twice. At level 5
			// every roll succeeds and all ingredients return.
			while(needItemsID.Count>0&&Random.Range(1,6)<=toolsLevel[2]){
				int getItemID=needItemsID[Random.Range(0,needItemsID.Count)];
				needItemsID.Remove(getItemID);
				GetItem(getItemID,getMatPosition,false);
			}
		}
	}
	
	/// <summary>
	/// Runs every frame. The first part handles meters, visuals and derived stats, and the rest
	/// handles buff timers and the condition buffs.
	/// </summary>
	void Update () {

		// These clamps use the maxHp from the previous frame, because maxHp is recomputed further
		// down.
		hp=Mathf.Clamp(hp,0,maxHp);
		mood=Mathf.Clamp(mood,0,maxMood);
		food=Mathf.Clamp(food,-100,maxFood);
		water=Mathf.Clamp(water,-100,maxWater);

		// The trail shows only while track 1 plays an animation other than Hit or Defence and a
		// weapon is equipped.
		if(skeletonAnimation.state.GetCurrent(1)!=null&&skeletonAnimation.state.GetCurrent(1).animation.name!="Hit"&&
			skeletonAnimation.state.GetCurrent(1).animation.name!="Defence"&&weaponEquipID!=-1){
			if(!weaponTrail.activeInHierarchy){
				weaponTrail.SetActive(true);
			}
		}else{
			weaponTrail.SetActive(false);
		}

		//light
		if(gameController.isIndoor||gameController.GetComponent<EnvironmentController>().nowWeather==gameController.GetComponent<EnvironmentController>().weathers[0]){
			// Night is hour 19 through 4. The torch lights only indoors or under weathers[0], and
			// only when torch slot 3 has a level.
			if(gameController.hour>=19 || gameController.hour<=4){
				if(torchFire.activeInHierarchy==false&&toolsLevel[3]>0){
					StartTorch();
				}
			}
			if(gameController.hour<19 && gameController.hour>4){
				if(torchFire.activeInHierarchy==true){
					EndTorch();
				}
			}
		}else{
			if(torchFire.activeInHierarchy==true){
				EndTorch();
			}	
		}


		
		//danger
		Color tempDangerColor=dangerUI.GetComponent<UISprite>().color;
		if(hp<40){
			// The warning sound starts only once playerDead is set and the source is set to loop.
			if(gameController.GetComponent<GameController>().playerDead){
				//到了死亡演出
				if(!dangerUI.GetComponent<AudioSource>().isPlaying&&dangerUI.GetComponent<AudioSource>().loop==true){
				dangerUI.GetComponent<AudioSource>().Play();
				}
			}
			// Below 40 hp the overlay fades in linearly: hp 20 gives alpha 0.5 and volume 0.7, and
			// hp 0 gives 1 for both. Only alpha is rewritten, so the RGB chosen in Start from the
			// CheckVersion preference persists.
			tempDangerColor.a=Mathf.Min(1,1-hp/40);
			dangerUI.GetComponent<AudioSource>().volume=Mathf.Min(1,1.2f-hp/40);
		}else{
			tempDangerColor.a=0;
			dangerUI.GetComponent<AudioSource>().volume=0;
		}
		dangerUI.GetComponent<UISprite>().color=tempDangerColor;

		//banche animation
		if(gameController.GetComponent<GameStartController>()!=null||gameController.GetComponent<GameController>().going){
			// bancheSkeletonAnimation plays Moving with its sound while a GameStartController is
			// attached or going is true, and Stop otherwise. The animation name is checked first,
			// so the animation is not restarted every frame.
			if(bancheSkeletonAnimation.AnimationName!="Moving"){
				bancheSkeletonAnimation.AnimationName="Moving";
				if(!bancheSkeletonAnimation.gameObject.GetComponent<AudioSource>().isPlaying){
					bancheSkeletonAnimation.gameObject.GetComponent<AudioSource>().Play();
				}
			}
		}else{
			if(bancheSkeletonAnimation.AnimationName!="Stop"){
				bancheSkeletonAnimation.AnimationName="Stop";
				if(bancheSkeletonAnimation.gameObject.GetComponent<AudioSource>().isPlaying){
					bancheSkeletonAnimation.gameObject.GetComponent<AudioSource>().Stop();
				}
			}
		}
		
		//count player equip
		minDamage=CountPlayerBaseDamageMin();
		maxDamage=CountPlayerBaseDamageMax();
		minArmor=CountPlayerBaseArmorMin();
		maxArmor=CountPlayerBaseArmorMax();
		baseAcc=CountPlayerBaseAcc();
		cirtAtkRate=CountPlayerCritRate();
		cirtAtkPercent=CountPlayerCritPercent();
		handCritAtkPercent=CounthandCritAtkPercent();
		evdRate=CountPlayerEvdRate();
		anotherAtkRate=CountPlayerAnotherAtkRate();
		doubleDefRate=CountPlayerDoubleDefRate();
		attackSpeed=CountPlayerAttackSpeed();
		
		
		// maxHp and maxWeight are rebuilt each frame from con plus skill, gear and tool bonuses.
		maxHp=CountPlayerMaxHp();
		maxWeight=CountPlayerMaxWeight();

		maxExp=10+18*level;


		// Timed buffs count down only while no GameStartController is attached.
		if(gameController.GetComponent<GameStartController>()==null){
			for(int i=0;i<playerBuffs.Count;i++){
				if(playerBuffs[i].leftTime>0){
					if(playerBuffs[i].leftTime>0){
						playerBuffs[i].leftTime-=Time.deltaTime;
						// The cast comparison fires when leftTime crosses a whole second this
						// frame: 5.02 minus 0.05 gives 4.97, and (int)4.97 is 4, below (int)5.02,
						// which is 5. These buffs therefore drain once per second: 22 drains food,
						// 23 and 28 drain mood, and 25, 26 and 27 drain 1, 2 and 4 hp.
						if(playerBuffs[i].buffID==22 && (int)(playerBuffs[i].leftTime)<(int)(playerBuffs[i].leftTime+Time.deltaTime)){
							ChangeState(2,-1);
						}
						else if(playerBuffs[i].buffID==23 && (int)(playerBuffs[i].leftTime)<(int)(playerBuffs[i].leftTime+Time.deltaTime)){
							ChangeState(1,-1);
						}
						else if(playerBuffs[i].buffID==28 && (int)(playerBuffs[i].leftTime)<(int)(playerBuffs[i].leftTime+Time.deltaTime)){
							ChangeState(1,-1);
						}
						else if(playerBuffs[i].buffID==25 && (int)(playerBuffs[i].leftTime)<(int)(playerBuffs[i].leftTime+Time.deltaTime)){
							ChangeState(0,-1);
						}
						else if(playerBuffs[i].buffID==26 && (int)(playerBuffs[i].leftTime)<(int)(playerBuffs[i].leftTime+Time.deltaTime)){
							ChangeState(0,-2);
						}
						else if(playerBuffs[i].buffID==27 && (int)(playerBuffs[i].leftTime)<(int)(playerBuffs[i].leftTime+Time.deltaTime)){
							ChangeState(0,-4);
						}
					}
				}
				
			}
		}
		
		// RemoveBuff shrinks the list, so the scan restarts from the beginning after each removal
		// rather than skip the entry that moved down. Buffs at -99 are kept.
		for(int i=0;i<playerBuffs.Count;i++){
			if(playerBuffs[i].leftTime<=0&&playerBuffs[i].leftTime!=-99){
				RemoveBuff(playerBuffs[i].buffID);
				i=-1;
			}
		}

		//light
		if(gameController.hour>=19 || gameController.hour<=4){
			AddBuff(9,-99);
			if(sun.spriteName=="moon4"){
				AddBuff(35,-99);
			}else{
				RemoveBuff(35);
			}
		}else{
			RemoveBuff(9);
			RemoveBuff(35);
		}
		
		//count weight
		if(nowWeight>1.2f*maxWeight){
			RemoveBuff(30);
			AddBuff(31,-99);
		}else if(nowWeight>maxWeight){
			AddBuff(30,-99);
			RemoveBuff(31);
		}else{
			RemoveBuff(30);
			RemoveBuff(31);
		}
	}

	/// <summary>
	/// Removes all four torch buffs, then adds the one for the current level, 9+toolsLevel[3], so
	/// level 2 gives buff 11. After the call, at most one of buffs 10 to 13 is present.
	/// </summary>
	public void ManageTorchBuff(){
		RemoveBuff(10);
		RemoveBuff(11);
		RemoveBuff(12);
		RemoveBuff(13);
		if(torchFire.activeInHierarchy&&toolsLevel[3]>0){
			AddBuff(9+toolsLevel[3],-99);
		}
	}


	/// <summary>
	/// Extends an existing buff by leftTime. A buff that is not present is added fresh through
	/// AddBuff, stat effect included.
	/// </summary>
	public void AddBuffTime(int buffID,float leftTime){
		bool haveSame=false;
		for(int i=0;i<playerBuffs.Count;i++){
			if(playerBuffs[i].buffID==buffID){
				haveSame=true;
				playerBuffs[i].leftTime+=leftTime;
				break;
			}
		}
		if(!haveSame){
			AddBuff(buffID,leftTime);
		}
	}

	/// <summary>
	/// Repeat adds do not stack the effect. A repeat keeps the longer timer, and -99 on either side
	/// makes the buff untimed. Stat deltas and the good or bad sound apply only when the buff is
	/// new.
	/// </summary>
	public void AddBuff(int buffID,float leftTime){
		bool haveSame=false;
		for(int i=0;i<playerBuffs.Count;i++){
			if(playerBuffs[i].buffID==buffID){
				haveSame=true;
				if(playerBuffs[i].leftTime!=-99&&leftTime!=-99){
					playerBuffs[i].leftTime=Mathf.Max(playerBuffs[i].leftTime,leftTime);
				}else{
					playerBuffs[i].leftTime=-99;
				}
				break;
			}
		}
		if(!haveSame){//no same buff
			Buff newBuff=new Buff();
			newBuff.buffID=buffID;
			newBuff.leftTime=leftTime;
			playerBuffs.Add(newBuff);
			// Each case changes fields by amounts that RemoveBuff reverses. Ids 25 to 27 only play
			// a sound because their hp drain comes from Update, and ids with no case, such as 30
			// and 31, carry no stat effect here.
			switch(buffID){
			case 0://not full
				attackSpePercent-=0.1f;
				speed-=0.05f;
				break;
			case 1:

				attackSpePercent+=0.1f;
				speed+=0.1f;
				break;
			case 2:

				accSpePercent-=0.1f;
				speed-=0.05f;
				break;
			case 3:

				accSpePercent+=0.1f;
				speed+=0.1f;
				break;
			case 4:

				attackSpePercent-=0.2f;
				speed-=0.1f;
				break;
			case 5:

				accSpePercent-=0.2f;
				speed-=0.1f;
				break;
			case 6:

				expAddRate+=0.1f;
				handCritAtkSpePercent+=0.1f;
				break;
			case 7:

				expAddRate-=0.1f;
				handCritAtkSpePercent-=0.1f;
				break;
			case 8:
				expAddRate-=0.2f;
				handCritAtkSpePercent-=0.2f;

				break;
			case 9:

				accSpePercent-=0.2f;
				break;
			
			case 10:

				accSpePercent+=0.05f;
				break;
			case 11:

				accSpePercent+=0.12f;
				break;
			case 12:

				accSpePercent+=0.2f;
				break;
			case 13:

				accSpePercent+=0.3f;
				break;
			case 14:

				speed+=0.1f;
				con+=2;
				tempCon+=2;
				NGUITools.PlaySound(Resources.Load("Sound/GoodBuff") as AudioClip);
				break;
			case 15:

				agl+=2;
				tempAgl+=2;
				inte+=2;
				tempInte+=2;
				NGUITools.PlaySound(Resources.Load("Sound/GoodBuff") as AudioClip);
				break;
			case 16:

				moodAddRate+=0.5f;
				attackSpePercent+=0.1f;
				NGUITools.PlaySound(Resources.Load("Sound/GoodBuff") as AudioClip);
				break;
			case 17:

				moodAddRate-=0.5f;
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 18://dirty

				speed-=0.2f;
				accSpePercent-=0.2f;//life急降
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 19:
				speed-=0.4f;
				workSuccessAddRate-=0.3f;
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 20:
				speed-=0.6f;
				attackSpePercent-=0.4f;//life急降
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 21:

				str--;
				tempStr--;
				agl--;
				tempAgl--;
				inte--;
				tempInte--;
				con--;
				tempCon--;
				moodAddRate-=0.3f;
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 22:

				eatGainRate-=0.5f;
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 23:
				inte-=3;
				tempInte-=3;
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 24:
				str++;
				tempStr++;
				agl++;
				tempAgl++;
				inte++;
				tempInte++;
				con++;
				tempCon++;

				expAddRate+=0.25f;
				NGUITools.PlaySound(Resources.Load("Sound/GoodBuff") as AudioClip);
				break;
			case 25:

				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 26:

				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 27:

				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;

			case 28:

				agl-=3;
				tempAgl-=3;
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
			case 29:

				workSuccessAddRate-=0.4f;
				accSpePercent-=0.4f;
				NGUITools.PlaySound(Resources.Load("Sound/BadBuff") as AudioClip);
				break;
				
			case 34:
				attackSpeedAdd+=0.1f;
				accSpePercent+=0.1f;
				NGUITools.PlaySound(Resources.Load("Sound/GoodBuff") as AudioClip);
				break;
			case 35:
				moodAddRate+=0.2f;
				accSpePercent+=0.1f;
				NGUITools.PlaySound(Resources.Load("Sound/GoodBuff") as AudioClip);
				break;
			case 36:
				moodAddRate+=0.3f;
				speed+=0.05f;
				NGUITools.PlaySound(Resources.Load("Sound/GoodBuff") as AudioClip);
				break;

			}
		}
		
	}

	/// <summary>
	/// Reverts a buff's stat deltas only when the buff was present. Calling it for an absent buff
	/// changes nothing, and repeated calls never revert twice.
	/// </summary>
	public void RemoveBuff(int buffID){
		bool haveSame=false;
		for(int i=0;i<playerBuffs.Count;i++){
			if(playerBuffs[i].buffID==buffID){
				haveSame=true;
				playerBuffs.Remove(playerBuffs[i]);
				break;
			}
		}
		if(haveSame){//buff存在
			switch(buffID){
			case 0:
				attackSpePercent+=0.1f;
				speed+=0.05f;
				break;
			case 1:

				attackSpePercent-=0.1f;
				speed-=0.1f;
				break;
			case 2:

				accSpePercent+=0.1f;
				speed+=0.05f;
				break;
			case 3:

				accSpePercent-=0.1f;
				speed-=0.1f;
				break;
			case 4:

				attackSpePercent+=0.2f;
				speed+=0.1f;
				break;
			case 5:

				accSpePercent+=0.2f;
				speed+=0.1f;
				break;
			case 6:

				expAddRate-=0.1f;
				handCritAtkSpePercent-=0.1f;
				break;
			case 7:

				expAddRate+=0.1f;
				handCritAtkSpePercent+=0.1f;
				break;
			case 8:
				
				expAddRate+=0.2f;
				handCritAtkSpePercent+=0.2f;
				break;
			case 9:

				accSpePercent+=0.2f;
				break;
			
			case 10:

				accSpePercent-=0.05f;
				break;
			case 11:

				accSpePercent-=0.12f;
				break;
			case 12:

				accSpePercent-=0.2f;
				break;
			case 13:

				accSpePercent-=0.3f;
				break;
			case 14:

				speed-=0.1f;
				con-=2;
				tempCon-=2;
				break;
			case 15:

				agl-=2;
				tempAgl-=2;
				inte-=2;
				tempInte-=2;
				break;
			case 16:

				moodAddRate-=0.5f;
				attackSpePercent-=0.1f;
				break;
			case 17:

				moodAddRate+=0.5f;
				break;
			case 18://dirty

				speed+=0.2f;
				accSpePercent+=0.2f;//life急降

				break;
			case 19:
				speed+=0.4f;
				workSuccessAddRate+=0.3f;
				break;
			case 20:
				speed+=0.6f;
				attackSpePercent+=0.4f;//life急降
				break;
			case 21:

				str++;
				tempStr++;
				agl++;
				tempAgl++;
				inte++;
				tempInte++;
				con++;
				tempCon++;
				moodAddRate+=0.3f;
				break;
			case 22:

				eatGainRate+=0.5f;
				break;
			case 23:

				inte+=3;
				tempInte+=3;

				break;
			case 24:
				str--;
				tempStr--;
				agl--;
				tempAgl--;
				inte--;
				tempInte--;
				con--;
				tempCon--;


				
				expAddRate-=0.25f;
				break;
			case 28:

				agl+=3;
				tempAgl+=3;

				break;

			case 29:

				workSuccessAddRate+=0.4f;
				accSpePercent+=0.4f;
				break;

			case 34:
				attackSpeedAdd-=0.1f;
				accSpePercent-=0.1f;
				break;
			case 35:
				moodAddRate-=0.2f;
				accSpePercent-=0.1f;
				break;
			case 36:
				moodAddRate-=0.3f;
				speed-=0.05f;
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows the attachment named by the weapon id in the left hand slot when the skeleton has one,
	/// and clears the slot otherwise. Ids 9 and 26 use each other's attachment names.
	/// </summary>
	void RefreshPlayerWeapon(){
		//weaponEquipID
		if(weaponEquipID!=-1&&skeletonAnimation.skeleton.GetAttachment("left hand item",weaponEquipID.ToString())!=null){
			if(weaponEquipID!=9&&weaponEquipID!=26){
				skeletonAnimation.skeleton.SetAttachment("left hand item",weaponEquipID.ToString());
			}else if(weaponEquipID==9){
				skeletonAnimation.skeleton.SetAttachment("left hand item","26");
			}else{
				skeletonAnimation.skeleton.SetAttachment("left hand item","9");
			}
		}else{
			skeletonAnimation.skeleton.SetAttachment("left hand item",null);
		}

		//parentticle
		skeletonAnimation.skeleton.FindBone("bone15").scaleX=0.11f;
		skeletonAnimation.skeleton.FindBone("bone15").scaleY=0.11f;
	}

	/// <summary>
	/// Forwards Spine events. Footsteps go to PrintFootstep, with true for the right foot, and
	/// attack and miss go to the GameController. The Defence pair sets playerDefencing for the
	/// window between them.
	/// </summary>
	void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e){
		if(e.Data.Name==leftFootstepEventName){
			SendMessage("PrintFootstep",false);
		}else if(e.Data.Name==rightFootstepEventName){
			SendMessage("PrintFootstep",true);
		}else if(e.Data.Name==attackEventName){
			gameController.SendMessage("PlayerAttack");
		}else if(e.Data.Name=="Miss"){
			gameController.SendMessage("PlayerMiss");
		}else if(e.Data.Name=="Defencestat"){
			gameController.GetComponent<GameController>().playerDefencing=true;
		}else if(e.Data.Name=="Defenceend"){
			gameController.GetComponent<GameController>().playerDefencing=false;
		}
	}
	
	/// <summary>
	/// For example, inte 10 and handCritAtkSpePercent 0.1 give 1.2 times 1.1, which is 1.32.
	/// </summary>
	float CounthandCritAtkPercent(){
		return (1+0.02f*inte)*(1+handCritAtkSpePercent);
	}
	
	/// <summary>
	/// Weapon speed scaled by attackSpeedAdd, or 1 when bare-handed.
	/// </summary>
	float CountPlayerAttackSpeed(){
		float returnNum;
		if(weaponEquipID!=-1){
			returnNum=gameController.weaponDate[weaponEquipID].weaponSpeed*(1+attackSpeedAdd);
		}else{
			returnNum=1f*(1+attackSpeedAdd);
		}
		return returnNum;
	}
	
	/// <summary>
	/// The base is the weapon's sideNum, or 50 when unarmed, scaled by 1% per agl and then by
	/// accSpePercent. Unarmed with agl 10 and no modifier gives 55.
	/// </summary>
	float CountPlayerBaseAcc(){
		float returnNum;
		if(weaponEquipID!=-1){
			returnNum=gameController.weaponDate[weaponEquipID].sideNum*(1+0.01f*agl);
		}else{//none
			returnNum=50f*(1+0.01f*agl);
		}

		return returnNum*(1+accSpePercent);
	}
	
	/// <summary>
	/// Example: minAttack 10, str 10, no modifiers and a weapon with mainAttriEff 0 give
	/// 10*1.1*1.1, which is 12.1, because str scales both factors. Unarmed skips the second factor,
	/// and the result never drops below 0.1.
	/// </summary>
	float CountPlayerBaseDamageMin(){
		float returnNum=1;
		returnNum=minAttack*(1+0.01f*(str))*(1+attackSpePercent);
		if(weaponEquipID==-1){//none
			
		}else if(gameController.weaponDate[weaponEquipID].mainAttriEff==0){//强力
			returnNum*=(1+0.01f*(str)+attackStrSpePercent);		
		}else if(gameController.weaponDate[weaponEquipID].mainAttriEff==1){//精准
			returnNum*=(1+0.01f*(agl)+attackAglSpePercent);
		}else if(gameController.weaponDate[weaponEquipID].mainAttriEff==2){//强力&精准
			returnNum*=(1+0.01f*(str)+attackStrSpePercent+0.01f*(agl)+attackAglSpePercent);
		}

		return Mathf.Max(returnNum,0.1f);
	}
	
	/// <summary>
	/// The same formula as the minimum, using maxAttack.
	/// </summary>
	float CountPlayerBaseDamageMax(){
		float returnNum=1;
		returnNum=maxAttack*(1+0.01f*(str))*(1+attackSpePercent);
		if(weaponEquipID==-1){//none
			
		}else if(gameController.weaponDate[weaponEquipID].mainAttriEff==0){//强力
			returnNum*=(1+0.01f*(str)+attackStrSpePercent);		
		}else if(gameController.weaponDate[weaponEquipID].mainAttriEff==1){//精准
			returnNum*=(1+0.01f*(agl)+attackAglSpePercent);
		}else if(gameController.weaponDate[weaponEquipID].mainAttriEff==2){//强力&精准
			returnNum*=(1+0.01f*(str)+attackStrSpePercent+0.01f*(agl)+attackAglSpePercent);
		}
		
		return Mathf.Max(returnNum,0.1f);
	}
	
	/// <summary>
	/// 2% per con, scaled by defenceSpePercent and floored at 0.1.
	/// </summary>
	float CountPlayerBaseArmorMin(){
		float returnNum=1;
		returnNum=minDefence*(1+0.02f*(con))*(1+defenceSpePercent);

		return Mathf.Max(returnNum,0.1f);
	}
	
	float CountPlayerBaseArmorMax(){
		float returnNum=1;
		returnNum=maxDefence*(1+0.02f*(con))*(1+defenceSpePercent);
		
		return Mathf.Max(returnNum,0.1f);
	}
	
	/// <summary>
	/// One point per inte plus skill bonuses.
	/// </summary>
	float CountPlayerCritRate(){
		float returnNum;
		returnNum=1f*(inte);
		return returnNum+cirtAtkRateSpeAdd;
	}
	
	/// <summary>
	/// The multiplier starts at 1.5 and gains 0.025 per str, so str 20 gives 2.0 before bonuses.
	/// </summary>
	float CountPlayerCritPercent(){
		float returnNum;
		returnNum=1.5f+0.025f*(str);
		return returnNum+cirtAtkPercentSpeAdd;
	}
	
	/// <summary>
	/// One point per agl plus skill bonuses.
	/// </summary>
	float CountPlayerEvdRate(){
		float returnNum;
		returnNum=1f*(agl);
		return returnNum+evdRateSpeAdd;
	}
	
	float CountPlayerAnotherAtkRate(){
		float returnNum;
		returnNum=1f*(inte);
		return returnNum+anotherAtkRateSpeAdd;
	}
	
	/// <summary>
	/// One point per con plus skill bonuses.
	/// </summary>
	float CountPlayerDoubleDefRate(){
		float returnNum;
		returnNum=1f*(con);
		return returnNum+doubleDefRateSpeAdd;
	}
	
	/// <summary>
	/// con 10 gives 150 before skill bonuses.
	/// </summary>
	float CountPlayerMaxHp(){
		float returnNum=0;
		returnNum=(100 + 5 * (con));
		return returnNum+maxHpSpeAdd;
	}

	/// <summary>
	/// con 10 gives 100 before tool slot 0 bonuses.
	/// </summary>
	float CountPlayerMaxWeight(){
		float returnNum=0;
		returnNum=(50 + 5 * (con));
		return returnNum+maxWeightSpeAdd;
	}
	
	
	/// <summary>
	/// Adds buff ids 0 to 33, 99 seconds each.
	/// </summary>
	void AddEveryBuff(){//for test use
		for(int i=0;i<34;i++){
			AddBuff(i,99+0f);
		}
		
	}

	/// <summary>
	/// notranslation shows the text as given instead of passing it through LTLocalization. Both
	/// overloads reset the hide timer and replay the scale tween, so a new line restarts the
	/// bubble.
	/// </summary>
	public void PlayerTalk(string talkText,bool notranslation){

		if(notranslation){
		playerTalkUI.GetComponent<TalkTextFollowTarget>().talkText = talkText;
		}else{
		playerTalkUI.GetComponent<TalkTextFollowTarget>().talkText = LTLocalization.GetText(talkText);
		}
		playerTalkUI.GetComponent<DeactiveAfterTime>().timeCount=0;
		playerTalkUI.SetActive(true);
		playerTalkUI.GetComponent<TweenScale>().ResetToBeginning();
		playerTalkUI.GetComponent<TweenScale>().PlayForward();

	}

	public void PlayerTalk(string talkText){
		
		playerTalkUI.GetComponent<TalkTextFollowTarget>().talkText = LTLocalization.GetText(talkText);
		playerTalkUI.GetComponent<DeactiveAfterTime>().timeCount=0;
		playerTalkUI.SetActive(true);
		playerTalkUI.GetComponent<TweenScale>().ResetToBeginning();
		playerTalkUI.GetComponent<TweenScale>().PlayForward();
		
	}

	/// <summary>
	/// Both toggles refresh the torch buff through ManageTorchBuff after switching the fire object.
	/// </summary>
	void StartTorch(){
		torchFire.SetActive(true);
		NGUITools.PlaySound(Resources.Load("Sound/StartFire") as AudioClip);
		ManageTorchBuff();
	}
	void EndTorch(){
		torchFire.SetActive(false);
		NGUITools.PlaySound(Resources.Load("Sound/EndFire") as AudioClip);
		ManageTorchBuff();
	}
	
	/// <summary>
	/// Skills unlock three at a time every three levels through integer division: level 4 gives
	/// (1+1)*3, which is 6, so ids 0 to 5 qualify.
	/// </summary>
	public bool SkillLearnable(int skillID){
		if(skills[skillID]==false&&skillID<(1+level/3)*3){
			return true;
		}
		return false;
	}
	
	public void AddSkill(GameObject skillButtonClicked){
		// The skill id is parsed from the name of the clicked button's parent.
		int skillClicked=int.Parse(skillButtonClicked.transform.parent.gameObject.name);
		if(skillPoint>0&&SkillLearnable(skillClicked)){
			skillPoint--;
			skills[skillClicked]=true;
			skillButtonClicked.GetComponent<TweenScale>().enabled=true;

			NGUITools.PlaySound(Resources.Load("Sound/Shock") as AudioClip,1);
			
			// Each skill adds its bonus once, and nothing here removes it, so the bonus fields
			// keep it.
			switch(skillClicked){
			case 0:
				doubleDefRateSpeAdd+=10;
				break;
			case 1:
				maxHpSpeAdd+=20;
				break;
			case 2:
				medAddRate+=0.2f;
				break;
			case 3:
				anotherAtkRateSpeAdd+=10;
				break;
			case 4:
				handCritAtkSpePercent+=0.1f;
				break;
			case 5:
				moodAddRate+=0.2f;
				break;
			case 6:
				evdRateSpeAdd+=10;
				break;
			case 7:
				speed+=0.1f;
				break;
			case 8:
				expAddRate+=0.15f;
				break;
			case 9:
				attackStrSpePercent+=0.1f;
				break;
			case 10:
				attackAglSpePercent+=0.1f;
				break;
			case 11:
				workSuccessAddRate+=0.1f;
				break;
			case 12:
				cirtAtkPercentSpeAdd+=0.2f;
				break;
			case 13:
				attriPoint+=2;
				break;
			case 14:
				eatGainRate+=0.2f;
				break;
			case 15:
				accSpePercent+=0.1f;
				break;
			case 16:
				cirtAtkRateSpeAdd+=10;
				break;
			case 17:
				foodDownRate-=0.2f;
				waterDownRate-=0.2f;
				break;
			case 18:
				attackSpePercent+=0.1f;
				break;
			case 19:
				defenceSpePercent+=0.1f;
				break;
			case 20:
				hpAddRate+=0.2f;
				break;
			}
		}
		// The skill menu refreshes even when no skill was learned.
		hudMenu.GetComponent<HudMenu>().RefreshSkillMenu();
	}
	
	void LevelUp(){
		level++;
		// A skill point comes every third level, and two attribute points come every level.
		if(level%3==0){
			skillPoint++;
		}
		attriPoint+=2;
		levelUpUI.SetActive(true);
		levelUpUI.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"animation",false);
		NGUITools.PlaySound(Resources.Load("Sound/LevelUp") as AudioClip);
		//warrior archievement
		if(level>=30){
			PlayerPrefs.SetInt("ach_ReachLv30",1);
		}
	}
	
	/// <summary>
	/// The gain is doubled, then scaled by expAddRate, so 5 with 0.1 gives 11. maxExp is not
	/// updated inside the loop, so several level-ups in one call share the current threshold until
	/// Update recomputes it.
	/// </summary>
	public void GetExp(int expGain){
		expGain*=2;
		exp+=expGain*(1+expAddRate);
		while(exp>=maxExp){
			exp-=maxExp;
			LevelUp();
		}
	}
	
	//HP 0,MOOD 1,FOOD 2,WATER 3
	public float GetState(int stateID){
		switch(stateID){
		case 0:
			return hp;
		case 1:
			return mood;
		case 2:
			return food;
		case 3:
			return water;
		default:
			// Any other id returns -1.
			return -1;
		}
	}
	
	public void ChangeState(int stateID,float changeNum){
		//if not die
		if(changeNum!=0&&hp>0){
			GameObject changeText=null;
			
			switch(stateID){
			case 0:
				// An hp change makes two popups: one at the HUD head icon and one in the
				// foreground panel near the player, offset by isUIRightPos.
				hp=Mathf.Clamp(hp+changeNum,0,maxHp);
				changeText=NGUITools.AddChild(hudUI,damageTextPrefab);
				changeText.transform.localPosition=hpUIPos.localPosition;


				//new method of depth
				GameObject damageUI=NGUITools.AddChild(gameController.forGroundPanel,damageTextPrefab);
				damageUI.transform.position=this.transform.position+new Vector3(isUIRightPos?0:0.05f,gameController.damageUIOffset+(isUIRightPos?0:-0.02f),0);
				isUIRightPos=!isUIRightPos;
				damageUI.GetComponent<UILabel>().text=(changeNum>0?"+":string.Empty)+changeNum.ToString("f0");

				if(changeNum<0){
					damageUI.GetComponent<UILabel>().color=Color.red;
				}else{
					damageUI.GetComponent<UILabel>().color=Color.green;
				}
				
				if(changeNum<0){//受傷
					// Damage taken accumulates as a positive total in ach_TakeDamage.
					PlayerPrefs.SetFloat("ach_TakeDamage",PlayerPrefs.GetFloat("ach_TakeDamage")-changeNum);
				}


				break;
			case 1:
				mood=Mathf.Clamp(mood+changeNum,0,maxMood);
				changeText=NGUITools.AddChild(hudUI,damageTextPrefab);
				changeText.transform.localPosition=moodUIPos.localPosition;
				
				// Mood thresholds pick one of buff 8 at 10 or less, buff 7 at 30 or less, or buff
				// 6 at 90 or more, and clear the other two. Between those bounds all three are
				// cleared.
				if(mood<=10){
					AddBuff(8,-99);
					RemoveBuff(6);
					RemoveBuff(7);
				}else if(mood<=30){
					AddBuff(7,-99);
					RemoveBuff(6);
					RemoveBuff(8);
				}else if(mood>=90){
					AddBuff(6,-99);
					RemoveBuff(7);
					RemoveBuff(8);
				}else{
					RemoveBuff(6);
					RemoveBuff(7);
					RemoveBuff(8);
				}
				
				break;
			case 2:

				// The plain path applies while food is non-negative and the change keeps it above
				// zero, so food 20 with -15 leaves 5. Gains are capped at maxFood and added to
				// ach_TotalEaten.
				if(food>=0&&changeNum>-food){
					float oldFood=food;
					food=Mathf.Min(food+changeNum,maxFood);
					changeText=NGUITools.AddChild(hudUI,damageTextPrefab);
					changeText.transform.localPosition=foodUIPos.localPosition;
					if(food-oldFood>0){
						PlayerPrefs.SetFloat("ach_TotalEaten",(PlayerPrefs.HasKey("ach_TotalEaten")?PlayerPrefs.GetFloat("ach_TotalEaten"):0)+food-oldFood);
					}
				}else{
					if(changeNum<0){
						// On the deficit path, the part below zero hits hp and mood, scaled up by
						// 2% per point already negative. Food 20 with -25 costs 5, and food -10
						// with -3 costs 3*1.2, which is 3.6. A gain while food is negative only
						// raises food.
						ChangeState(0,((food>0?food:0)+changeNum)*(1-Mathf.Min(0,food)*0.02f));
						ChangeState(1,((food>0?food:0)+changeNum)*(1-Mathf.Min(0,food)*0.02f));
						
						// Reaching 0 hp from this drain is logged through GALog2.
						if(hp<=0){
							gameController.GALog2("Hungry");
						}
					}
					food=Mathf.Max(food+changeNum,-100);
					if(changeNum!=0){
						changeText=NGUITools.AddChild(hudUI,damageTextPrefab);
						changeText.transform.localPosition=foodUIPos.localPosition;
					}
				}
				
				// Same threshold pattern as mood, using buffs 4, 0 and 1.
				if(food<=10){
					AddBuff(4,-99);
					RemoveBuff(0);
					RemoveBuff(1);
				}else if(food<=30){
					AddBuff(0,-99);
					RemoveBuff(1);
					RemoveBuff(4);
				}else if(food>=90){
					AddBuff(1,-99);
					RemoveBuff(0);
					RemoveBuff(4);
				}else{
					RemoveBuff(0);
					RemoveBuff(1);
					RemoveBuff(4);
				}
				
				break;
				
			case 3:


				// Water mirrors the food rules, including the deficit formula, the floor of -100
				// and the shared ach_TotalEaten total.
				if(water>=0&&changeNum>-water){
					float oldWater=water;
					water=Mathf.Min(water+changeNum,maxWater);
					changeText=NGUITools.AddChild(hudUI,damageTextPrefab);
					changeText.transform.localPosition=waterUIPos.localPosition;
					if(water-oldWater>0){
					PlayerPrefs.SetFloat("ach_TotalEaten",(PlayerPrefs.HasKey("ach_TotalEaten")?PlayerPrefs.GetFloat("ach_TotalEaten"):0)+water-oldWater);
					}
				}else{
					if(changeNum<0){
						ChangeState(0,((water>0?water:0)+changeNum)*(1-Mathf.Min(0,water)*0.02f));
						ChangeState(1,((water>0?water:0)+changeNum)*(1-Mathf.Min(0,water)*0.02f));
						if(hp<=0){
							gameController.GALog2("Thurst");
						}
					}
					water=Mathf.Max(water+changeNum,-100);
					if(changeNum!=0){
						changeText=NGUITools.AddChild(hudUI,damageTextPrefab);
						changeText.transform.localPosition=waterUIPos.localPosition;
					}
				}
				
				// The water thresholds select buff 5, 2 or 3.
				if(water<=10){
					AddBuff(5,-99);
					RemoveBuff(2);
					RemoveBuff(3);
				}else if(water<=30){
					AddBuff(2,-99);
					RemoveBuff(3);
					RemoveBuff(5);
				}else if(water>=90){
					AddBuff(3,-99);
					RemoveBuff(2);
					RemoveBuff(5);
				}else{
					RemoveBuff(2);
					RemoveBuff(3);
					RemoveBuff(5);
				}
				break;
			}
			
			if(changeText!=null){
				changeText.GetComponent<UILabel>().fontSize=30;
			}
			// The HUD popup shows the change rounded with its sign, green for gains and red for
			// losses.
			if(changeNum>0){
				if(stateID==0){
					changeText.GetComponent<UILabel>().text="+"+changeNum.ToString("f0");
					changeText.GetComponent<UILabel>().color=Color.green;
				}else{
					changeText.GetComponent<UILabel>().text="+"+changeNum.ToString("f0");
					changeText.GetComponent<UILabel>().color=Color.green;
				}
			}else if(changeNum<0){
				if(stateID==0){
					changeText.GetComponent<UILabel>().text=changeNum.ToString("f0");
					changeText.GetComponent<UILabel>().color=Color.red;
				}else{
					changeText.GetComponent<UILabel>().text=changeNum.ToString("f0");
					changeText.GetComponent<UILabel>().color=Color.red;
				}
			}
			
			// Outside combat, hp below 50 starts tutorial 11; otherwise mood, food or water below
			// 40 starts tutorial 0.
			if(!gameController.fighting){
				if(hp<50){
					gameController.gameTutorial.MainTutorialStart(11);
				}else if(mood<40||food<40||water<40){
					gameController.gameTutorial.MainTutorialStart(0);
				}
			}	
		}
	}
	
	public void MeetEvent(Collider other){
		//backgorund create next background
		if((other.CompareTag("BackGroundNear")&&other.gameObject!=gameController.backGroundNow[0])||(other.CompareTag("BackGroundMiddle")&&other.gameObject!=gameController.backGroundNow[1])||(other.CompareTag("BackGroundFar")&&other.gameObject!=gameController.backGroundNow[2])){
			// A background trigger other than the current one requests the next background only
			// once, because its collider is disabled first.
			if(other.enabled==true){
				other.enabled=false;
				gameController.SendMessage("CreateNextBackground",other.tag);
			}
		}
		
		//eventpoint for NPC dialogue,getitem,in/out door ,no repeat event
		if(other.CompareTag("EventPoint")&&gameController.nowEventObject==null&&!gameController.fighting){
			// Event points fire only when no event is running and the player is not fighting.
			// Non-door points disable their collider so they fire once, and the sound plays unless
			// the point is an enemy NPC.
			if(other.GetComponent<Door>()==null){
				other.enabled=false;
				gameController.SendMessage("EventStart",other.gameObject);
				if(other.GetComponent<NPC>()==null||!other.GetComponent<NPC>().isEnemy){
					NGUITools.PlaySound(Resources.Load("Sound/event") as AudioClip,0.6f);
				}
				
			}else{
				// A locked door starts an event and plays one of three locked sounds. An unlocked
				// one is just marked opened, with no event and its collider left on.
				if(!other.GetComponent<Door>().unlocked){//check lock
					gameController.SendMessage("EventStart",other.gameObject);
					NGUITools.PlaySound(Resources.Load("Sound/Door/DoorLocked"+Random.Range(0,3).ToString()) as AudioClip);
				}else{
					other.GetComponent<Door>().opened=true;
				}


			}
		}else if(other.CompareTag("PlayerTalk")){
			// A PlayerTalk trigger speaks once, and then its object is deactivated.
			PlayerTalk(other.GetComponent<PlayerTalk>().playerTalkText);
			other.gameObject.SetActive(false);
		}else if(other.CompareTag("LeaveIndoor")){
			gameController.GetComponent<GameController>().LeaveIndoorScene();
			other.GetComponent<Collider>().enabled=false;
		}
	}
	
	/// <summary>
	/// The count overloads call the single-unit GetItem or DiscardItem once per unit, so each unit
	/// gets its own popup, sound and menu refresh.
	/// </summary>
	public void GetItem(int itemID,int num,Vector3 itemUIPosition){
		for(int i=0;i<num;i++){
			GetItem(itemID,itemUIPosition);
		}
	}
	
	public void GetItem(int itemID,Vector3 itemUIPosition){
		
		// The position overloads also spawn a GetItemUI in the DescribePanel, named by the item id
		// and pointed at the bag button.
		GameObject newItemUI=NGUITools.AddChild(gameController.GameUI.transform.FindChild("DescribePanel").gameObject,getitemUIPrefab);
		newItemUI.name=itemID.ToString();
		newItemUI.transform.position=itemUIPosition;
		newItemUI.GetComponent<GetItemUI>().bagUI=gameController.itemButton;

		GetItem(itemID);
	}
	public void GetItem(int itemID,Vector3 itemUIPosition,bool soundOn){
		
		GameObject newItemUI=NGUITools.AddChild(gameController.GameUI.transform.FindChild("DescribePanel").gameObject,getitemUIPrefab);
		newItemUI.name=itemID.ToString();
		newItemUI.transform.position=itemUIPosition;
		newItemUI.GetComponent<GetItemUI>().bagUI=gameController.itemButton;
		
		GetItem(itemID,soundOn);
	}
	
	public void GetItem(int itemID,int num,bool soundOn){
		for(int i=0;i<num;i++){
			GetItem(itemID,soundOn);
		}
	}
	
	public void GetItem(int itemID,int num){
		for(int i=0;i<num;i++){
			GetItem(itemID);
		}
	}

	public void DiscardItem(int itemID,int num){
		for(int i=0;i<num;i++){
			DiscardItem(itemID);
		}
	}

	public void LostItem(int itemID,int num){
		if(itemID>=0 && itemID<=199){
			// Looks up the name in the table for the id's range and adds " *num" when more than
			// one unit is lost, then discards num units with sound.
			gameController.PlayerHeadShow(LTLocalization.GetText("失去")+" "+LTLocalization.GetText(gameController.weaponDate[itemID].name)+(num>1?(" *"+num.ToString()):string.Empty));
		}else if(itemID>=200 && itemID<=399){
			gameController.PlayerHeadShow(LTLocalization.GetText("失去")+" "+LTLocalization.GetText(gameController.foodDate[itemID-200].name)+(num>1?(" *"+num.ToString()):string.Empty));
		}else if(itemID>=400 && itemID<=599){
			gameController.PlayerHeadShow(LTLocalization.GetText("失去")+" "+LTLocalization.GetText(gameController.partDate[itemID-400].name)+(num>1?(" *"+num.ToString()):string.Empty));
		}

		for(int i=0;i<num;i++){
			DiscardItem(itemID);
		}
	}
	/// <summary>
	/// The plain overload plays the pickup sound.
	/// </summary>
	public void GetItem(int itemID){
		GetItem(itemID,true);
	}

	/// <summary>
	/// Ids below 599 go into the inventory and the weight total. Ids of 600 and up upgrade a tool
	/// slot instead of being stored.
	/// </summary>
	public void GetItem(int itemID,bool soundOn){
		if(itemID<599){//equip/food/part
			bool haveSame=false;
			foreach(InventoryItem nowInventoryItem in inventoryItem){
				if(nowInventoryItem.itemID==itemID){
					// Each unit is stamped with the current day, and ManageFoodRot ages food from
					// these stamps.
					nowInventoryItem.getDayTime.Add(gameController.day);
					haveSame=true;
					break;
				}
			}
			
			if(!haveSame){
				InventoryItem newInventoryItem=new InventoryItem();
				newInventoryItem.itemID=itemID;
				newInventoryItem.getDayTime=new List<int>();
				newInventoryItem.getDayTime.Add(gameController.day);
				inventoryItem.Add(newInventoryItem);
			}
			
			if(itemID>=0 && itemID<=199){//equip
				nowWeight+=gameController.weaponDate[itemID].weight;
				if(itemID==0){
					GameObject.FindGameObjectWithTag("GameController").GetComponent<GameTutorial>().MainTutorialStart(5);
				}
			}else if(itemID>=200 && itemID<=399){//food
				nowWeight+=gameController.foodDate[itemID-200].weight;
			}else if(itemID>=400 && itemID<=599){//part
				nowWeight+=gameController.partDate[itemID-400].weight;
				if(gameController.partDate[itemID-400].isToy){
					maxMood++;
				}
			}
		}else{
			// Tool ids encode a slot and a level: the slot is (id-600)%4 and the level is
			// 1+(id-600)/4, so 606 sets slot 2 to level 2. Slot 0 also adds speed and carry weight
			// each time, so 604 adds 0.15 speed and 20 weight.
			switch((itemID-600)%4){
			case 0:
				toolsLevel[0]=1+(itemID-600)/4;
				speed+=0.075f+0.075f*((itemID-600)/4);
				maxWeightSpeAdd+=(10*(1+(itemID-600)/4));
				break;
			case 1:
				toolsLevel[1]=1+(itemID-600)/4;
				break;
			case 2:
				toolsLevel[2]=1+(itemID-600)/4;
				break;
			case 3:
				toolsLevel[3]=1+(itemID-600)/4;
				ManageTorchBuff();
				break;
			}
		}

		if(soundOn){
			// The same clip plays for gaining and for discarding.
			NGUITools.PlaySound(discardSound,0.6f);
		}
		
		itemList.SendMessage("RefreshItemMenu",SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Equip ids swap into their slot, food ids apply their effects and consume a unit, and part
	/// 427 places a roadblock. Other parts have no use here.
	/// </summary>
	public void UseItem(int itemID){
		
		if(itemID>=0 && itemID<=199){//equip
			
			PlayerPrefs.SetInt(gameController.gameTutorial.mainTutorial[13].finishName,1);
			
			// UnequipItem returns the old item to the inventory first. Weight stays counted either
			// way, because each move in or out of the inventory is paired with an opposite
			// nowWeight change.
			UnequipItem(gameController.weaponDate[itemID].equipType);
			switch(gameController.weaponDate[itemID].equipType){
			case 0:
				weaponEquipID=itemID;
				
				// If the skeleton lacks this attachment the hand stays empty, since UnequipItem
				// cleared it.
				if(skeletonAnimation.skeleton.GetAttachment("left hand item",weaponEquipID.ToString())!=null){
					if(weaponEquipID!=9&&weaponEquipID!=26){
						skeletonAnimation.skeleton.SetAttachment("left hand item",weaponEquipID.ToString());
					}else if(weaponEquipID==9){
						skeletonAnimation.skeleton.SetAttachment("left hand item","26");
					}else{
						skeletonAnimation.skeleton.SetAttachment("left hand item","9");
					}
				}
				minAttack+=gameController.weaponDate[weaponEquipID].mainMinNum;
				maxAttack+=gameController.weaponDate[weaponEquipID].mainMaxNum;
				break;
			case 1:
				headEquipID=itemID;
				minDefence+=gameController.weaponDate[headEquipID].mainMinNum;
				maxDefence+=gameController.weaponDate[headEquipID].mainMaxNum;
				break;
			case 2:
				bodyEquipID=itemID;
				minDefence+=gameController.weaponDate[bodyEquipID].mainMinNum;
				maxDefence+=gameController.weaponDate[bodyEquipID].mainMaxNum;
				break;
			case 3:
				sideEquipID=itemID;
				minDefence+=gameController.weaponDate[sideEquipID].mainMinNum;
				maxDefence+=gameController.weaponDate[sideEquipID].mainMaxNum;
				
				// Side items also add 0.05 speed per sideNum point, which UnequipItem takes back.
				speed+=0.05f*gameController.weaponDate[sideEquipID].sideNum;
				
				break;
			}
			// DiscardItem removes the unit and its weight, and the next line adds the weight back,
			// so equipped gear still counts toward nowWeight.
			DiscardItem(itemID,false);
			nowWeight+=gameController.weaponDate[itemID].weight;
			
			if(gameController.weaponDate[itemID].clickSound!=null){
				NGUITools.PlaySound(gameController.weaponDate[itemID].clickSound);
			}
		}else if(itemID>=200 && itemID<=399){//food

			// hp gain scales with medAddRate, and food and water gains scale with eatGainRate. For
			// one start job, a negative mood gain is clamped to 0.
			ChangeState(0,gameController.foodDate[itemID-200].gainHp*(1+medAddRate));
			ChangeState(1,gameController.startJob!="饲养员"?gameController.foodDate[itemID-200].gainMood:Mathf.Max(0,gameController.foodDate[itemID-200].gainMood));
			ChangeState(2,gameController.foodDate[itemID-200].gainFood*(1+eatGainRate));
			ChangeState(3,gameController.foodDate[itemID-200].gainWater*(1+eatGainRate));
			
			// A buff applies only when both its id and its time are non-zero, so food cannot grant
			// buff 0.
			if(gameController.foodDate[itemID-200].addBuffID!=0&&gameController.foodDate[itemID-200].buffTime!=0){
				AddBuff(gameController.foodDate[itemID-200].addBuffID,gameController.foodDate[itemID-200].buffTime);
			}
			
			if(gameController.foodDate[itemID-200].cureBadBuff){
				RemoveBuff(18);
				RemoveBuff(19);
				RemoveBuff(20);
			}
			if(gameController.foodDate[itemID-200].cureBleedBuff){
				RemoveBuff(25);
				RemoveBuff(26);
				RemoveBuff(27);
			}
			
			nowWeight-=gameController.foodDate[itemID-200].weight;
			
			if(gameController.foodDate[itemID-200].clickSound!=null){
				NGUITools.PlaySound(gameController.foodDate[itemID-200].clickSound);
			}

			// The leftover item from eating, if any, goes into the inventory before the eaten unit
			// is removed.
			if(gameController.foodDate[itemID-200].ateLeftID!=0){
				GetItem(gameController.foodDate[itemID-200].ateLeftID);
			}
			
			// Removes the oldest stamp and drops the stack when it is empty. The break ends the
			// foreach right after the list changes.
			foreach(InventoryItem nowInventoryItem in inventoryItem){
				if(nowInventoryItem.itemID==itemID){
					nowInventoryItem.getDayTime.Remove(nowInventoryItem.getDayTime[0]);
					if(nowInventoryItem.getDayTime.Count==0){
						inventoryItem.Remove(nowInventoryItem);
					}
					break;
				}
			}
			
		}else if(itemID>=400 && itemID<=599){//part
			if(itemID==427){
				//spawn roadblock
				GameObject newRoadBlock=NGUITools.AddChild(gameController.backGroundNext[0],roadBlockPrefab);
				
				// The roadblock gets one of three sprite variants, a fixed depth of 198 and a
				// random x offset of up to 0.25 from the player. Each use adds 3 to rebelSlowTime.
				newRoadBlock.GetComponent<UISprite>().spriteName="路障"+Random.Range(0,3).ToString();
				newRoadBlock.GetComponent<UISprite>().depth=198;
				newRoadBlock.GetComponent<UISprite>().MakePixelPerfect();
				newRoadBlock.transform.position=this.transform.position-new Vector3(0.25f*Random.Range(-1f,1f),0,0);
				gameController.rebelSlowTime+=3;
				nowWeight-=gameController.partDate[itemID-400].weight;
				foreach(InventoryItem nowInventoryItem in inventoryItem){
					if(nowInventoryItem.itemID==itemID){
						nowInventoryItem.getDayTime.Remove(nowInventoryItem.getDayTime[0]);
						if(nowInventoryItem.getDayTime.Count==0){
							inventoryItem.Remove(nowInventoryItem);
						}
						break;
					}
				}
				if(gameController.partDate[itemID-400].clickSound!=null){
					NGUITools.PlaySound(gameController.partDate[itemID-400].clickSound);
				}
			}
		}
		
		itemList.SendMessage("RefreshItemMenu",SendMessageOptions.DontRequireReceiver);
	}
	
	void DiscardItem(int itemID){
		DiscardItem(itemID,true);
	}

	/// <summary>
	/// Removes one unit, the one at getDayTime[0], along with its weight, and a toy part also
	/// lowers maxMood. Ids outside 0 to 599 only play the sound and refresh the menu.
	/// </summary>
	public void DiscardItem(int itemID,bool soundOn){

		if(itemID>=0 && itemID<=199){//equip
			nowWeight-=gameController.weaponDate[itemID].weight;
			foreach(InventoryItem nowInventoryItem in inventoryItem){
				if(nowInventoryItem.itemID==itemID){
					nowInventoryItem.getDayTime.Remove(nowInventoryItem.getDayTime[0]);
					if(nowInventoryItem.getDayTime.Count==0){
						inventoryItem.Remove(nowInventoryItem);
					}
					break;
				}
			}
			
		}else if(itemID>=200 && itemID<=399){//food
			nowWeight-=gameController.foodDate[itemID-200].weight;
			foreach(InventoryItem nowInventoryItem in inventoryItem){
				if(nowInventoryItem.itemID==itemID){
					nowInventoryItem.getDayTime.Remove(nowInventoryItem.getDayTime[0]);
					if(nowInventoryItem.getDayTime.Count==0){
						inventoryItem.Remove(nowInventoryItem);
					}
					break;
				}
			}
		}else if(itemID>=400 && itemID<=599){//part
			nowWeight-=gameController.partDate[itemID-400].weight;
			if(gameController.partDate[itemID-400].isToy){
				maxMood--;
			}

			foreach(InventoryItem nowInventoryItem in inventoryItem){
				if(nowInventoryItem.itemID==itemID){
					nowInventoryItem.getDayTime.Remove(nowInventoryItem.getDayTime[0]);
					if(nowInventoryItem.getDayTime.Count==0){
						inventoryItem.Remove(nowInventoryItem);
					}
					break;
				}
			}
		}
		if(soundOn){
			NGUITools.PlaySound(discardSound,0.6f);
		}
		itemList.SendMessage("RefreshItemMenu",SendMessageOptions.DontRequireReceiver);
	}


	/// <summary>
	/// Discarding item 200 or 202 yields item 400 at the selected object. Equipment is dismantled
	/// when tool slot 2 has a level, and a toy above id 400 gives one random part from the loot
	/// list.
	/// </summary>
	public void DiscardSpeCheck(int itemID){
		if(itemID==200 || itemID==202){//case food dirt dropped vomit
			GetItem(400,GameController.selectedObject.transform.position,false);
			NGUITools.PlaySound(gameController.foodDate[0].discardSound);
		}else if(toolsLevel[2]>0&&itemID>=0&&itemID<200){// discard equipment from inventory
			DismauntEquipment(itemID,GameController.selectedObject.transform.position);
		}else if(itemID>400 && gameController.partDate[itemID-400].isToy){
			//discard toy
			int[] toyPartIDLoot={401,402,403,404,405,408,409,412};
			
			GetItem(toyPartIDLoot[Random.Range(0,toyPartIDLoot.Length)],GameController.selectedObject.transform.position,false);
			NGUITools.PlaySound(Resources.Load("Sound/MaterialLittle") as AudioClip);
			int rollTimes=toolsLevel[2];
			// Each level of tool slot 2 adds one more roll with a 20% chance of another part, so
			// level 3 averages 0.6 extra parts.
			while(rollTimes>0){
				rollTimes--;
				if(Random.value<0.2f){
					GetItem(toyPartIDLoot[Random.Range(0,toyPartIDLoot.Length)],GameController.selectedObject.transform.position,false);
				}
			}
		}

	}
	
	/// <summary>
	/// Empties a slot. The item goes back to the inventory, the weight that adds is taken off
	/// again, and its stats are removed; the weapon slot also clears the hand attachment.
	/// </summary>
	void UnequipItem(int equipSlotType){
		switch(equipSlotType){
		case 0:
			if(weaponEquipID!=-1){
				GetItem(weaponEquipID);
				nowWeight-=gameController.weaponDate[weaponEquipID].weight;
				minAttack-=gameController.weaponDate[weaponEquipID].mainMinNum;
				maxAttack-=gameController.weaponDate[weaponEquipID].mainMaxNum;

			}
			weaponEquipID=-1;
			skeletonAnimation.skeleton.SetAttachment("left hand item",null);
			
			break;
		case 1:
			if(headEquipID!=-1){
				GetItem(headEquipID);
				nowWeight-=gameController.weaponDate[headEquipID].weight;
				minDefence-=gameController.weaponDate[headEquipID].mainMinNum;
				maxDefence-=gameController.weaponDate[headEquipID].mainMaxNum;
			}
			headEquipID=-1;
			break;
		case 2:
			if(bodyEquipID!=-1){
				GetItem(bodyEquipID);
				nowWeight-=gameController.weaponDate[bodyEquipID].weight;
				minDefence-=gameController.weaponDate[bodyEquipID].mainMinNum;
				maxDefence-=gameController.weaponDate[bodyEquipID].mainMaxNum;
			}
			bodyEquipID=-1;
			break;
		case 3:
			if(sideEquipID!=-1){
				GetItem(sideEquipID);
				nowWeight-=gameController.weaponDate[sideEquipID].weight;
				minDefence-=gameController.weaponDate[sideEquipID].mainMinNum;
				maxDefence-=gameController.weaponDate[sideEquipID].mainMaxNum;
				speed-=0.05f*gameController.weaponDate[sideEquipID].sideNum;
			}
			sideEquipID=-1;
			break;
		}
	}

	/// <summary>
	/// True when any inventory stack is a toy part.
	/// </summary>
	public bool HaveToy(){
		bool haveToy=false;
		foreach(InventoryItem nowInventoryItem in inventoryItem){
			if(nowInventoryItem.itemID>=400 && nowInventoryItem.itemID<=599&&gameController.partDate[nowInventoryItem.itemID-400].isToy){
				haveToy=true;
				break;
			}
		}
		return haveToy;
	}

	/// <summary>
	/// Loses one unit of the first toy stack found, with the on-screen message and the sound from
	/// LostItem.
	/// </summary>
	public void LostToy(){
		foreach(InventoryItem nowInventoryItem in inventoryItem){
			if(nowInventoryItem.itemID>=400 && nowInventoryItem.itemID<=599&&gameController.partDate[nowInventoryItem.itemID-400].isToy){
				LostItem(nowInventoryItem.itemID,1);
				break;
			}
		}
	}

	public bool haveItem(int itemID){
		bool haveItem=false;
		foreach(InventoryItem nowInventoryItem in inventoryItem){
			if(nowInventoryItem.itemID==itemID){
				haveItem=true;
				break;
			}
		}
		return haveItem;
	}
	
	/// <summary>
	/// Returns the stamp count of the matching stack, or 0 when there is none.
	/// </summary>
	public int getItemNum(int itemID){
		foreach(InventoryItem nowInventoryItem in inventoryItem){
			if(nowInventoryItem.itemID==itemID){
				return nowInventoryItem.getDayTime.Count;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// The point is spent before the button name is matched, and only the base attribute rises, not
	/// its temp field.
	/// </summary>
	public void AttriPlus(GameObject buttonClicked){
		if(attriPoint>0){
			attriPoint--;
			switch(buttonClicked.name){
			case "StrPlus":
				str++;
				break;
			case "AglPlus":
				agl++;
				break;
			case "IntePlus":
				inte++;
				break;
			case "ConPlus":
				con++;
				break;
			}
		}
	}
	
	/// <summary>
	/// Rots aging food: on each call, a unit at least 4 days old rots when Random.Range(1,7), which
	/// gives 1 to 6, is at most its age. Day 4 rots with chance 4/6, and day 6 or later always
	/// rots. Each rotted unit is swapped for item 263.
	/// </summary>
	public int ManageFoodRot(){
		int foodRotted=0;

		// Scanning from the end keeps lower indices valid when a stack is removed. A stack that
		// GetItem adds lands past i, so it is not examined on this pass.
		for(int i=inventoryItem.Count-1;i>=0;i--){
			if(inventoryItem[i].itemID>=200 && inventoryItem[i].itemID<400){
				if(!gameController.foodDate[inventoryItem[i].itemID-200].unRotten){//tuna can
					for(int j=inventoryItem[i].getDayTime.Count-1;j>=0;j--){
						if(gameController.day-inventoryItem[i].getDayTime[j]>=4 && Random.Range(1,7)<=(gameController.day-inventoryItem[i].getDayTime[j])){
							// DiscardItem always drops getDayTime[0], so unit j is moved there
							// first; the units before j keep their places for the next rolls.
							inventoryItem[i].getDayTime.Insert(0,inventoryItem[i].getDayTime[j]);
							inventoryItem[i].getDayTime.RemoveAt(j+1);
							DiscardItem(inventoryItem[i].itemID,false);
							GetItem(263,false);
							foodRotted++;
						}
					}
				}
			}
		}

		itemList.SendMessage("RefreshItemMenu",SendMessageOptions.DontRequireReceiver);

		return foodRotted;
	}

	/// <summary>
	/// Counts units of one food that are at least 3 days old, one day before they can rot. Foods
	/// that do not rot and ids outside the food range return 0.
	/// </summary>
	public int GetFoodAlmostRotNum(int foodID){
		if(foodID>=200 && foodID<400){//tuna can
			if(!gameController.foodDate[foodID-200].unRotten){
				int almostRottenNum=0;
				for(int i=inventoryItem.Count-1;i>=0;i--){
					if(inventoryItem[i].itemID==foodID){
						for(int j=inventoryItem[i].getDayTime.Count-1;j>=0;j--){
							if(gameController.day-inventoryItem[i].getDayTime[j]>=3){
								almostRottenNum++;
							}
						}
					}
				}
				return almostRottenNum;
			}
		}
		return 0;
	}

}
