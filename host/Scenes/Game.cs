// The "Game" scene: the objects tagged GameDataManager, Player and GameController with their scripts, the road's
// three background layers twice, the HUD, menus and panels the scripts reach, and the prefabs the road places.
// Art is blank; the scripts wake in the order the objects are made (GameDataManager, Player, GameController).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		/// <summary>
		/// The name this scene is known by.
		/// </summary>
		internal const string Game = "Game";

		/// <summary>
		/// References are wired only to objects made earlier, the UI is built once the controllers
		/// exist, and BlankArt runs last so it sees every script.
		/// </summary>
		static void BuildGame()
		{
			// Every UI object, the camera included, hangs under this UIRoot.
			GameObject root = Obj("UI Root");
			root.AddComponent<UIRoot>();
			GameObject camera = Obj("Camera", root);
			// Orthographic size 1, with NoiseEffect on the same camera that GameController and
			// ShakeCam are given below.
			camera.AddComponent<Camera>().orthographicSize = 1f;
			camera.AddComponent<NoiseEffect>();

			GameDataManager data = Obj<GameDataManager>("GameDataManager", null, true, "GameDataManager");
			data.saveTime = 60f;
			data.saveIcon = Sprite("SaveIcon", root, "Save", false).gameObject;
			foreach (Type tween in new[] { typeof(TweenScale), typeof(TweenAlpha), typeof(TweenRotation) })
				data.saveIcon.AddComponent(tween);
			data.saveFinishedUI = Label("SaveFinished", root, "已保存", false).gameObject;

			// The road: sky, background layers (near, middle, far) twice, pick-ups and the decoration in front.
			GameObject world = Obj("GameWorld", root);
			// A 2000 by 1000 sky sprite. The sun, the first cloud and the sunrise and sunset
			// points hang under it, with the points 800 to either side of its centre.
			GameObject sky = Sprite("Sky", world, "Sky", true, 2000, 1000).gameObject;
			SkyController skyController = Obj<SkyController>("SkyController", world);
			skyController.sun = Sprite("Sun", sky, "Sun").gameObject;
			skyController.sunRise = Obj("SunRise", sky).transform;
			skyController.sunRise.localPosition = new Vector3(-800f, 0f, 0f);
			skyController.sunSet = Obj("SunSet", sky).transform;
			skyController.sunSet.localPosition = new Vector3(800f, 0f, 0f);
			// The cloud arrays are index-aligned: cloud 0 goes to the right at speed 5.
			skyController.cloudPrefab = new[] { Prefab(() => Sprite("Cloud", null, "Cloud").gameObject) };
			skyController.cloud = new[] { Sprite("Cloud", sky, "Cloud").gameObject };
			skyController.cloudToRight = new[] { true };
			skyController.cloudSpeed = new[] { 5f };

			string[] layers = { "BackGroundNear", "BackGroundMiddle", "BackGroundFar" };
			GameObject[] now = new GameObject[3], next = new GameObject[3];
			// The loop runs from far to near, so the hierarchy holds the far, middle and then near
			// pairs. Index 0 of now and next is still the near layer, matching the layers array.
			// The second copy sits at x 1996, 4 short of the 2000 width, so each pair overlaps
			// slightly.
			for (int i = 2; i >= 0; i--)
			{
				now[i] = Layer(layers[i] + "0", world, layers[i], 0f);
				next[i] = Layer(layers[i] + "1", world, layers[i], 1996f);
			}
			GameObject pickUps = Obj("PickUps", world);
			GameObject mostNear = Obj("MostNearDecoration", world);

			// The player: Spine hero on a cart, its footsteps and the trigger that meets the road.
			Player player = Obj<Player>("Player", world, true, "Player");
			// The hero starts at x -600, which is 300 left of PlayerPoint and 1500 short of the
			// first skull at 900 on the near layer.
			player.transform.localPosition = new Vector3(-600f, -150f, 0f);
			GameObject playerObject = player.gameObject;
			// FootStepPrinter is added once and then fetched back to fill its two foot points,
			// each a child of the player.
			player.gameObject.AddComponent<FootStepPrinter>().footstepPrefab = Prefab(() => Sprite("Footstep", null, "Footstep").gameObject);
			player.GetComponent<FootStepPrinter>().rightFootstepPoint = new[] { Obj("RightFoot", playerObject) };
			player.GetComponent<FootStepPrinter>().leftFootstepPoint = new[] { Obj("LeftFoot", playerObject) };
			player.skeletonAnimation = HeroSkeleton(playerObject);
			// The cart skeleton has only Moving and Stop, loops, and has its own AudioSource apart
			// from the footstep source on the player.
			player.bancheSkeletonAnimation = Obj<SkeletonAnimation>("Banche", playerObject);
			player.bancheSkeletonAnimation.AddAnimation("Moving", 1f);
			player.bancheSkeletonAnimation.AddAnimation("Stop", 1f);
			player.bancheSkeletonAnimation.loop = true;
			player.bancheSkeletonAnimation.gameObject.AddComponent<AudioSource>();
			player.footstepAudioSource = playerObject.AddComponent<AudioSource>();
			GameObject trigger = Obj("PlayerCollider", playerObject);
			// A trigger box 20 wide and 200 tall. PlayerCollider points back at the player, and
			// the player at the trigger's object.
			BoxCollider box = trigger.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(20f, 200f, 1f);
			trigger.AddComponent<PlayerCollider>().player = player;
			player.playerCollider = trigger;
			player.torchFire = Sprite("TorchFire", playerObject, "Fire", false).gameObject;
			player.weaponTrail = Sprite("WeaponTrail", playerObject, "Trail", false).gameObject;
			player.playerName = "我";
			player.level = 1;
			player.maxExp = 100f;
			// Chained assignment gives all four attributes 3; mood, food and water get 80 the same
			// way.
			player.str = player.agl = player.inte = player.con = 3;
			player.speed = 1f;
			player.hp = 100f;
			player.mood = player.food = player.water = 80f;
			player.weaponEquipID = player.headEquipID = player.bodyEquipID = player.sideEquipID = -1;
			player.inventoryItem = new List<InventoryItem>();
			// Fixed sizes of 21 skills and 9 postcards; the item and buff lists start empty.
			player.skills = new bool[21];
			player.postCard = new bool[9];
			player.playerBuffs = new List<Buff>();
			player.buffInfos = BuffInfos();
			player.attackSpeed = 1f;
			player.minAttack = 3f;
			player.maxAttack = 6f;
			player.baseAcc = 80f;

			GameController gc = Obj<GameController>("GameController", null, true, "GameController");
			GameObject control = gc.gameObject;
			// The controller and player refer to each other, so this link is set only once both
			// exist.
			player.gameController = gc;
			gc.player = playerObject;
			gc.gameDataManager = data;
			gc.gameCamera = camera;
			gc.sky = sky;
			gc.skyNameList = new[] { "Sky0", "Sky1", "Sky2", "Sky3" };
			gc.backGroundNow = now;
			gc.backGroundNext = next;
			gc.backGroundNearRandomNameList = new[] { "Near0", "Near1", "Near2", "Near3" };
			gc.backGroundMiddleRandomNameList = new[] { "Middle0", "Middle1", "Middle2", "Middle3" };
			gc.backGroundFarRandomNameList = new[] { "Far0", "Far1", "Far2", "Far3" };
			gc.pickUps = pickUps;
			gc.mostNearDecoration = mostNear;
			gc.rootObject = world;
			gc.worldInfo = Worlds();
			gc.weaponDate = Weapons();
			gc.foodDate = Foods();
			gc.partDate = Parts();
			gc.canSave = true;
			// A new run clears it until the first green land; a run loaded from its save has passed it.
			gc.firstGreenLandFinished = true;
			gc.timeScale = 1;
			gc.scrollSpeed = 100f;
			gc.speedPerMin = 1f;
			gc.totalDistance = 3000f;
			gc.enemyStartChaseDay = 2;
			gc.dayColor = Color.white;
			gc.nightColor = new Color(0.3f, 0.3f, 0.5f);
			gc.dawnColor = new Color(0.9f, 0.7f, 0.6f);
			gc.attriBaseColor = new[] { Color.white, Color.red, Color.green, Color.yellow };
			gc.simpleColor = Color.white;
			gc.strColor = Color.red;
			gc.aglColor = Color.green;
			gc.inteColor = Color.yellow;
			gc.conColor = Color.gray;
			// Two mist sprites are made in the world now, and mistPrefab builds further ones from
			// the same sprite.
			gc.mistObj = new[] { Sprite("Mist0", world, "Mist").gameObject, Sprite("Mist1", world, "Mist").gameObject };
			gc.mistPrefab = Prefab(() => Sprite("Mist", null, "Mist").gameObject);
			gc.mistSelfSpeed = 1f;
			gc.mistFullAlpha = 0.5f;
			gc.damageUIOffset = 1f;
			gc.bloodOffset = 1f;
			gc.adData = new ADData();
			gc.leftRightSettings = new List<LeftRightSetting>();
			gc.fightDisableUI = new List<GameObject>();
			gc.waveWeaponNPCSpeak = new[] { "别冲动！" };
			gc.critHittenSpeak = new[] { "好痛！" };
			gc.hpLowSpeak = new[] { "我快不行了" };
			gc.playerSelfText = SelfText();
			gc.randomPaperText = new List<string> { "这是我在路上捡到的第一张纸条" };
			gc.enemyFlagRate = new[] { 0f, 0f, 0f, 0f };
			gc.tombPrefab = Prefab(() => Sprite("Tomb", null, "Tomb").gameObject);
			gc.bloodMistPrefab = new[] { Prefab(() => Sprite("BloodMist", null, "Blood").gameObject) };
			gc.smokePrefab = Prefab(() => Sprite("Smoke", null, "Smoke").gameObject);
			gc.flagPrefab = Prefab(() => Sprite("Flag", null, "Flag").gameObject);
			gc.rebelTrapPrefab = RebelTrap();
			// The same four DecorationData objects back all four decoration layers, so editing one
			// entry changes it for every layer. The second argument limits each entry to one
			// world, 0 to 3.
			DecorationData[] decorations = { Decoration("仙人掌", 0), Decoration("废墟", 1), Decoration("雪松", 2), Decoration("椰子树", 3) };
			gc.mostNearDecorationData = decorations;
			gc.nearDecorationData = decorations;
			gc.middleDecorationData = decorations;
			gc.farDecorationData = decorations;
			// RoadContent fills the event, NPC, enemy, story and pickup data on gc and registers
			// the road's resources.
			RoadContent(gc);

			// EventData and the scripts after it sit on the GameController object, so BlankArt's
			// pass over that object covers them.
			EventData eventData = control.AddComponent<EventData>();
			eventData.littleEventData = LittleEvents();
			// HouseEvents receives eventData after its little events are set.
			HouseEvents(gc, world, eventData);
			EnvironmentController environment = control.AddComponent<EnvironmentController>();
			environment.weathers = Weathers(world);
			// Weather 0 is the clear weather from Weathers, so a run starts without an effect.
			environment.nowWeather = environment.weathers[0];
			environment.weatherChangeTime = 120f;
			environment.environmentSPE = new GameObject[0];
			GameTutorial tutorial = control.AddComponent<GameTutorial>();
			gc.gameTutorial = tutorial;
			tutorial.gameController = gc;
			tutorial.tutorialStarted = -1;
			tutorial.nogoTime = 0.5f;
			control.AddComponent<ShakeCam>().cam = camera.GetComponent<Camera>();
			BGMController bgm = control.AddComponent<BGMController>();
			// The music source sits on gameBGM under Music; environment and insect sounds have
			// their own sources under the root.
			bgm.gameBGM = Obj("gameBGM", Obj("Music", root)).AddComponent<AudioSource>();
			bgm.environmentSound = Obj("EnvironmentSound", root).AddComponent<AudioSource>();
			bgm.insectSound = Obj("InsectSound", root).AddComponent<AudioSource>();
			bgm.baseBGM = Clips("Road0", "Road1");
			bgm.musicBGM = Clips("Theme0", "Theme1", "Start");
			bgm.fightBGM = Clips("Fight0");
			bgm.environmentClips = Clips("Desert", "War", "Snow", "Coast");
			bgm.endTheme = "End";
			RateManager rate = control.AddComponent<RateManager>();
			rate.callRateTime = 3f;
			GroundController ground = control.AddComponent<GroundController>();
			ground.player = player;
			// Two grounds with speedEff -0.1 and 0.1 and no mood effect. The run starts on the
			// first, and the indoor ground stays outside the list.
			ground.allGroundDatas = new[] { Ground("沙地", -0.1f, 0f), Ground("公路", 0.1f, 0f) };
			ground.nowGround = ground.allGroundDatas[0];
			ground.indoorGround = Ground("室内", 0f, 0f);
			ground.nextGroundDistance = 100f;
			GameStartController start = control.AddComponent<GameStartController>();
			start.player = player;
			start.playerPoint = Obj("PlayerPoint", world).transform;
			start.playerPoint.localPosition = new Vector3(-300f, -150f, 0f);
			start.startTimer = 15f;
			start.gameTitle = Label("GameTitle", root, "回家", false).gameObject;
			// The first skull and the end objects go on now[0], the first copy of the near layer.
			start.firstSkull = new[] { FirstSkull(now[0]) };
			start.gameEndObjects = GameEndObjects(now[0]);
			// All 20 start lines are the same text.
			start.playerStartTalk = new string[20];
			for (int i = 0; i < start.playerStartTalk.Length; i++)
				start.playerStartTalk[i] = "继续上路吧";
			// jobNames is copied into a new list, so changes to the start's list leave jobNames as
			// it is.
			start.jobNameList = new List<string>(jobNames);

			// The UI comes after the controllers because it is given them. BlankArt then covers
			// the UI root, the controller, the player and the data manager, including the UI just
			// built.
			BuildGameUI(root, gc, player, start, rate, ground, tutorial);
			BlankArt(root, control, playerObject, data.gameObject);
		}

		// A background layer: a sprite with its trigger collider, tagged by its layer.
		static GameObject Layer(string name, GameObject parent, string tag, float x)
		{
			// An empty sprite name on a 2000 by 600 sprite, with a box collider of the same size.
			// The tag is the layer's name, so BackGroundNear0 and BackGroundNear1 both carry
			// BackGroundNear.
			UISprite sprite = Sprite(name, parent, "", true, 2000, 600);
			sprite.gameObject.tag = tag;
			sprite.transform.localPosition = new Vector3(x, 0f, 0f);
			sprite.gameObject.AddComponent<BoxCollider>().size = new Vector3(2000f, 600f, 1f);
			return sprite.gameObject;
		}

		/// <summary>
		/// One AudioClipPrefab per name, at full volume, in the given order; the clip is held by
		/// its name.
		/// </summary>
		static List<AudioClipPrefab> Clips(params string[] names)
		{
			List<AudioClipPrefab> list = new List<AudioClipPrefab>();
			foreach (string name in names)
			{
				AudioClipPrefab clip = new AudioClipPrefab();
				clip.audioClip = name;
				clip.volume = 1f;
				list.Add(clip);
			}
			return list;
		}

		/// <summary>
		/// Every decoration has the same rate, name count and scale; only its name and world
		/// differ.
		/// </summary>
		static DecorationData Decoration(string name, int world)
		{
			DecorationData d = new DecorationData();
			d.decorationName = name;
			d.rateValue = 1;
			d.worldLimit = world;
			d.randomNameNum = 1;
			d.baseScale = 1f;
			return d;
		}

		// The hero's skeleton: the animations the scripts play, the events the fight reads, the bone and the weapon slot.
		static SkeletonAnimation HeroSkeleton(GameObject parent)
		{
			SkeletonAnimation hero = Obj<SkeletonAnimation>("Hero", parent);
			// Plain animations with 1 for moving and idling.
			foreach (string name in new[] { "Walk", "Run", "Idle", "Work", "Happy", "Stop" })
				hero.AddAnimation(name, 1f);
			// Attack1 to Attack4 are alike: 0.6 with an Attack event at 0.3. Crit and Miss follow
			// the same pattern, and each Defence carries a start and an end event.
			for (int i = 1; i <= 4; i++)
				hero.AddAnimation("Attack" + i, 0.6f, ("Attack", 0.3f));
			hero.AddAnimation("Crit", 0.8f, ("Attack", 0.4f));
			hero.AddAnimation("Miss", 0.6f, ("Miss", 0.3f));
			hero.AddAnimation("Hit", 0.4f);
			hero.AddAnimation("Defence1", 0.8f, ("Defencestat", 0.1f), ("Defenceend", 0.7f));
			hero.AddAnimation("Defence2", 0.8f, ("Defencestat", 0.1f), ("Defenceend", 0.7f));
			hero.AddAnimation("Die", 1.5f);
			hero.AddBone("bone15");
			BoneRoot(hero);
			hero.AddSlot("left hand item");
			// Attachments named 0 to 29 in the left-hand slot, one name per index.
			for (int i = 0; i < 30; i++)
				hero.AddAttachment("left hand item", i.ToString());
			hero.loop = true;
			hero.AnimationName = "Walk";
			return hero;
		}

		// Blank placeholders for every sound the scene's scripts hold in a field and still lack.
		static void BlankArt(params GameObject[] roots)
		{
			// Only public instance fields that are still null are filled, so clips set earlier
			// stay. An array field gets a one-clip array and a single field gets that clip, each
			// named after the field. GetComponentsInChildren(true) includes inactive objects. A
			// script reached from two roots is filled on the first pass only, since its field is
			// no longer null on the second.
			foreach (GameObject root in roots)
				foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
					foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					{
						if (f.FieldType == typeof(AudioClip[]) && f.GetValue(mb) == null)
							f.SetValue(mb, Sounds(f.Name));
						else if (f.FieldType == typeof(AudioClip) && f.GetValue(mb) == null)
							f.SetValue(mb, Sounds(f.Name)[0]);
					}
		}
	}
}
