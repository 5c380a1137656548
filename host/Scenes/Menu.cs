// The "Menu" scene: StartMenu on the root UI object and the panels its handlers open (job choice, achievements,
// collection, settings, credits, full version), with NewStart and NewStartAnim that carry a new run to the next
// scenes. Content: a few achievements, the 15 jobs, paper and postcard texts.
using System;
using UnityEngine;
using static Host.Build;

namespace Host
{
	internal static partial class Scenes
	{
		internal const string Menu = "Menu";

		// Names of the 15 jobs (the keys the game shows through LTLocalization), what they add and give.
		static readonly string[] jobNames = { "学徒", "肥宅", "都市人", "销售员", "窃贼", "屠夫", "乞丐", "兽医", "机修工", "厨师", "退伍军人", "饲养员", "手工艺人", "邮差", "科学家" };
		/// <summary>
		/// Parallel arrays: entry i of jobNames, jobAttributes and jobSpecials describes the same
		/// job. All three need 15 entries, because BuildJobChoice sizes its arrays and toggles from
		/// jobNames.Length.
		/// </summary>
		static readonly string[] jobAttributes =
		{
			"力量+1，敏捷+1，体质+1", "力量+1，体质+2", "智力+1，属性点+1，技能点+1", "智力+3，属性点+1", "敏捷+2，智力+1",
			"力量+2，体质+2", "智力+2，体质+2，属性点+1", "敏捷+1，智力+2，体质+1", "力量+2，敏捷+1，智力+2，技能点+1", "力量+1，敏捷+2，智力+1，属性点+1",
			"力量+2，敏捷+2，体质+3", "敏捷+2，智力+2，体质+2", "敏捷+3，智力+3，体质+1，属性点+1", "敏捷+3，体质+3，技能点+1", "智力+4，属性点+5，技能点+1"
		};
		static readonly string[] jobSpecials =
		{
			"携带三份食物", "负重+10", "携带一件工具", "心情恢复+10%", "命中与敏捷攻击+5%",
			"暴击率与暴击伤害提升", "食物和水消耗-10%", "生命与药品恢复提升", "携带一件好工具", "进食收益+10%",
			"攻击与防御+10%", "生命上限+25", "工作成功率+10%", "速度+10%，闪避+5", "经验+5%"
		};

		static void BuildMenu()
		{
			// The UI root carries StartMenu. Every builder below fills StartMenu's fields, so
			// BuildMenu must run them on this same menu.
			GameObject root = Obj("UI Root");
			root.AddComponent<UIRoot>();
			StartMenu menu = root.AddComponent<StartMenu>();

			// NewStart and NewStartAnim are created without a parent, outside the UI root.
			// NewGameData lives on NewStart and is passed to the level picker.
			GameObject newStart = Obj("NewStart", null, true, "NewStart");
			NewGameData newGameData = newStart.AddComponent<NewGameData>();
			newStart.AddComponent<AudioSource>();
			menu.NewStart = newStart;
			menu.NewStartAnim = Obj("NewStartAnim");

			UISprite title = Sprite("Title", root);
			// The title sprite carries one sprite name per language for EnglishChangeSprite to
			// choose from.
			EnglishChangeSprite titleSprite = title.gameObject.AddComponent<EnglishChangeSprite>();
			titleSprite.chineseSpriteName = "标题";
			titleSprite.tChineseSpriteName = "標題";
			titleSprite.englishSpriteName = "Title";

			// The start menu's buttons.
			GameObject startMenu = Obj("StartMenu", root);
			Fade(startMenu, 0f, 1f, 0.5f);
			menu.startMenu = startMenu;
			menu.startGameButton = MenuButton("Start", startMenu, "开始游戏", menu.StartButtonClicked).gameObject;
			UIButton load = MenuButton("Continue", startMenu, "继续游戏", menu.LoadButtonClicked);
			Sprite("Light", load.gameObject, "Light");
			// The continue button carries an extra "Light" sprite.
			menu.loadGameButton = load.gameObject;
			menu.quitGameButton = MenuButton("Quit", startMenu, "退出游戏", menu.QuitButtonClicked).gameObject;
			MenuButton("Achievements", startMenu, "成就", menu.ShowAch);
			MenuButton("CollectionButton", startMenu, "收藏", menu.ShowCollection);
			MenuButton("Settings", startMenu, "设置", menu.ShowSetting);
			MenuButton("Info", startMenu, "关于", menu.ShowInfo);
			UIButton full = MenuButton("FullVersion", startMenu, "完整版", menu.ShowFullMenu);
			full.gameObject.AddComponent<HideIfCheckVersion>();
			menu.buyFullVersionUI = Sprite("BuyFullVersionUI", startMenu).gameObject;
			menu.freeTitle = Sprite("FreeTitle", startMenu, "FreeTitle").gameObject;
			Label("CNOnly", startMenu, "").gameObject.AddComponent<LanguageDifference>();

			menu.endGameFinishText = Label("EndGameFinishText", root, "", false).gameObject;
			// The hidden end-game text gets a collider and a UIButton, so clicking it calls
			// EndFinishText.
			menu.endGameFinishText.AddComponent<BoxCollider>();
			menu.endGameFinishText.AddComponent<UIButton>().onClick.Add(menu.EndFinishText);

			// Confirming a new run over a saved one.
			menu.sureStartMenu = Obj("SureStartMenu", root, false, "Close");
			Label("Text", menu.sureStartMenu, "开始新游戏将覆盖存档").gameObject.AddComponent<TranslateLabel>();
			MenuButton("Sure", menu.sureStartMenu, "确定", menu.SureStart);
			MenuButton("Cancel", menu.sureStartMenu, "取消", menu.CloseSureStartMenu);

			BuildJobChoice(root, menu, newGameData);
			BuildAchievements(root, menu);
			BuildCollection(root, menu);
			BuildSettings(root, menu);

			// Credits.
			menu.info = Obj("InfoPanel", root, false);
			NotChineseInfoCreater credits = Label("Credits", menu.info).gameObject.AddComponent<NotChineseInfoCreater>();
			credits.chineseSpeObj = Sprite("ChineseSpe", menu.info, "微博").gameObject;
			credits.notChineseObj = Sprite("NotChinese", menu.info, "Twitter").gameObject;
			// The credits' Close button calls ShowInfo, the same handler the start menu's Info
			// button uses. Achievements, settings and the full-version panel are closed the same
			// way.
			MenuButton("Close", menu.info, "返回", menu.ShowInfo);

			// The full-version panel: it only opens and closes.
			menu.buyFullVersionMenu = Obj("FullVersionMenu", root, false);
			FullVersionMenuController fullMenu = menu.buyFullVersionMenu.AddComponent<FullVersionMenuController>();
			fullMenu.buyButtonLabel = Label("BuyLabel", menu.buyFullVersionMenu, "完整版");
			MenuButton("Close", menu.buyFullVersionMenu, "返回", menu.ShowFullMenu);

			// The curtain's fade wires the load of the next scene.
			GameObject curtain = Sprite("BlackCurtain", root, "Black", false).gameObject;
			// The curtain starts inactive. When its fade finishes, LoadLoadLevel runs, so the next
			// scene loads only after the screen goes black.
			Fade(curtain, 0f, 1f, 0.5f, true).onFinished.Add(menu.LoadLoadLevel);
			menu.blackCurtain = curtain;
		}

		/// <summary>
		/// Unlike GameButton, this always adds the handler, and its label carries TranslateLabel.
		/// </summary>
		static UIButton MenuButton(string name, GameObject parent, string text, Action onClick)
		{
			UIButton button = Button(name, parent);
			Label("Label", button.gameObject, text).gameObject.AddComponent<TranslateLabel>();
			button.onClick.Add(onClick);
			return button;
		}

		/// <summary>
		/// Toggles with the same group number form one set: 1 for jobs, 2 for difficulty, 3 for
		/// levels. onChange passes the toggle's own GameObject, so one handler serves every toggle
		/// in a set.
		/// </summary>
		static UIToggle Toggle(string name, GameObject parent, int group, Action<GameObject> onChange)
		{
			GameObject go = Sprite(name, parent).gameObject;
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>();
			UIToggle toggle = go.AddComponent<UIToggle>();
			toggle.group = group;
			toggle.onChange.Add(() => onChange(go));
			return toggle;
		}

		static void BuildJobChoice(GameObject root, StartMenu menu, NewGameData newGameData)
		{
			GameObject choose = Obj("ChooseJob", root, false);
			Fade(choose, 0f, 1f, 0.5f);
			menu.chooseJob = choose;
			menu.jobName = jobNames;
			menu.jobAttri = jobAttributes;
			menu.jobSpe = jobSpecials;
			// Each description is the job name plus the same suffix.
			menu.jobDescribe = new string[jobNames.Length];
			for (int i = 0; i < jobNames.Length; i++)
				menu.jobDescribe[i] = jobNames[i] + "的旅途";
			// Prices are allocated as 15 zeros; none are set here.
			menu.jobPrice = new float[jobNames.Length];
			for (int i = 0; i < jobNames.Length; i++)
			{
				// Each job toggle is named by its index, "0" to "14".
				UIToggle toggle = Toggle(i.ToString(), choose, 1, menu.JobButtonClicked);
				GameObject job = toggle.gameObject;
				// x = -700 + 100·i, so job 0 sits at -700 and job 14 at 700.
				job.transform.localPosition = new Vector3(-700f + 100f * i, 200f, 0f);
				Sprite("Cover", job, "Cover");
				Sprite("Crown", job, "Crown", false);
				// Only jobs 0 to 2 are built without the lock sprite.
				if (i >= 3)
					Sprite("JobLock", job, "Lock");
				GameObject anim = Obj("Animation", job);
				Sprite("SlicedSprite", anim, "Job" + i);
				Label("JobName", anim, jobNames[i]).gameObject.AddComponent<TranslateLabel>();
			}
			menu.jobNameText = Label("JobNameText", choose);
			menu.jobAttriText = Label("JobAttriText", choose);
			menu.jobSpeText = Label("JobSpeText", choose);
			menu.jobDescribeText = Label("JobDescribeText", choose);
			menu.jobUnlockBar = Sprite("JobUnlockBar", choose, "Bar", true, 300, 20).gameObject;
			menu.jobChooseBox = Sprite("JobChooseBox", choose, "Box").gameObject;
			menu.difChooseBox = Sprite("DifChooseBox", choose, "Box").gameObject;

			GameObject difficulty = Obj("Difficulty", choose);
			string[] difficultyNames = { "普通", "困难", "地狱" };
			for (int i = 0; i < difficultyNames.Length; i++)
			{
				UIToggle toggle = Toggle(i.ToString(), difficulty, 2, menu.DifButtonClicked);
				// The three difficulty toggles sit at x = -200, 0 and 200.
				toggle.gameObject.transform.localPosition = new Vector3(-200f + 200f * i, -200f, 0f);
				Label("Label", toggle.gameObject, difficultyNames[i]).gameObject.AddComponent<TranslateLabel>();
			}
			// Hard and hell are found by the child names "1" and "2" that i.ToString() gave them.
			// Renaming the toggles makes FindChild return null here.
			menu.hardButton = difficulty.transform.FindChild("1").GetComponent<UIButton>();
			menu.hellButton = difficulty.transform.FindChild("2").GetComponent<UIButton>();

			UIButton sure = Button("Confirm", choose);
			Label("ConfirmLabel", sure.gameObject, "", false);
			Sprite("ConfirmSprite", sure.gameObject, "Confirm");
			sure.onClick.Add(menu.confirmChooseJob);
			menu.sureStartButton = sure;
			MenuButton("Back", choose, "返回", menu.cancelChooseJob);

			// The level picker of a cheat build; it removes itself otherwise.
			GameObject levels = Obj("LevelChoose", choose);
			LevelChooseManager levelChoose = levels.AddComponent<LevelChooseManager>();
			levelChoose.newGameData = newGameData;
			levelChoose.cheatLabel = Label("CheatLabel", levels);
			// The level picker has four toggles in group 3.
			for (int i = 0; i < 4; i++)
				Toggle(i.ToString(), levels, 3, levelChoose.LevelButtonClicked);
			Button("Cheat", levels).onClick.Add(levelChoose.CheatAddButtonClicked);
		}

		static void BuildAchievements(GameObject root, StartMenu menu)
		{
			menu.ach = Obj("AchPanel", root, false);
			menu.achGrid = Obj("AchGrid", menu.ach);
			UIGrid grid = menu.achGrid.AddComponent<UIGrid>();
			// One achievement per row. Rows are 120 high and cells 100 high, leaving 20 between
			// them.
			grid.maxPerLine = 1;
			grid.cellHeight = 120f;
			MenuButton("Close", menu.ach, "返回", menu.ShowAch);
			menu.achPrefab = Prefab(() =>
			{
				GameObject cell = Sprite("Achievement", null, "AchBack", true, 600, 100).gameObject;
				Label("Name", cell).gameObject.AddComponent<TranslateLabel>();
				Label("ProgressText", cell).gameObject.AddComponent<TranslateLabel>();
				Sprite("Medal", cell, "铜", true, 40, 40);
				GameObject bar = Sprite("BarBack", cell, "BarBack", true, 200, 20).gameObject;
				Label("BarText", bar);
				Sprite("Bar", bar, "Bar", true, 200, 20);
				return cell;
			});
			// Each entry gives a name, a description, a stored key, a value type, and the goals
			// for that key.
			menu.achievementData = new[]
			{
				Achievement("长途跋涉", "累计行走距离", "ach_TotalDistance", "float", 1000, 5000, 10000),
				Achievement("身经百战", "累计击杀敌人", "ach_TotalKill", "int", 10, 50, 100),
				Achievement("死亡不是终点", "累计死亡次数", "ach_DeathTime", "int", 1, 5, 10),
				Achievement("回家之路", "通关普通难度", "ach_FinishDif0", "bool"),
				Achievement("真正的勇者", "通关困难难度", "ach_FinishDif1", "bool"),
				Achievement("地狱归来", "通关地狱难度", "ach_FinishDif2", "bool"),
			};
		}

		/// <summary>
		/// The three bool achievements pass no goals, so their goal is an empty array.
		/// </summary>
		static AchievementData Achievement(string name, string describe, string key, string type, params int[] goal)
		{
			AchievementData data = new AchievementData();
			data.achName = name;
			data.achDescribe = describe;
			data.playerPrefabName = key;
			data.dataType = type;
			data.goal = goal;
			return data;
		}

		static void BuildCollection(GameObject root, StartMenu menu)
		{
			GameObject col = Sprite("Collection", root, "CollectionBack", false).gameObject;
			col.AddComponent<BoxCollider>();
			CollectionManager collection = col.AddComponent<CollectionManager>();
			menu.col = col;
			collection.slider = Obj("Slider", col);
			collection.slider.AddComponent<UIScrollBar>();
			collection.paperList = Obj<UIGrid>("PaperList", col);
			// Paper and postcard grids both lay out five cells per row.
			collection.paperList.maxPerLine = 5;
			collection.paperText = new[] { "这是我在路上捡到的第一张纸条", "家人的信：我们往东走了，沿着公路找我们", "警告：前方城镇已被军队封锁" };
			collection.paperPrefab = Prefab(() =>
			{
				GameObject cell = Sprite("Paper", null, "纸条底1").gameObject;
				cell.AddComponent<UIKeyNavigation>();
				cell.AddComponent<BoxCollider>();
				cell.AddComponent<PaperCollection>();
				Sprite("Sprite", cell, "问号1");
				Label("Label", cell).gameObject.AddComponent<TranslateLabel>();
				Label("Num", cell);
				return cell;
			});
			collection.paperTextInfo = Sprite("PaperTextInfo", col, "纸条", false).gameObject;
			Label("Label", collection.paperTextInfo);
			Sprite("Photo", collection.paperTextInfo);
			CloseButton(collection.paperTextInfo);

			collection.postcardList = Obj<UIGrid>("PostcardList", col);
			collection.postcardList.maxPerLine = 5;
			collection.postcardText = new string[9];
			for (int i = 0; i < collection.postcardText.Length; i++)
				collection.postcardText[i] = i.ToString();
			collection.postcardPrefab = Prefab(() =>
			{
				GameObject cell = Obj("Postcard");
				cell.AddComponent<UIKeyNavigation>();
				cell.AddComponent<BoxCollider>();
				cell.AddComponent<PostcardCollection>();
				Sprite("Sprite", cell, "无");
				return cell;
			});
			collection.postcardInfo = Sprite("PostcardInfo", col, "明信片", false).gameObject;
			Label("CardText", collection.postcardInfo);
			Label("CardContent", collection.postcardInfo);
			CloseButton(collection.postcardInfo);
		}

		// A close button that hides its parent (CloseSettingMenu).
		static void CloseButton(GameObject panel)
		{
			GameObject close = Sprite("Close", panel, "Close").gameObject;
			close.AddComponent<BoxCollider>();
			close.AddComponent<CloseSettingMenu>();
		}

		/// <summary>
		/// The main menu's own settings. Sound goes to SettingMenu, while event mark and noise go
		/// to StartMenu's handlers and sprite fields. All three start showing "开".
		/// </summary>
		static void BuildSettings(GameObject root, StartMenu menu)
		{
			GameObject settings = Obj("Setting", root, false);
			SettingMenu setting = settings.AddComponent<SettingMenu>();
			menu.settingMenu = settings;
			setting.soundSlider = Obj<UISlider>("SoundSlider", settings);
			GameObject thumb = Sprite("Thumb", setting.soundSlider.gameObject, "Thumb").gameObject;
			thumb.AddComponent<BoxCollider>();
			setting.soundSlider.thumb = thumb.transform;
			UIButton sound = Button("Sound", settings);
			sound.GetComponent<UISprite>().spriteName = "开";
			sound.onClick.Add(setting.SoundButtonClicked);
			setting.soundButtonSprite = sound.GetComponent<UISprite>();
			UIButton mark = Button("EventMark", settings);
			mark.GetComponent<UISprite>().spriteName = "开";
			mark.onClick.Add(menu.EventMarkButtonClicked);
			menu.eventMarkButtonSprite = mark.GetComponent<UISprite>();
			UIButton noise = Button("NoiseEffect", settings);
			noise.GetComponent<UISprite>().spriteName = "开";
			noise.onClick.Add(menu.NoiseEffectButtonClicked);
			menu.noiseEffectButtonSprite = noise.GetComponent<UISprite>();

			GameObject language = Label("Language", settings, "简体中文").gameObject;
			language.AddComponent<BoxCollider>();
			UIPopupList popup = language.AddComponent<UIPopupList>();
			// The label's starting text matches the first of the six items.
			popup.items.AddRange(new[] { "简体中文", "繁體中文", "日本语", "English", "Português", "Русский язык" });
			LanguageManger languageManager = language.AddComponent<LanguageManger>();
			// On each change, LanguageManger's handler runs first, then the label is set to the
			// selected value.
			popup.onChange.Add(languageManager.ChangeLanguage);
			popup.onChange.Add(() => popup.GetComponent<UILabel>().text = popup.value);

			MenuButton("Close", settings, "返回", menu.ShowSetting);
		}
	}
}
