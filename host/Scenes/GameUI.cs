// The "Game" scene's UI: the HUD and its buttons, the event menu, the timed-action panel, the map, settings,
// tutorials and the panels the scripts open. Objects are named after the fields that hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		static GameObject Panel(string name, GameObject parent, bool active = true)
		{
			return Sprite(name, parent, name, active).gameObject;
		}

		static UIButton GameButton(string name, GameObject parent, Action onClick, bool active = true)
		{
			UIButton button = Button(name, parent, active);
			if (onClick != null)
				button.onClick.Add(onClick);
			return button;
		}

		static void Tweens(GameObject go, params Type[] tweens)
		{
			foreach (Type t in tweens)
				go.AddComponent(t).GetComponent<UITweener>().enabled = false;
		}

		/// <summary>
		/// Builds the whole Game-scene UI under root and stores each piece in a field of gc,
		/// player, start, rate, ground or tutorial. Order matters: goButton, restButton,
		/// itemButton, hudButton, mapButton, settingButton, bars and distance must exist before the
		/// settings and tutorial sections, which read them.
		/// </summary>
		static void BuildGameUI(GameObject root, GameController gc, Player player, GameStartController start, RateManager rate, GroundController ground, GameTutorial tutorial)
		{
			GameObject gameUI = Obj("GameUI", root);
			gc.GameUI = gameUI;
			MiniGameUI(gameUI, gc);
			GameObject describe = Obj("DescribePanel", gameUI);
			Label("Name", Obj("SimpleDescribe", describe));
			// The chained assignment gives start and gc the same ForGroundPanel object, not two
			// copies.
			start.forGroundPanel = gc.forGroundPanel = Obj("ForGroundPanel", gameUI);

			// The HUD: stats, the go, run, rest, bag, status, map and setting buttons.
			GameObject hud = Obj("HUD", gameUI);
			gc.hud = hud;
			// HudUI writes into the label and bar fields filled just below, so these assignments
			// must stay in place.
			HudUI hudUI = hud.AddComponent<HudUI>();
			hudUI.player = player;
			// The stat bars, the part of the HUD that the stat tutorials lift.
			GameObject bars = Obj("Bars", hud);
			hudUI.hpText = Label("HpText", bars);
			hudUI.moodText = Label("MoodText", bars);
			hudUI.foodText = Label("FoodText", bars);
			hudUI.waterText = Label("WaterText", bars);
			hudUI.moodSprite = Sprite("MoodSprite", bars, "Mood");
			hudUI.hpBar = Sprite("HpBar", bars, "Bar", true, 200, 20);
			hudUI.hpDownBar = Sprite("HpDownBar", bars, "Bar", true, 200, 20);
			hudUI.moodBar = Sprite("MoodBar", bars, "Bar", true, 100, 20);
			hudUI.foodBar = Sprite("FoodBar", bars, "Bar", true, 100, 20);
			hudUI.waterBar = Sprite("WaterBar", bars, "Bar", true, 100, 20);
			hudUI.upgradeArrow = Sprite("UpgradeArrow", hud, "Arrow", false).gameObject;
			// The player gets only the bars object, not the whole HUD. The stat tutorials below
			// highlight the same object.
			player.hudUI = bars;
			// Each icon uses its own object name as its sprite name.
			foreach (string icon in new[] { "head", "MoodIcon", "FoodIcon", "WaterIcon" })
				Sprite(icon, bars, icon);
			gc.hpArrow = Sprite("HpArrow", bars);
			gc.moodArrow = Sprite("MoodArrow", bars);
			gc.foodArrow = Sprite("FoodArrow", bars);
			gc.waterArrow = Sprite("WaterArrow", bars);
			// The danger overlay is parented to root, not to GameUI, so it sits outside the GameUI
			// object. Its AudioSource is set to loop.
			UISprite danger = Sprite("DangerUI", root, "Danger");
			danger.gameObject.AddComponent<AudioSource>().loop = true;
			player.dangerUI = danger.gameObject;
			// skySun needs gc.sky to be set already and to have a child named "Sun"; otherwise the
			// lookup fails during this build.
			player.sun = skySun(gc);

			// The go button starts with the "rest" sprite and the run button with "walk"; later
			// handlers may change them.
			UIButton go = GameButton("GoButton", hud, gc.GoButtonClicked);
			go.GetComponent<UISprite>().spriteName = "rest";
			// Where the right-hand setting, the default, puts it.
			go.transform.localPosition = new Vector3(500f, -300f, 0f);
			Sprite("NoGo", go.gameObject, "NoGo", false);
			gc.goButton = go.gameObject;
			UIButton run = GameButton("RunButton", hud, null);
			run.GetComponent<UISprite>().spriteName = "walk";
			// The handler is added after creation because the lambda needs the button's own
			// UISprite, which it passes to RunButtonClicked on each click.
			run.onClick.Add(() => gc.RunButtonClicked(run.GetComponent<UISprite>()));
			gc.restButton = GameButton("RestButton", hud, gc.StartRest).gameObject;
			UIButton item = GameButton("ItemButton", hud, gc.ItemButtonClicked);
			Tweens(item.gameObject, typeof(TweenScale));
			item.gameObject.AddComponent<UIPlayTween>();
			Sprite("NoItem", item.gameObject, "NoItem", false);
			gc.itemButton = item.gameObject;
			// The HUD button and the upgrade button share the HudButtonClicked handler.
			gc.hudButton = GameButton("HudButton", hud, gc.HudButtonClicked).gameObject;
			gc.upgradeButton = GameButton("UpgradeButton", hud, gc.HudButtonClicked).gameObject;
			// No handler is added here. DistanceUI.BigMapClicked is added to this button later,
			// once distanceUI exists.
			gc.mapButton = GameButton("MapButton", hud, null).gameObject;
			gc.settingButton = GameButton("SettingButton", hud, gc.SettingButtonClicked).gameObject;
			// The chance-AD button starts inactive and gets no click handler in this method.
			gc.chanceADButton = GameButton("ChanceADButton", hud, null, false).gameObject;
			GameButton("LeaveButton", hud, gc.LeaveButtonClicked);

			// The ground under the road.
			ground.groundUIPic = Sprite("GroundPic", hud, "Ground");
			ground.groundUIText = Label("GroundText", hud);

			// The event menu: its name and description, four choices and the indoor/continue button.
			GameObject speMenu = Obj("SpeMenu", gameUI);
			gc.speMenu = speMenu;
			GameObject speName = Sprite("SpeName", speMenu, "SpeName").gameObject;
			Tweens(speName, typeof(TweenAlpha));
			Label("EventName", speName);
			Label("EventDescribe", speName);
			gc.speName = speName;
			// The array size must match the loop count of 4. Each slot holds the matching
			// "ButtonN" object.
			gc.speButton = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				UIButton choice = GameButton("Button" + i, speMenu, null, false);
				GameObject c = choice.gameObject;
				// c is declared inside the loop body, so each closure keeps its own button.
				// SendMessage calls EventButtonClicked by name and passes that button, so the one
				// handler can tell which of the four choices was clicked.
				choice.onClick.Add(() => gc.SendMessage("EventButtonClicked", c));
				Tweens(c, typeof(TweenAlpha), typeof(TweenPosition), typeof(TweenScale));
				Label("Label", c);
				Label("Time", c);
				Label("Describe", c);
				// The AttriEff label is also the parent of its back sprite and its text.
				GameObject eff = Label("AttriEff", c).gameObject;
				Sprite("AttriBack", eff, "AttriBack");
				Label("AttriLabel", eff);
				Sprite("Angel", c, "Angel", false);
				// Only choice 0 gets the hidden hand sprite.
				if (i == 0)
					Sprite("SpeHand", c, "Hand", false);
				gc.speButton[i] = c;
			}
			UIButton indoor = GameButton("IndoorButton", speMenu, null, false);
			// The same button enters a house or, at a point with little events, goes on to the next one.
			indoor.onClick.Add(() =>
			{
				// The current event object is read at click time, not at build time. If there is
				// no current event, point stays null and the else branch runs.
				EventPointData point = gc.nowEventObject == null ? null : gc.nowEventObject.GetComponent<EventPointData>();
				// Example: a point with maxRandomLittleEventNum 3 and haveIndoorScene false calls
				// NextLittleEvent. A point with 0, a point with a house, or no point at all calls
				// GoIndoorScene.
				if (point != null && point.maxRandomLittleEventNum > 0 && !point.haveIndoorScene)
					gc.NextLittleEvent();
				else
					gc.GoIndoorScene();
			});
			Tweens(indoor.gameObject, typeof(TweenPosition), typeof(TweenScale));
			Label("Label", indoor.gameObject);
			Sprite("Angel", indoor.gameObject, "Angel", false);
			gc.indoorButton = indoor.gameObject;
			gc.leaveButton = GameButton("IndoorLeaveButton", speMenu, gc.LeaveIndoorScene, false).gameObject;
			Tweens(gc.leaveButton, typeof(TweenScale));
			gc.roomTopPanel = Obj("RoomTopPanel", gameUI, false);
			gc.indoorLabel = Label("IndoorLabel", gc.roomTopPanel);

			// The timed action ("doing stuff") and its outcome.
			GameObject stuff = Obj("StuffUI", gameUI, false);
			// The timed-action panel gets its own UIPanel and starts inactive. DoingStuff's fields
			// are all filled from children built right here.
			stuff.AddComponent<UIPanel>();
			Tweens(stuff, typeof(TweenAlpha));
			DoingStuff doing = stuff.AddComponent<DoingStuff>();
			doing.stuffText = Label("StuffText", stuff);
			doing.timeBar = Sprite("TimeBar", stuff, "Bar", true, 300, 20).gameObject;
			doing.timePercentText = Label("TimePercent", stuff);
			// The item icon starts with an empty sprite name and is hidden.
			doing.itemIcon = Sprite("ItemIcon", stuff, "", false).gameObject;
			doing.minuteHand = Sprite("MinuteHand", stuff, "Hand").gameObject;
			// The time number starts with the sprite named "0".
			doing.timeNum = Sprite("TimeNum", stuff, "0");
			gc.stuffUI = stuff;
			UILabel success = Label("SuccessText", gameUI, "", false);
			Tweens(success.gameObject, typeof(TweenAlpha), typeof(TweenScale));
			gc.successText = success.gameObject;

			// Titles, curtains and end panels.
			UILabel title = Label("WorldTitle", gameUI, "", false);
			Label("WorldInfo", title.gameObject);
			Tweens(title.gameObject, typeof(TweenAlpha));
			gc.worldTitle = title.gameObject;
			UISprite black = Sprite("BlackUI", root, "Black");
			// The black curtain stays active but fully transparent (alpha 0) until something
			// raises its alpha.
			black.alpha = 0f;
			gc.blackUI = black.gameObject;
			GameObject gameOver = Panel("GameOverUI", root, false);
			UILabel overText = Label("Label", gameOver, "你死了");
			GameObject back = Button("BackToMenu", gameOver).gameObject;
			// BackToMainMenu is given the game-over label so it can reach that text.
			back.AddComponent<BackToMainMenu>().gameOverText = overText;
			gc.gameOverUI = gameOver;
			gc.endGameUI = EndGamePanel(root, gc);
			GameObject sureLeave = Panel("SureLeaveMenu", root, false);
			Label("Text", sureLeave).gameObject.AddComponent<ChangeTextByGreenLand>().gameController = gc;
			GameButton("Sure", sureLeave, gc.SureLeaveButtonClicked);
			GameButton("NotSure", sureLeave, gc.NotSureLeaveButtonClicked);
			gc.sureLeaveMenu = sureLeave;
			GameObject unlock = Panel("JobunlockUI", gameUI, false);
			Tweens(unlock, typeof(TweenScale), typeof(TweenAlpha));
			// The job-unlock notice carries DisableAfterTime with a 3-second lifetime.
			unlock.AddComponent<DisableAfterTime>().lifeTime = 3f;
			Label("JobunlockText", unlock);
			gc.jobunlockUI = unlock;

			// Talk, trade and other panels the road's events open.
			gc.NPCUI = NPCInfoPanel(gameUI);
			// The NPC bubble is built through Prefab with no parent and carries DestroyAfterTime.
			// The player's bubble built by TalkBubble is a single object with DeactiveAfterTime
			// instead.
			gc.NPCTalkUI = Prefab(() =>
			{
				GameObject bubble = Sprite("NPCTalkUI", null, "TalkBubble").gameObject;
				bubble.AddComponent<TalkTextFollowTarget>().offSet = new Vector3(0f, 150f, 0f);
				bubble.AddComponent<DestroyAfterTime>().lifeTime = 3f;
				Tweens(bubble, typeof(TweenScale));
				Label("NPCTalkText", bubble);
				return bubble;
			});
			BuildItemPanels(gameUI, gc);
			gc.verySpeTalkUI = VerySpeTalkPanel(root);
			gc.fullVersionMenu = Panel("FullVersionMenu", root, false);
			gc.adMenu = Panel("ADMenu", root, false);
			gc.adText = Label("ADText", gc.adMenu);
			gc.adSure = GameButton("ADSure", gc.adMenu, null).gameObject;
			gc.adNotSure = GameButton("ADNotSure", gc.adMenu, null).gameObject;
			gc.ADTVPrefab = Prefab(() => Sprite("ADTV", null, "TV").gameObject);
			player.playerTalkUI = TalkBubble("PlayerTalkUI", gameUI, player.gameObject);
			player.levelUpUI = Panel("LevelUpUI", gameUI, false);
			player.levelUpUI.AddComponent<SkeletonAnimation>().AddAnimation("animation", 1f);
			// The player and the controller share one damage-text prefab.
			player.damageTextPrefab = gc.damageTextPrefab = DamageText();
			player.getitemUIPrefab = Prefab(() =>
			{
				GameObject got = Sprite("GetItemUI", null).gameObject;
				got.AddComponent<GetItemUI>();
				return got;
			});
			player.roadBlockPrefab = Prefab(() => Sprite("RoadBlock", null, "RoadBlock").gameObject);

			// The bag, status and fight menus.
			BuildItemMenus(gameUI, hud, gc, player);
			FightUI(gameUI, gc, player);
			// Obj<MedBar> creates the object and returns its MedBar component directly.
			gc.medBar = Obj<MedBar>("MedBar", gameUI);

			// Settings in a run.
			GameObject settings = Panel("SettingMenu", root, false);
			SettingMenu setting = settings.AddComponent<SettingMenu>();
			settings.AddComponent<SelectOnActive>();
			setting.soundSlider = Obj<UISlider>("SoundSlider", settings);
			GameObject thumb = Sprite("Thumb", setting.soundSlider.gameObject, "Thumb").gameObject;
			// The thumb needs a BoxCollider so it can be dragged; the slider moves this transform.
			thumb.AddComponent<BoxCollider>();
			setting.soundSlider.thumb = thumb.transform;
			UIButton sound = GameButton("Sound", settings, setting.SoundButtonClicked);
			// One sprite is stored on both SettingMenu and GameController, so both see the same
			// sound-button state.
			setting.soundButtonSprite = gc.soundButtonSprite = SettingSprite(sound);
			gc.eventMarkButtonSprite = SettingSprite(GameButton("EventMark", settings, gc.EventMarkButtonClicked));
			gc.noiseEffectButtonSprite = SettingSprite(GameButton("NoiseEffect", settings, gc.NoiseEffectButtonClicked));
			// NoColor and LeftRight start showing "关"; the other toggles default to "开".
			gc.NoColorButtonSprite = SettingSprite(GameButton("NoColor", settings, gc.NoColorButtonClicked), "关");
			gc.leftRightButtonSprite = SettingSprite(GameButton("LeftRight", settings, gc.LeftRightButtonClicked), "关");
			// AutoFight gets no click handler here.
			gc.autoFightButtonSprite = SettingSprite(GameButton("AutoFight", settings, null));
			GameObject close = Sprite("Close", settings, "Close").gameObject;
			close.AddComponent<BoxCollider>();
			close.AddComponent<CloseSettingMenu>();
			gc.settingMenu = settings;
			LeftRightSetting hand = new LeftRightSetting();
			hand.targetObj = gc.goButton;
			// Index 0 is the go button's current position, (500,-300), set above. Index 1 is its
			// mirror, (-500,-300). This line must run after that position is set, or index 0 would
			// hold the default position.
			hand.leftRightLocalPos = new[] { gc.goButton.transform.localPosition, new Vector3(-500f, -300f, 0f) };
			gc.leftRightSettings.Add(hand);

			// Distance bar and the world map.
			GameObject distance = Obj("DistanceUI", hud);
			DistanceUI distanceUI = distance.AddComponent<DistanceUI>();
			distanceUI.gameController = gc;
			distanceUI.distanceBar = Sprite("DistanceBar", distance, "Bar", true, 400, 10).gameObject;
			distanceUI.distancePercentText = Label("DistancePercent", distance);
			// There are four event marks, each with its own disabled TweenScale.
			distanceUI.eventMark = new UISprite[4];
			for (int i = 0; i < 4; i++)
			{
				distanceUI.eventMark[i] = Sprite("EventMark" + i, distance, "Mark");
				Tweens(distanceUI.eventMark[i].gameObject, typeof(TweenScale));
			}
			distanceUI.playerMark = Sprite("PlayerMark", distance, "Player").gameObject;
			distanceUI.enemyMark = Sprite("EnemyMark", distance, "Enemy").gameObject;
			distanceUI.enemyBar = Sprite("EnemyBar", distance, "Bar", true, 400, 10).gameObject;
			distanceUI.arrowMark = Sprite("ArrowMark", distance, "Arrow").gameObject;
			// The base width of 20 is passed to DistanceUI as given.
			distanceUI.barBaseWidth = 20;
			distance.AddComponent<BoxCollider>();
			// The distance bar, the HUD map button and the open map itself all call the same
			// BigMapClicked.
			distance.AddComponent<UIButton>().onClick.Add(distanceUI.BigMapClicked);
			gc.mapButton.GetComponent<UIButton>().onClick.Add(distanceUI.BigMapClicked);
			GameObject bigMap = Panel("BigMap", root, false);
			Tweens(bigMap, typeof(TweenAlpha));
			BigMapController map = bigMap.AddComponent<BigMapController>();
			map.gameController = gc;
			map.worldIcons = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				map.worldIcons[i] = Sprite("World" + i, bigMap, "World").gameObject;
				Label("Label", map.worldIcons[i]);
				Label("Num", map.worldIcons[i]);
			}
			// Without a collider the big map's UIButton would receive no clicks.
			bigMap.AddComponent<BoxCollider>();
			bigMap.AddComponent<UIButton>().onClick.Add(distanceUI.BigMapClicked);
			distanceUI.bigMap = bigMap;

			// The rate prompt.
			rate.rateMenu = RateMenu(root, rate);

			// Tutorials: each highlights one element of the HUD until it is advanced or skipped.
			GameObject tutorialUI = Panel("TutorialUI", root, false);
			// The collider lets the tutorial panel receive clicks.
			tutorialUI.AddComponent<BoxCollider>();
			tutorialUI.AddComponent<TutorialFuc>();
			UILabel tutorialText = Label("TutorialText", tutorialUI);
			Tweens(tutorialText.gameObject, typeof(TweenScale));
			tutorialText.gameObject.AddComponent<AudioSource>();
			GameButton("Skip", tutorialUI, tutorial.SkipButtonClicked);
			tutorial.tutorialUI = tutorialUI;
			tutorial.tutorialUIText = tutorialText.gameObject;
			tutorial.tutorialCover = Sprite("TutorialCover", tutorialUI, "Cover");
			tutorial.mainTutorial = new List<MainTutorial>();
			// Entry i is what tutorial i highlights, 16 in all. bars appears six times,
			// settingButton at 7 and 8, and distance at 9, which matches the map tutorial's finish
			// name below.
			GameObject[] shown = { bars, gc.goButton, gc.restButton, gc.itemButton, gc.hudButton, gc.mapButton, bars, gc.settingButton, gc.settingButton, distance, gc.goButton, bars, bars, gc.goButton, bars, bars };
			for (int i = 0; i < shown.Length; i++)
			{
				MainTutorial main = new MainTutorial();
				// Finish names follow the pattern "Tutorial3Finished" for i = 3.
				main.finishName = "Tutorial" + i + "Finished";
				Tutorial step = new Tutorial();
				step.tutorialText = "新手教程" + i;
				step.showUI = shown[i];
				step.pivot = UIWidget.Pivot.Center;
				main.tutorial = new List<Tutorial> { step };
				tutorial.mainTutorial.Add(main);
			}
			// Steps 6 and 9 get their own finish names in place of the pattern. Reordering the
			// shown array changes which elements these keys belong to.
			tutorial.mainTutorial[6].finishName = "ISTutorialFinished";
			tutorial.mainTutorial[9].finishName = "mapTutorialFinished";
		}

		// A talk bubble that follows its speaker and hides after a while.
		static GameObject TalkBubble(string name, GameObject parent, GameObject speaker)
		{
			// The bubble starts hidden and follows speaker 150 units above it. It stays one object
			// that DeactiveAfterTime hides after 3 seconds.
			GameObject bubble = Sprite(name, parent, "TalkBubble", false).gameObject;
			TalkTextFollowTarget follow = bubble.AddComponent<TalkTextFollowTarget>();
			follow.followTarget = speaker;
			// The bubble starts with empty text.
			follow.talkText = string.Empty;
			follow.offSet = new Vector3(0f, 150f, 0f);
			bubble.AddComponent<DeactiveAfterTime>().timeDeactive = 3f;
			Tweens(bubble, typeof(TweenScale));
			Label("NPCTalkText", bubble);
			return bubble;
		}

		// A setting's button shows its state at the start: "开" for those on unless set, "关" for those off.
		static UISprite SettingSprite(UIButton button, string shown = "开")
		{
			// The button's own sprite is both the state display and the value returned for the
			// caller to store.
			UISprite sprite = button.GetComponent<UISprite>();
			sprite.spriteName = shown;
			return sprite;
		}

		static UISprite skySun(GameController gc)
		{
			// Transform.FindChild returns null when no "Sun" child exists, and GetComponent on
			// that null then throws.
			return gc.sky.transform.FindChild("Sun").GetComponent<UISprite>();
		}
	}
}
