/*
 * Controls one roaming character. Awake rolls its stats, experience, talk lines and loot from
 * inspector ranges, scaled by the controller's world index, difficulty and covered distance. Start
 * wires the shared info-panel labels and settles the skeleton, skin, weapon and attack speed.
 * Update runs the state machine for idling, wandering around the spawn x, chasing the player and
 * dying, and fills the shared panel while this character is hovered or fought. TakeDamege only
 * lowers hp, so the next Update is what notices hp <= 0 and plays the death.
 */
using UnityEngine;
using Spine;
using PELTARO;

public class NPC : MonoBehaviour {
	public bool noItem;
	/// <summary>
	/// Distance in local x units from startPositionx. Past it, Update turns the skeleton back
	/// toward the spawn point, and the chase trigger reaches 100 units beyond it.
	/// </summary>
	public int moveRange = 500;
	public bool randomGender;
	public SkeletonAnimation maleSkeletonAnimation;
	public SkeletonAnimation femaleSkeletonAnimation;
	/// <summary>
	/// The skeleton that is actually animated. With randomGender, Start replaces it with one of the
	/// two gendered skeletons and destroys the other.
	/// </summary>
	public SkeletonAnimation skeletonAnimation;
	public AudioSource footstepAudioSource;
	string leftFootstepEventName = "Leftfootstep";
	string rightFootstepEventName = "Rightfootstep";
	public string NPCName;
	public bool isEnemy;
	public GameObject exclamIcon;
	public bool isFemale;
	public bool startDead;
	public bool noMove;
	public string keepAnimName;
	/// <summary>
	/// Only used when randomGender is off. Start then applies one of these skins at random.
	/// </summary>
	public string[] randomSkinName;
	public bool useDamageRange;
	public int attackAcc;
	public int str;
	public int agl;
	public int inte;
	public int con;
	public float maxHp;
	public float hp;
	public int money;
	/// <summary>
	/// A 180 degree Y turn faces the skeleton left. Update picks the walking direction by comparing
	/// localRotation with identity, so facing is kept to exactly these two rotations.
	/// </summary>
	Quaternion leftRotation = Quaternion.Euler(0,180,0);
	/// <summary>
	/// -1 means no weapon. The ID also indexes weaponDate and names the attachment in the "left
	/// hand item" slot.
	/// </summary>
	public int weaponEquipID = -1;
	public int headEquipID = -1;
	public int bodyEquipID = -1;
	public int sideEquipID = -1;
	public int[] inventoryItemID;
	public GameObject NPCUI;
	UILabel hpPer;
	UILabel enemyInfo;
	UILabel enemyDetail;
	UILabel npcNameUI;
	UILabel dangerText;
	public AudioClip[] NPCMeet;
	public AudioClip[] NPCAttack;
	public AudioClip[] NPCAttackFire;
	public AudioClip[] NPCCritAttack;
	public AudioClip[] NPCHurt;
	public AudioClip[] NPCDie;

	/// <summary>
	/// -2 is terminal: Update never leaves it, and OnHover will not open the panel for it. -1 keeps
	/// Idle but skips the random re-rolls and self-speech.
	/// </summary>
	public int state;// 0idle 1walk -1totalidle -2die
	public string attackEventName = "Attack";
	public float NPCSpeed = 50;

	/// <summary>
	/// Seconds until the next random state and facing roll. It starts at 0, so the first Update
	/// rolls at once.
	/// </summary>
	float lastChangeState;

	public GameObject NPCTalkUI;
	public bool speTalk;
	public bool verySpeTalk;
	public bool cantGoAfterSpeTalk;
	/// <summary>
	/// If positive, Awake replaces NPCTalkText with this many lines drawn with replacement from it,
	/// so repeats are possible.
	/// </summary>
	public int NPCTalkTextRandomNum;
	public string[] NPCTalkText;
	public System.Collections.Generic.List<SpeTalkData> NPCSpeTalks;
	public string NPCWinTalk;
	public string NPCLoseTalk;
	public string[] NPCSelfSpeak;
	public float NPCSelfSpeakTime;
	/// <summary>
	/// Starts at 0 and goes negative on the first frame, so the first self-spoken line comes right
	/// away and later ones every NPCSelfSpeakTime seconds.
	/// </summary>
	private float NPCSelfSpeakLeftTime;
	/// <summary>
	/// Spawn local x, captured in Start. Both the wander bounds and the chase range are measured
	/// from it.
	/// </summary>
	float startPositionx;
	bool isOnHover;

	GameObject gameController;
	GameObject player;
	int gameDifficulty;
	/// <summary>
	/// Each pair is [min, max]. Awake adds world and distance bonuses before rolling. inteRange
	/// also stands in for con when conRange[0] is 0.
	/// </summary>
	public int[] strRange = new int[2];
	public int[] aglRange = new int[2];
	public int[] inteRange = new int[2];
	public int[] conRange = new int[2];
	public int[] maxHpRange = new int[2];
	public int[] damageRange = new int[2];
	/// <summary>
	/// If non-empty, Start rolls the weapon ID from [0] inclusive to [1] exclusive, ahead of any
	/// preset ID or useDamageRange.
	/// </summary>
	public int[] weaponIdRandomRange;
	public float attackSpeed = 1;
	public int NPCExp = 0;
	public bool dieChangeBigevent;
	public bool dieChangeWorld;

	void Awake ()
	{
		// When the CheckVersion pref is 1, any event choice whose text matches that one fixed
		// label is hidden before play starts.
		if (PlayerPrefs.GetInt("CheckVersion") == 1)
		{
			if (GetComponent<EventPointData>() != null)
			{
				for (int i = 0; i < GetComponent<EventPointData>().eventChoices.Length; i ++)
				{
					if (GetComponent<EventPointData>().eventChoices[i].choiceText == "抢劫")
					{
						GetComponent<EventPointData>().eventChoices[i].hide = true;
					}
				}
			}
		}
		// Both tagged objects must exist. Every later GetComponent call on them throws otherwise.
		gameController = GameObject.FindGameObjectWithTag("GameController");
		player = GameObject.FindGameObjectWithTag ("Player");
		gameDifficulty = gameController.GetComponent<GameController> ().gameDifficulty;
		// Lower bound is min + nowWorld + bonus; the exclusive upper bound is max + 1 + 2*nowWorld
		// + bonus, where bonus = (int)((1 + 0.15*difficulty) * distance/180). Example: strRange
		// {3,6}, world 1, difficulty 2, distance 360 gives bonus 2, so the roll is over [6,11) and
		// str lands on 6 to 10.
		str = Random.Range (strRange [0] + gameController.GetComponent<GameController> ().nowWorld + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)), strRange [1] + 1+ gameController.GetComponent<GameController> ().nowWorld * 2 + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)));
		agl = Random.Range (aglRange [0] + gameController.GetComponent<GameController> ().nowWorld + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)), aglRange [1] + 1+ gameController.GetComponent<GameController> ().nowWorld * 2 + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)));
		inte = Random.Range (inteRange [0] + gameController.GetComponent<GameController> ().nowWorld + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)), inteRange [1] + 1+ gameController.GetComponent<GameController> ().nowWorld * 2 + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)));
		// A conRange minimum of 0 counts as unset, and con is rolled with the inteRange formula
		// instead.
		if(conRange[0] == 0){
			con = Random.Range (inteRange [0] + gameController.GetComponent<GameController> ().nowWorld + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)), inteRange [1] + 1+ gameController.GetComponent<GameController> ().nowWorld * 2 + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)));
		}else{
			con = Random.Range (conRange[0] + gameController.GetComponent<GameController> ().nowWorld + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)), conRange[1] + 1+ gameController.GetComponent<GameController> ().nowWorld * 2 + (int)((1f + 0.15f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 180f)));
		}
		// Integer roll with an exclusive top, -10 on both ends, and a bonus of (1 +
		// 0.3*difficulty) * distance/26. Example: maxHpRange {20,40}, world 0, difficulty 0,
		// distance 260 gives bonus 10, so maxHp falls in 20 to 39.
		maxHp = Random.Range (maxHpRange [0] + gameController.GetComponent<GameController> ().nowWorld * 5 + (-10) + (int)((1f + 0.3f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 26f)), maxHpRange[1] + gameController.GetComponent<GameController> ().nowWorld * 10 + (-10) + (int)((1f + 0.3f * gameDifficulty) * (gameController.GetComponent<GameController> ().coveredDistance / 26f)));
		// One extra experience point per 300 units of covered distance, added to the inspector
		// value.
		NPCExp += (int)(gameController.GetComponent<GameController>().coveredDistance / 300f);
		// A nonzero hp set in the inspector is kept. A startDead character keeps hp 0, which sends
		// it straight to the death state on the first Update.
		if (hp == 0) {
			if (!startDead) {
				hp = maxHp;
			}
			else
			{
				hp = 0;
			}
		}

		if (NPCTalkTextRandomNum > 0)
		{
			string[] pickedTalkText = new string[NPCTalkTextRandomNum];
			for (int i = 0; i < NPCTalkTextRandomNum; i ++)
			{
				pickedTalkText[i] = NPCTalkText[Random.Range(0, NPCTalkText.Length)];
			}
			NPCTalkText = pickedTalkText;
		}

		// With an empty preset inventory, 95% of characters get 1 or 2 items and the rest get 3.
		// Items are drawn between distance/200 and 20 + distance/75; distance 1500 gives bounds 7
		// and 40.
		if (!noItem) {
			if (inventoryItemID.Length == 0) {
				if (Random.Range (0, 100) < 95) {
					inventoryItemID = new int[Random.Range (1, 3)];
				} else {
					inventoryItemID = new int[3];
				}
				for (int i = 0; i < inventoryItemID.Length; i++) {
					inventoryItemID [i] = gameController.GetComponent<GameController> ().GetRandomItemID (TypeLimit.weaponType | TypeLimit.foodType | TypeLimit.partType, (int)(gameController.GetComponent<GameController> ().coveredDistance / 200f), 20 + (int)(gameController.GetComponent<GameController> ().coveredDistance / 75f));
				}
			}
		}

	}
	void Start () {
		// Must be read before any movement so that the wander bounds centre on the spawn point.
		startPositionx = transform.localPosition.x;
		// Overwrites the inspector value with the controller's shared panel object. Each label
		// below is found by child name, and a missing child throws.
		NPCUI = gameController.GetComponent<GameController> ().NPCUI.transform.FindChild ("NPCUIObject").gameObject;
		hpPer = NPCUI.transform.FindChild ("hpPer").GetComponent<UILabel> ();
		enemyInfo = NPCUI.transform.FindChild ("enemyInfo").GetComponent<UILabel> ();
		enemyDetail = NPCUI.transform.FindChild ("enemyDetail").GetComponent<UILabel> ();
		npcNameUI = NPCUI.transform.FindChild ("NPCname").GetComponent<UILabel> ();
		dangerText = NPCUI.transform.FindChild ("DangerText").GetComponent<UILabel> ();
		// A 50/50 pick. The unused skeleton's object is destroyed, and randomSkinName is ignored
		// on this path.
		if (randomGender) {
			if (Random.Range (0, 2) == 0) {
				isFemale = false;
				skeletonAnimation = maleSkeletonAnimation;
				Destroy (femaleSkeletonAnimation.gameObject);
			}
			else
			{
				isFemale = true;
				skeletonAnimation = femaleSkeletonAnimation;
				Destroy (maleSkeletonAnimation.gameObject);
			}
		}
		else if (randomSkinName != null && randomSkinName.Length > 0)
		{
			skeletonAnimation.skeleton.SetSkin (randomSkinName[Random.Range(0, randomSkinName.Length)]);
		}
		// Subscribes only after skeletonAnimation is final, so footstep and attack events come
		// from the skeleton that stays.
		skeletonAnimation.state.Event += HandleEvent;
		// Weapon setup runs only for skeletons that have this slot, so characters without it keep
		// their inspector weaponEquipID and attackSpeed.
		if (skeletonAnimation.skeleton.FindSlot ("left hand item") != null) {
			if (weaponIdRandomRange.Length > 0)
			{
				weaponEquipID = Random.Range(weaponIdRandomRange[0], weaponIdRandomRange[1]);
			}
			else if (weaponEquipID == -1 && !useDamageRange) {
				// Example: distance 400 gives bounds 40 and 130. Once the maximum passes 520
				// (distance above 2350), it jumps to 1500.
				int minValue = (int)(gameController.GetComponent<GameController> ().coveredDistance / 10f);
				int maxValue = 50 + (int)(gameController.GetComponent<GameController> ().coveredDistance / 5f);
				if (maxValue > 520)
				{
					maxValue = 1500;
				}

				weaponEquipID = gameController.GetComponent<GameController> ().GetRandomItemID (TypeLimit.weaponType, minValue, maxValue);
				// Re-rolls until the weaponDate entry's equipType is 0.
				while (gameController.GetComponent<GameController> ().weaponDate [weaponEquipID].equipType != 0) {
					weaponEquipID = gameController.GetComponent<GameController> ().GetRandomItemID (TypeLimit.weaponType, minValue, maxValue);
				}
			}
			// The slot shows an attachment only if one exists for the ID, otherwise it is cleared.
			// IDs 9 and 26 are swapped, so weapon 9 displays attachment "26" and the reverse.
			if (weaponEquipID > -1 && skeletonAnimation.skeleton.GetAttachment ("left hand item", weaponEquipID.ToString ()) != null) {
				if(weaponEquipID != 9 && weaponEquipID != 26){
					skeletonAnimation.skeleton.SetAttachment ("left hand item", weaponEquipID.ToString ());
				}else{
					if(weaponEquipID == 9){
						skeletonAnimation.skeleton.SetAttachment ("left hand item", "26");
					}else{
						skeletonAnimation.skeleton.SetAttachment ("left hand item", "9");
					}
				}
			} else {
				skeletonAnimation.skeleton.SetAttachment ("left hand item", null);
			}
			// The weapon's speed wins. With no weapon, the inspector value stays unless it is
			// non-positive, in which case it becomes 1.
			if (weaponEquipID > -1) {
				attackSpeed = gameController.GetComponent<GameController> ().weaponDate [weaponEquipID].weaponSpeed;
			}
			else if (attackSpeed <= 0)
			{
				attackSpeed = 1f;
			}
		}
		// A pinned looping animation. Update skips all movement and state rolls while keepAnimName
		// is non-empty.
		if (keepAnimName != string.Empty) {
			skeletonAnimation.AnimationName = keepAnimName;
			skeletonAnimation.loop = true;
		}
		// Makes sure a UISprite with depth 999 exists, adding one if needed.
		if (GetComponent<UISprite> () != null) {
			GetComponent<UISprite> ().depth = 999;
		} else {
			gameObject.AddComponent<UISprite>();
			GetComponent<UISprite> ().depth = 999;
		}
	}

	/// <summary>
	/// Footsteps go to PrintFootstep with true for the right foot. Attack and Miss events reach the
	/// controller only when this character is its current enemy, so bystanders' swings have no
	/// combat effect.
	/// </summary>
	void HandleEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.Data.Name == leftFootstepEventName) {
			SendMessage("PrintFootstep", false);
		} else if (e.Data.Name == rightFootstepEventName) {
			SendMessage("PrintFootstep", true);
		} else if (gameController.GetComponent<GameController> ().enemy == gameObject) {
			if (e.Data.Name == attackEventName) {
				gameController.SendMessage ("NPCAttack");
			} else if (e.Data.Name == "Miss") {
				gameController.SendMessage ("NPCMiss");
			}
		}
	}

	void Update () {
		if (state != -2) {
			// Entered once, since state -2 blocks re-entry. Both tracks get Die because track 1
			// also carries Hit.
			if (startDead || hp <= 0) {
				state = -2;
				skeletonAnimation.state.SetAnimation (1, "Die", false);
				skeletonAnimation.state.SetAnimation (0, "Die", false);
				// Characters placed dead keep their collider and icon, and make no sound.
				if (!startDead && gameObject.GetComponent<Collider>() != null)
				{
					gameObject.GetComponent<Collider>().enabled = false;
				}
				if (!startDead)
				{
					if (GetComponent<EventPointData>() != null && GetComponent<EventPointData>().eventIcon != null) {
						GetComponent<EventPointData>().eventIcon.SetActive(false);
					}
					// The character's own die clips are preferred. Otherwise a random default clip
					// for its gender is played.
					if(NPCDie.Length > 0)
					{
						AudioSource.PlayClipAtPoint(NPCDie[Random.Range(0, NPCDie.Length)], transform.position);
					}
					else if (isFemale)
					{
						AudioSource.PlayClipAtPoint(gameController.GetComponent<GameController>().defaultFemaleDieSound[Random.Range(0, gameController.GetComponent<GameController>().defaultFemaleDieSound.Length)], transform.position);
					}
					else
					{
						AudioSource.PlayClipAtPoint(gameController.GetComponent<GameController>().defaultMaleDieSound[Random.Range(0, gameController.GetComponent<GameController>().defaultMaleDieSound.Length)], transform.position);
					}
				}
			}
		}
		// && binds tighter than ||, so the panel shows either when hovered, alive, not tagged
		// Decoration and no fight is running, or whenever this is the current enemy in a fight,
		// even if dead or not hovered.
		if (!tag.Equals ("Decoration") && isOnHover && state != -2 && !gameController.GetComponent<GameController> ().fighting || (gameController.GetComponent<GameController> ().fighting && gameController.GetComponent<GameController> ().enemy == gameObject)) {
			NPCUI.SetActive (true);
			// Exact HP and all four stats are shown only for one particular starting job.
			if (gameController.GetComponent<GameController> ().startJob == "科学家") {
				hpPer.gameObject.SetActive (true);
				enemyDetail.gameObject.SetActive (true);
				hpPer.text = ((int)hp).ToString () + "/" + maxHp.ToString ();
				enemyDetail.text = LTLocalization.GetText("力量")+":" + str + "|" + LTLocalization.GetText("敏捷")+":" + agl + "|" + LTLocalization.GetText("智力")+":" + inte + "|" + LTLocalization.GetText("体质")+":" + con;
			} else {
				hpPer.gameObject.SetActive (false);
				enemyDetail.gameObject.SetActive (false);
			}
			// Names the dominant stat. A str/agl tie favours strength, while inte and con must
			// strictly exceed the running max. Example: str 5, agl 7, inte 7, con 6 shows agility.
			if (str == agl && str == inte && str == con) {
				enemyInfo.text = LTLocalization.GetText("均衡");
				enemyInfo.color = Color.white;
			} else {
				int maxAttri = Mathf.Max (str, agl);
				enemyInfo.text = LTLocalization.GetText(str >= agl ? "力量" : "敏捷");
				enemyInfo.color = str >= agl ? gameController.GetComponent<GameController> ().attriBaseColor [0] : gameController.GetComponent<GameController> ().attriBaseColor [1];
				if (inte > maxAttri) {
					enemyInfo.text = LTLocalization.GetText("智力");
					enemyInfo.color = gameController.GetComponent<GameController> ().attriBaseColor [2];
					maxAttri = inte;
				}
				if (con > maxAttri) {
					enemyInfo.text = LTLocalization.GetText("体质");
					enemyInfo.color = gameController.GetComponent<GameController> ().attriBaseColor [3];
				}
			}
			npcNameUI.text = LTLocalization.GetText(NPCName);
			// The character's str+agl over the player's, with the divisor at least 1. Example:
			// 12/10 = 1.2 is not below 1.2, so it reads as the strongest tier.
			float dangerRatio = (float)(str + agl) / Mathf.Max (1, (float)(player.GetComponent<Player> ().str + player.GetComponent<Player> ().agl));
			if (dangerRatio < 0.8f) {
				dangerText.text = LTLocalization.GetText("弱小");
				dangerText.color = Color.white;
			}else if (dangerRatio < 1.2f) {
				dangerText.text = LTLocalization.GetText("普通");
				dangerText.color = Color.yellow;
			}else {
				dangerText.text = LTLocalization.GetText("强大");
				dangerText.color = Color.red;
			}
			// NPCInfoUI clears showTarget after each frame, so it has to be set again every frame
			// the panel is shown.
			NPCUI.GetComponent<NPCInfoUI> ().showTarget = this;
		}
		if (state != -2) {
			if (keepAnimName == string.Empty) {
				lastChangeState -= Time.deltaTime;

				// Every 0.5 to 7 seconds, picks idle or walk (the int range excludes 2) and a
				// random facing. noMove forces idle.
				if (lastChangeState <= 0 && state != -1) {
					lastChangeState = Random.Range (0.5f, 7);
					if (!noMove) {
						state = Random.Range (0, 2);
						if (Random.Range (0, 2) == 0) {
							skeletonAnimation.transform.localRotation = Quaternion.identity;
						}else{
							skeletonAnimation.transform.localRotation = leftRotation;
						}
					} else {
						state = 0;
					}
				}

				bool chasingPlayer = false;
				if (isEnemy && !noMove) {
					if (GetComponent<BoxCollider> () != null && GetComponent<BoxCollider> ().enabled) {
						// Chasing needs an enabled box collider, the character at most 1.1 units
						// right of the player, no current event object and no running stuff timer.
						if (transform.position.x <= player.transform.position.x + 1.1f && gameController.GetComponent<GameController> ().nowEventObject == null && gameController.GetComponent<GameController> ().stuffUI.GetComponent<DoingStuff> ().totalTime == 0) {
							// Converts a point 100 units past the far side of the wander zone,
							// measured in this object's local space, to world x. The player must
							// be to its right.
							if (transform.TransformPoint (startPositionx - moveRange - transform.localPosition.x - 100, 0, 0).x < player.transform.position.x) {
								state = 1;
								skeletonAnimation.transform.localRotation = leftRotation;
								if (exclamIcon == null) {
									exclamIcon = NGUITools.AddChild (gameObject, Resources.Load ("EnemyExclam") as GameObject);
									exclamIcon.transform.localPosition = transform.FindChild ("EventIconPos").localPosition;
								}
								chasingPlayer = true;
							}
						}
					}
				}
				// The exclamation icon is removed on any frame the chase conditions fail.
				if (!chasingPlayer && exclamIcon != null) {
					Destroy (exclamIcon);
				}
				// Past the zone on the left, it faces identity, which moves +x below. Past it on
				// the right, it faces left, which moves -x.
				if (transform.localPosition.x - startPositionx < -moveRange) {
					skeletonAnimation.transform.localRotation = Quaternion.identity;
				} else if (transform.localPosition.x - startPositionx > moveRange) {
					skeletonAnimation.transform.localRotation = leftRotation;
				}

				if (state == 0 || state == -1) {
					// Idle never overrides a running Attack or Hit.
					if (skeletonAnimation.AnimationName != "Attack" && skeletonAnimation.AnimationName != "Hit") {
						skeletonAnimation.AnimationName = "Idle";
					}
				} else if (state == 1) {
					skeletonAnimation.AnimationName = "Walk";
					if (skeletonAnimation.transform.localRotation == Quaternion.identity) {
						transform.localPosition -= Vector3.left * Time.deltaTime * NPCSpeed;
					} else {
						transform.localPosition += Vector3.left * Time.deltaTime * NPCSpeed;
					}
					if (GetComponent<BoxCollider> () != null && GetComponent<BoxCollider> ().enabled) {
						// Within 0.5 units of the player while an event or stuff timer is active,
						// the walker turns to identity and heads +x.
						if (transform.position.x <= player.transform.position.x + 0.5f) {
							if (gameController.GetComponent<GameController> ().nowEventObject != null || gameController.GetComponent<GameController> ().stuffUI.GetComponent<DoingStuff> ().totalTime != 0) {
								skeletonAnimation.transform.localRotation = Quaternion.identity;
							}
						}
					}
				}
				// While this character is the active event or enemy, it is held facing left and
				// its event icon is removed every frame.
				if (gameController.GetComponent<GameController> ().nowEventObject == gameObject || gameController.GetComponent<GameController> ().enemy == gameObject) {
					skeletonAnimation.transform.localRotation = leftRotation;
					Destroy (GetComponent<EventPointData> ().eventIcon);
				}
			}

			// Self-speech runs even for noMove or pinned-animation characters, and stops only at
			// states -1 and -2.
			if (state != -1) {
				if (NPCSelfSpeak.Length > 0) {
					NPCSelfSpeakLeftTime -= Time.deltaTime;
					if (NPCSelfSpeakLeftTime < 0) {
						gameController.GetComponent<GameController> ().NPCSpeak (NPCSelfSpeak [Random.Range (0, NPCSelfSpeak.Length)], gameObject);
						NPCSelfSpeakLeftTime = NPCSelfSpeakTime;
					}
				}
			}
		} else {
			skeletonAnimation.loop = false;
			// When the CheckVersion pref is 1, the corpse fades out at one alpha unit per
			// real-time second, so a full fade takes about one second.
			if (PlayerPrefs.GetInt("CheckVersion") == 1 && !startDead) {
				if (skeletonAnimation.skeleton.a > 0) {
					skeletonAnimation.skeleton.a = Mathf.Max (0, skeletonAnimation.skeleton.a - RealTime.deltaTime);
				}
				else
				{
					skeletonAnimation.skeleton.a = 0;
				}
			}
		}
	}

	/// <summary>
	/// hp is not clamped, and the death itself happens in the next Update. Hit plays on track 1
	/// over the base track. The int is printed with "f1", so 12 shows as "-12.0" with a small
	/// random x jitter.
	/// </summary>
	public void TakeDamege (int damage) {
		GameController controller = gameController.GetComponent<GameController> ();
		hp -= damage;
		controller.CreateBlood (3, gameObject, skeletonAnimation.GetComponent<SkeletonUtility> ().boneRoot);

		skeletonAnimation.state.SetAnimation (1, "Hit", false);
		gameController.GetComponent<GameController> ().npcStartedAtk = false;

		GameObject dmgText = NGUITools.AddChild(controller.forGroundPanel, controller.damageTextPrefab);
		dmgText.transform.position = transform.position + new Vector3(Random.Range(-0.02f, 0.02f), controller.damageUIOffset, 0);
		dmgText.GetComponent<UILabel>().color = Color.red;
		dmgText.GetComponent<UILabel>().text = "-" + damage.ToString("f1");
		
		if(NPCHurt.Length > 0)
		{
			AudioSource.PlayClipAtPoint(NPCHurt[Random.Range(0, NPCHurt.Length)], transform.position);
		}
		else if (isFemale)
		{
			AudioSource.PlayClipAtPoint(gameController.GetComponent<GameController>().defaultFemaleHitSound[Random.Range(0, gameController.GetComponent<GameController>().defaultFemaleHitSound.Length)], transform.position);
		}
		else
		{
			AudioSource.PlayClipAtPoint(gameController.GetComponent<GameController>().defaultMaleHitSound[Random.Range(0, gameController.GetComponent<GameController>().defaultMaleHitSound.Length)], transform.position);
		}
	}

	void OnHover(bool isOver)
	{
		// A dead character always closes the panel, even when hovered.
		if (isOver && state != -2) {
			NPCUI.SetActive (true);
			isOnHover = true;
		} else {
			NPCUI.SetActive (false);
			isOnHover = false;
		}
	}

	void OnDisable()
	{
		// Closes the shared panel so it does not stay up for a disabled character.
		NPCUI.SetActive (false);
		isOnHover = false;
	}
}
