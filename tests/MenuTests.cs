// The boot, Menu, Load and StoryBoard jobs, run through the start's scene builders and commands.
using System.IO;
using UnityEngine;
using Xunit;
using Host;

namespace Tests
{
	/// <summary>
	/// Each fact boots the menu, either with Session.Started or by setting prefs on a new Session
	/// before Boot, and then checks the loaded scene, labels and stored prefs.
	/// </summary>
	public class MenuTests
	{
		[Fact]
		public void BootStartsTheFrameworkAndShowsTheMenu()
		{
			Session s = Session.Started();
			string screen = s.Run("show");
			// Boot starts an analytics session; with no save, Continue is off, the Language key is
			// written, and CheatVersion reads 0.
			Assert.Contains("GA: place holder sdk start a session.", s.output.ToString());
			Assert.Contains("Start [on]", screen);
			Assert.Contains("Continue [off]", screen);
			Assert.True(PlayerPrefs.HasKey("Language"));
			Assert.Equal(0, PlayerPrefs.GetInt("CheatVersion"));
		}

		[Fact]
		public void NewRunCarriesTheChoiceThroughLoadAndStoryBoard()
		{
			Session s = Session.Started();
			// Job 2 on difficulty 0 is confirmed, and after a second Load shows its first tip
			// while NewStart holds the chosen job.
			s.Run("click StartMenu/Start", "click ChooseJob/2", "click Difficulty/0", "click ChooseJob/Confirm", "wait 1");
			Assert.Equal(Scenes.Load, Engine.loadedScene);
			Assert.Equal(LTLocalization.GetText("宗教与世俗势力冲突越发激烈"), Session.Get<UILabel>("UI Root/Tip").text);
			NewGameData chosen = Session.Get<NewGameData>("NewStart");
			Assert.Equal(2, chosen.playerJobId);
			Assert.Equal("都市人", chosen.playerJobName);
			Assert.Equal(0, chosen.gameDifficulty);
			// Another 1.5 seconds brings the StoryBoard without NewStartAnim; it moves back to
			// Load within 14 seconds, with another tip, and then to Game within 3.
			s.Run("wait 1.5");
			Assert.Equal(Scenes.StoryBoard, Engine.loadedScene);
			Assert.Null(Session.Find("NewStartAnim"));
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Load, 14f));
			Assert.Equal(LTLocalization.GetText("把犯人和战俘扔进沙漠是当地的风俗"), Session.Get<UILabel>("UI Root/Tip").text);
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Game, 3f));
		}

		[Fact]
		public void SkippingTheStoryBoardGoesOnToLoad()
		{
			Session s = Session.Started();
			// With the default job and difficulty, Skip leaves the StoryBoard at once for Load,
			// showing the same tip as a board played to its end.
			s.Run("click StartMenu/Start", "click ChooseJob/Confirm", "wait 2.5");
			Assert.Equal(Scenes.StoryBoard, Engine.loadedScene);
			s.Run("click Skip");
			Assert.Equal(Scenes.Load, Engine.loadedScene);
			Assert.Equal(LTLocalization.GetText("把犯人和战俘扔进沙漠是当地的风俗"), Session.Get<UILabel>("UI Root/Tip").text);
		}

		[Fact]
		public void LockedJobsAndDifficultiesStayLockedUntilTheirKeysAreSet()
		{
			Session s = Session.Started();
			s.Run("click StartMenu/Start", "click ChooseJob/5");
			// Job 5 is locked, so Confirm is disabled with the locked label and difficulty 2 can't
			// be clicked; the menu stays and difficulty stays 0.
			Assert.False(Session.Get<UIButton>("ChooseJob/Confirm").isEnabled);
			Assert.Equal(LTLocalization.GetText("职业未解锁"), Session.Get<UILabel>("Confirm/ConfirmLabel").text);
			Assert.Contains("can't be clicked", s.Run("click ChooseJob/Confirm", "click Difficulty/2"));
			Assert.Equal(Scenes.Menu, Engine.loadedScene);
			Assert.Equal(0, Session.Get<StartMenu>("UI Root").gameDifficulty);

			// Key 5 unlocks job 5 and ach_FinishDif0 opens difficulty 2; the wait lets the menu
			// read the new keys before the click.
			PlayerPrefs.SetInt("5", 1);
			PlayerPrefs.SetInt("ach_FinishDif0", 1);
			s.Run("wait 0.1", "click Difficulty/2");
			Assert.True(Session.Get<UIButton>("ChooseJob/Confirm").isEnabled);
			Assert.Null(Session.Find("5/JobLock"));
			Assert.Equal(2, Session.Get<StartMenu>("UI Root").gameDifficulty);
		}

		[Fact]
		public void ContinueNeedsASaveAndSkipsTheStoryBoard()
		{
			Session s = Session.Started();
			Assert.Contains("can't be clicked", s.Run("click StartMenu/Continue"));
			// A minimal GameData file written where the data manager looks counts as a save once
			// the menu is started again with the same data.
			File.WriteAllText(GameDataManager.GetDataPath() + "/" + GameDataManager.dataFileName, "<GameData />");
			s = Session.Started(s.data);
			Assert.NotNull(Session.Find("Continue/Light"));
			// Continue goes from Load straight to Game, with no StoryBoard in between.
			s.Run("click StartMenu/Continue", "wait 1");
			Assert.Equal(Scenes.Load, Engine.loadedScene);
			s.Run("wait 1.5");
			Assert.Equal(Scenes.Game, Engine.loadedScene);
		}

		[Fact]
		public void AchievementsShowTheirKeptProgress()
		{
			Session s = new Session();
			// The prefs are set before Boot so the achievement grid reads them when it is built.
			PlayerPrefs.SetInt("ach_TotalKill", 60);
			PlayerPrefs.SetInt("ach_FinishDif1", 1);
			s.Boot().Run("click StartMenu/Achievements");
			Transform grid = Session.Find("AchGrid").transform;
			// Child 1 shows 60 of 100 with the silver medal, child 0 stays at 0 of 1000, and
			// FinishDif1 shows child 4's medal while child 5's stays hidden.
			Assert.Equal("60/100", grid.GetChild(1).FindChild("BarBack/BarText").GetComponent<UILabel>().text);
			Assert.Equal("银", grid.GetChild(1).FindChild("Medal").GetComponent<UISprite>().spriteName);
			Assert.Equal("0/1000", grid.GetChild(0).FindChild("BarBack/BarText").GetComponent<UILabel>().text);
			Assert.True(grid.GetChild(4).FindChild("Medal").gameObject.activeSelf);
			Assert.False(grid.GetChild(5).FindChild("Medal").gameObject.activeSelf);
			s.Run("click AchPanel/Close");
			Assert.NotNull(Session.Find("StartMenu"));
		}

		[Fact]
		public void CollectionShowsFoundPapersAndPostcardsOnly()
		{
			Session s = new Session();
			PlayerPrefs.SetString("Language", "EN");
			PlayerPrefs.SetInt("Papertext1", 1);
			PlayerPrefs.SetInt("Postcard3", 1);
			s.Boot().Run("click StartMenu/CollectionButton", "wait 0.1");
			// Paper 0 was never found, so its entry can't be clicked, while found paper 1 gets the
			// English label.
			Assert.Contains("can't be clicked", s.Run("click PaperList/0"));
			Assert.Equal("Note No.", Session.Get<UILabel>("PaperList/1/Label").text);
			Assert.Null(Session.Find("PaperTextInfo"));
			s.Run("click PaperList/1");
			Assert.Equal(LTLocalization.GetText("家人的信：我们往东走了，沿着公路找我们"), Session.Get<UILabel>("PaperTextInfo/Label").text);
			s.Run("click PaperTextInfo/Close", "click PostcardList/3");
			// A found postcard shows its own numbered sprite and an unfound one shows the empty
			// sprite.
			Assert.Equal("3", Session.Get<UISprite>("PostcardList/3/Sprite").spriteName);
			Assert.Equal("无", Session.Get<UISprite>("PostcardList/2/Sprite").spriteName);
			Assert.Equal(LTLocalization.GetText("天将降大任于是人也"), Session.Get<UILabel>("PostcardInfo/CardContent").text);
			// Clicking the Collection panel itself closes it and brings back the start menu.
			s.Run("click Collection");
			Assert.Null(Session.Find("Collection"));
			Assert.NotNull(Session.Find("StartMenu"));
		}

		[Fact]
		public void SettingsAreKeptAndRestoredOnTheNextStart()
		{
			Session s = Session.Started();
			s.Run("click StartMenu/Settings", "click Setting/Sound", "click Setting/NoiseEffect", "wait 0.1");
			// Turning sound and noise off stores 1 for each, sets the stored volume to 0 and
			// disables the slider's thumb.
			Assert.Equal(1, PlayerPrefs.GetInt("soundSetting"));
			Assert.Equal(1, PlayerPrefs.GetInt("noiseEffectSetting"));
			Assert.Equal(0f, PlayerPrefs.GetFloat("GameVolume"));
			Assert.False(Session.Get<Collider>("SoundSlider/Thumb").enabled);

			Session again = Session.Started(s.data);
			// A start from the same data applies volume 0 at boot, and both toggles show the same
			// sprite while EventMark shows the other.
			Assert.Equal(0f, AudioListener.volume);
			again.Run("click StartMenu/Settings");
			Assert.Equal("关", Session.Get<UISprite>("Setting/Sound").spriteName);
			Assert.Equal("关", Session.Get<UISprite>("Setting/NoiseEffect").spriteName);
			Assert.Equal("开", Session.Get<UISprite>("Setting/EventMark").spriteName);
			again.Run("click Setting/Sound", "wait 0.1");
			// Turning sound back on stores 0 and restores the volume to 1.
			Assert.Equal(0, PlayerPrefs.GetInt("soundSetting"));
			Assert.Equal(1f, PlayerPrefs.GetFloat("GameVolume"));
		}

		[Fact]
		public void LanguageChoiceTranslatesTheLabels()
		{
			Session s = Session.Started();
			s.Run("click StartMenu/Settings", "set Setting/Language English", "wait 0.1");
			// Picking a language stores its code and relabels Close at once, and picking Chinese
			// switches both back.
			Assert.Equal("EN", PlayerPrefs.GetString("Language"));
			Assert.Equal("Back", Session.Get<UILabel>("Setting/Close/Label").text);
			s.Run("set Setting/Language 简体中文", "wait 0.1");
			Assert.Equal("CN", PlayerPrefs.GetString("Language"));
			Assert.Equal("返回", Session.Get<UILabel>("Setting/Close/Label").text);
			// The default channel offers no Japanese.
			Assert.Contains("offers no", s.Run("set Setting/Language 日本语"));
			// The refused choice leaves CN stored.
			Assert.Equal("CN", PlayerPrefs.GetString("Language"));
		}

		[Fact]
		public void CreditsAndFullVersionPanelsOpenAndClose()
		{
			Session s = Session.Started();
			s.Run("click StartMenu/Info", "wait 0.1");
			// The credits panel replaces the start menu, while the full-version panel opens over
			// it.
			Assert.Null(Session.Find("StartMenu"));
			Assert.Contains(LTLocalization.GetText("制作"), Session.Get<UILabel>("InfoPanel/Credits").text);
			s.Run("click InfoPanel/Close", "click StartMenu/FullVersion");
			Assert.NotNull(Session.Find("FullVersionMenu"));
			s.Run("click FullVersionMenu/Close");
			Assert.Null(Session.Find("FullVersionMenu"));
			Assert.NotNull(Session.Find("StartMenu"));
		}

		[Fact]
		public void QuitButtonQuits()
		{
			Session s = Session.Started();
			s.Run("click StartMenu/Quit");
			// The Quit button asks the runner to quit.
			Assert.True(s.runner.Quit);
		}

		[Fact]
		public void EscapeQuitsOnlyWhenPressedTwiceWithinTheWindowAndNoCloseIsOpen()
		{
			Session s = Session.Started();
			// A first Escape shows the quit message, which is gone after 2.5 seconds; a press
			// after that only shows it again and does not quit.
			s.Run("key Escape");
			Assert.NotNull(Session.Find("QuitMessage(Clone)"));
			s.Run("wait 2.5");
			Assert.Null(Session.Find("QuitMessage(Clone)"));
			s.Run("key Escape");
			Assert.False(s.runner.Quit);

			s.Run("wait 2.5");
			// While the sure-start panel is open, Escape neither quits nor shows the quit message.
			Session.Find("UI Root").GetComponent<StartMenu>().ShowSureStartMenu();
			s.Run("key Escape", "key Escape");
			Assert.False(s.runner.Quit);
			Assert.Null(Session.Find("QuitMessage(Clone)"));

			// After Cancel, two presses one second apart fall within the window and quit.
			s.Run("click SureStartMenu/Cancel", "key Escape", "wait 1", "key Escape");
			Assert.True(s.runner.Quit);
		}

		[Fact]
		public void LevelPickerOfACheatBuildFillsNewGameData()
		{
			Session s = new Session();
			// CheatVersion is set before Boot; level 2 and the cheat toggle reach NewGameData, and
			// the label shows the cheat as on.
			PlayerPrefs.SetInt("CheatVersion", 1);
			s.Boot(Scenes.Menu).Run("click StartMenu/Start", "click LevelChoose/2", "click LevelChoose/Cheat", "wait 0.1");
			NewGameData data = Session.Get<NewGameData>("NewStart");
			Assert.Equal(2, data.jumpLevel);
			Assert.True(data.cheatOpen);
			Assert.Equal("作弊:开", Session.Get<UILabel>("LevelChoose/CheatLabel").text);
		}
	}
}
