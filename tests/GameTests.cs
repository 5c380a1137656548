// The play scene's jobs (issue 4): a run reached from the menu, through the start's scene builders and commands.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests
{
	public class GameTests
	{
		[Fact]
		public void ANewRunAppliesTheJobAndDifficultyAndEndsTheIntro()
		{
			Session s = NewRun(job: 1, difficulty: 1, skull: true);
			Assert.Equal("肥宅", Gc.startJob);
			Assert.Equal(1, Gc.gameDifficulty);
			// Job 1 gives str 4, con 5 and item 402.
			Assert.Equal(4, Hero.str);
			Assert.Equal(5, Hero.con);
			Assert.Contains(Hero.inventoryItem, item => item.itemID == 402);
			Assert.True(Gc.going);
			Assert.Null(Session.Find("NewStart"));
			// The session output logs the new game.
			Assert.Contains("name = newGame", s.output.ToString());
			// The skull lies past the intro's road: the hero walks on to it and stops there.
			Assert.Null(Gc.nowEventObject);
			// The hero walks for up to 20 s before reaching the skull.
			Assert.True(s.WaitFor(() => Gc.nowEventObject != null, 20f));
			Assert.Equal("FirstSkull", Gc.nowEventObject.name);
			float skullX = Gc.nowEventObject.transform.position.x;
			s.Run("wait 1");
			Assert.False(Gc.going);
			// Once there, the hero stays stopped and the skull doesn't move.
			Assert.Equal(skullX, Gc.nowEventObject.transform.position.x);
			// The skull's choice gives items 0 and 400.
			s.Run("click SpeMenu/Button0", "wait 3");
			Assert.Contains(Hero.inventoryItem, item => item.itemID == 0);
			Assert.Contains(Hero.inventoryItem, item => item.itemID == 400);
		}

		[Fact]
		public void GoWalksRunRunsGoAgainStopsAndTheRoadComesOnThroughTheTriggers()
		{
			Session s = NewRun();
			float start = Gc.coveredDistance;
			float groundLeft = Gc.GetComponent<GroundController>().nextGroundDistance;
			GameObject firstNear = Gc.backGroundNow[0];
			s.Run("click HUD/RunButton", "wait 1");
			Assert.True(Gc.running);
			Assert.Equal("run", Session.Get<UISprite>("HUD/RunButton").spriteName);
			// Waits up to 30 s for the near background to be replaced, which shows the road has
			// advanced.
			Assert.True(s.WaitFor(() => Gc.backGroundNow[0] != firstNear, 30f));
			Assert.True(Gc.coveredDistance > start);
			Assert.True(Gc.pickUps.transform.childCount > 0 || Gc.backGroundNext[0].transform.childCount > 0);
			Assert.True(Gc.mostNearDecoration.transform.childCount > 0);
			// The ground underfoot lasts for its length of road.
			Assert.Equal(groundLeft - (Gc.coveredDistance - start), Gc.GetComponent<GroundController>().nextGroundDistance, 1f);
			// The first press stops running, and GoButton then stops the walk; covered distance
			// then holds still.
			s.Run("click HUD/RunButton", "click HUD/GoButton", "wait 0.5");
			Assert.False(Gc.going);
			float stopped = Gc.coveredDistance;
			s.Run("wait 1");
			Assert.Equal(stopped, Gc.coveredDistance);
			s.Run("click HUD/GoButton");
			Assert.True(Gc.going);
		}

		[Fact]
		public void AnEventHoldsThePlayerAndItsTimedChoiceCountsDown()
		{
			Session s = NewRun();
			GameObject well = Meet("水井");
			s.Run("wait 0.2");
			Assert.Equal(well, Gc.nowEventObject);
			Assert.False(Gc.going);
			s.Run("click HUD/GoButton");
			// While an event holds the hero, GoButton does not start the walk.
			Assert.False(Gc.going);
			Assert.Equal("2", Session.Get<UILabel>("Button0/Time").text);
			float water = Hero.water;
			s.Run("click SpeMenu/Button0");
			// Choice 0 takes 2 s, shown on its button; the task timer counts down to 0 over that
			// time.
			Assert.True(Session.Get<DoingStuff>("StuffUI").totalTime > 0f);
			s.Run("wait 2");
			Assert.Equal(0f, Session.Get<DoingStuff>("StuffUI").totalTime);
			Assert.True(Hero.water > water || Hero.mood < 100f);
			s.Run("click SpeMenu/Button0", "wait 2");
			// The choice had two uses. After the second, the button is refused and no uses are
			// left.
			Assert.Contains("can't be clicked", s.Run("click SpeMenu/Button0"));
			Assert.Equal(0, well.GetComponent<EventPointData>().eventChoices[0].nowLeftTimes);
		}

		[Fact]
		public void TheClockRunsStatsDriftPursuersCloseInAndOldFoodRotsAtTheDaysTurn()
		{
			Session s = NewRun();
			GameController gc = Gc;
			gc.hour = 18;
			gc.minute = 59f;
			s.Run("wait 2");
			// One game minute past 18:59, the backdrop takes the night colour.
			Assert.Equal(gc.nightColor, gc.backGroundNow[0].GetComponent<UISprite>().color);
			gc.day = gc.enemyStartChaseDay;
			gc.hour = 23;
			gc.minute = 58f;
			float pursuit = gc.enemyDistance, food = Hero.food;
			Hero.GetItem(200, false);
			// Backdates the food's pickup by six days so it rots at midnight into item 263.
			Hero.inventoryItem.Find(item => item.itemID == 200).getDayTime[0] = gc.day - 6;
			s.Run("wait 4");
			Assert.Equal(0, gc.hour);
			Assert.Equal(gc.enemyStartChaseDay + 1, gc.day);
			// On the chase day, the turn of the day moves the pursuers' distance.
			Assert.True(gc.enemyDistance > pursuit);
			Assert.True(Hero.haveItem(263));
			Assert.False(Hero.haveItem(200));
			Assert.Equal(1, PlayerPrefs.GetInt("ach_TotalGameDay"));
			s.Run("wait 20");
			Assert.True(Hero.food < food);
			// A meal's drain buff, listed after the full-stomach buff, takes food below 90: that buff goes, the drain goes on.
			Hero.food = 89.5f;
			Hero.ChangeState(2, 1);
			Hero.AddBuff(22, 10);
			s.Run("wait 3");
			Assert.DoesNotContain("Exception", s.output.ToString());
			Assert.DoesNotContain(Hero.playerBuffs, buff => buff.buffID == 1);
			Assert.Contains(Hero.playerBuffs, buff => buff.buffID == 22 && buff.leftTime < 8f);
		}

		[Fact]
		public void RestingRunsTheClockTenTimesFasterThenHealsByDifficulty()
		{
			Session s = NewRun(difficulty: 1);
			s.Run("click HUD/GoButton");
			Hero.hp = 50f;
			float hour = Gc.hour * 60 + Gc.minute;
			s.Run("click HUD/RestButton", "wait 0.1");
			// Resting runs time ten times faster until the rest ends and the scale goes back to 1.
			Assert.Equal(10f, Time.timeScale);
			Assert.True(s.WaitFor(() => Time.timeScale == 1f, 5f));
			// At difficulty 1, a rest heals more than 2 hp and passes over 30 game minutes.
			Assert.True(Hero.hp > 52f);
			Assert.True(Gc.hour * 60 + Gc.minute - hour > 30f);
		}

		[Fact]
		public void TheRestsGainShrinksWithTheDifficulty()
		{
			NewRun(difficulty: 2);
			Hero.hp = 50f;
			Gc.SendMessage("RestFinished");
			// At difficulty 2, the rest's gain is exactly 2 hp: 50 becomes 52.
			Assert.Equal(52f, Hero.hp);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void SavingWaitsForTheFirstGreenLandThenLeavingSavesAndContinueRestores()
		{
			Session s = NewRun();
			Gc.SendMessage("CreateNextBackground", "BackGroundNear");
			// No save is written before the first green land is finished.
			Assert.False(File.Exists(SavePath));
			s.Run("send GameController FirstGreenLandFinished");
			Gc.day = 3;
			Gc.coveredDistance = 120f;
			// Leaving after confirming writes the save and loads the menu; Continue then restores
			// day, distance and the green-land flag.
			s.Run("click HUD/LeaveButton", "click SureLeaveMenu/Sure", "wait 0.5");
			Assert.True(File.Exists(SavePath));
			Assert.Equal(Scenes.Menu, Engine.loadedScene);
			s.Run("click StartMenu/Continue");
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Game, 5f));
			s.Run("wait 0.1");
			Assert.Equal(3, Gc.day);
			Assert.Equal(120f, Gc.coveredDistance, 1f);
			Assert.True(Gc.firstGreenLandFinished);
		}

		[Fact]
		public void DeathShowsGameOverDeletesTheSaveAndGoesBackToTheMenu()
		{
			Session s = NewRun();
			Gc.FirstGreenLandFinished();
			Gc.gameDataManager.Save();
			Assert.True(File.Exists(SavePath));
			Hero.hp = 1f;
			// Negative food drains the hero's last hp until death.
			Hero.food = -50f;
			Assert.True(s.WaitFor(() => Gc.playerDead, 15f));
			Assert.Contains("name = death", s.output.ToString());
			Assert.NotNull(Session.Find("GameOverUI"));
			// Death deletes the save and counts the death in PlayerPrefs.
			Assert.False(File.Exists(SavePath));
			Assert.Equal(1, PlayerPrefs.GetInt("ach_DeathTime"));
			s.Run("click GameOverUI/BackToMenu", "wait 0.5");
			Assert.Equal(Scenes.Menu, Engine.loadedScene);
		}

		[Fact]
		public void WeatherSkyVillageAndRadioFollowTheWorldAndTheHour()
		{
			Session s = NewRun();
			EnvironmentController environment = Gc.GetComponent<EnvironmentController>();
			environment.nowWeather = environment.weathers[1];
			s.Run("wait 0.1");
			// Weather 1 adds its buff to the hero.
			Assert.Contains(Hero.playerBuffs, buff => buff.buffID == environment.weathers[1].addBuffID);
			// Making the time since the last change equal to the change interval makes a change
			// due; the weather goes back to weathers[0] and its buff is removed.
			environment.lastWeatherChangeTime = environment.weatherChangeTime;
			s.Run("wait 0.1");
			Assert.Same(environment.weathers[0], environment.nowWeather);
			Assert.DoesNotContain(Hero.playerBuffs, buff => buff.buffID == environment.weathers[1].addBuffID);
			Assert.Equal("sun", Session.Get<UISprite>("Sky/Sun").spriteName);
			Gc.hour = 21;
			s.Run("wait 0.1");
			// At hour 21 the sky shows a moon sprite.
			Assert.StartsWith("moon", Session.Get<UISprite>("Sky/Sun").spriteName);

			GameObject village = Meet("沙漠村庄");
			s.Run("wait 0.1");
			int houses = village.GetComponentsInChildren<VillageBuilder>()[0].houseObjects.Count(h => h.activeSelf);
			// A village puts up between three and five houses.
			Assert.InRange(houses, 3, 5);
			s.Run("click HUD/GoButton", "wait 0.6", "click HUD/GoButton");
			Meet("收音机");
			s.Run("wait 0.1");
			// The radio mutes the background music.
			Assert.True(Gc.GetComponent<BGMController>().noBgm);
			Assert.Equal(0f, Gc.GetComponent<BGMController>().gameBGM.volume);
		}

		[Fact]
		public void TheBigMapShowsEachWorldsProgressAndPausesTheClock()
		{
			Session s = NewRun();
			float mark = Session.Find("DistanceUI/PlayerMark").transform.localPosition.x;
			s.Run("click HUD/GoButton");
			// Sets the covered distance to 40% of the first world's quarter of the total road.
			Gc.coveredDistance = Gc.totalDistance * 0.25f * 0.4f;
			// The distance bar grows from its base width to its full one as the world's road is walked.
			s.Run("wait 5");
			// The bar runs from width 20 to 400: 20 + (int)(380 × 0.4) = 172.
			Assert.Equal(20 + (int)(380 * 0.4f), Session.Get<UISprite>("DistanceUI/DistanceBar").width);
			Assert.True(Session.Find("DistanceUI/PlayerMark").transform.localPosition.x > mark + 140f);
			s.Run("click HUD/MapButton");
			Assert.NotNull(Session.Find("BigMap"));
			// The big map pauses time, shows 40% for world 0, and keeps world 1 hidden until it is
			// closed.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("40%", Session.Get<UILabel>("BigMap/World0/Num").text);
			Assert.Equal("???", Session.Get<UILabel>("BigMap/World1/Label").text);
			s.Run("click BigMap");
			Assert.Null(Session.Find("BigMap"));
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void SettingsInARunPauseAndFlipTheirKeys()
		{
			Session s = NewRun();
			Vector3 right = Gc.goButton.transform.localPosition;
			s.Run("click HUD/SettingButton");
			Assert.Equal(0f, Time.timeScale);
			// Each toggle writes its key as 1 in PlayerPrefs.
			s.Run("click SettingMenu/Sound", "click SettingMenu/EventMark", "click SettingMenu/NoiseEffect", "click SettingMenu/NoColor", "click SettingMenu/LeftRight");
			foreach (string key in new[] { "soundSetting", "eventMarkSetting", "noiseEffectSetting", "NoColorMode", "leftRightSetting" })
				Assert.True(PlayerPrefs.GetInt(key) == 1, key);
			Assert.Equal("关", Session.Get<UISprite>("SettingMenu/NoiseEffect").spriteName);
			Assert.False(Gc.gameCamera.GetComponent<NoiseEffect>().enabled);
			Vector3 left = Gc.goButton.transform.localPosition;
			// The left-right setting moves the go button.
			Assert.NotEqual(right, left);
			s.Run("click SettingMenu/Close");
			Assert.Null(Session.Find("SettingMenu"));
			Assert.Equal(1f, Time.timeScale);

			// The next run starts with the settings kept.
			s.Run("click HUD/LeaveButton", "click SureLeaveMenu/Sure", "wait 0.5");
			s.StartRun();
			// The next run reads the stored keys, so the button stays on the left and the noise
			// effect stays off.
			Assert.Equal(left, Gc.goButton.transform.localPosition);
			Assert.False(Gc.gameCamera.GetComponent<NoiseEffect>().enabled);
			Assert.Equal(1, PlayerPrefs.GetInt("leftRightSetting"));
		}

		[Fact]
		public void ATutorialPausesUntilAdvancedAndShowsOnlyOnce()
		{
			Session s = NewRun(tutorials: true, intro: false);
			Assert.True(s.WaitFor(() => Session.Find("TutorialUI") != null, 20f));
			// The tutorial stops time until it is clicked, then stores its finished flag.
			Assert.Equal(0f, Time.timeScale);
			s.Run("wait 1", "click TutorialUI");
			Assert.Null(Session.Find("TutorialUI"));
			Assert.Equal(1, PlayerPrefs.GetInt("Tutorial10Finished"));
			Assert.Equal(1f, Time.timeScale);
			// Starting the same tutorial again shows nothing.
			Gc.gameTutorial.MainTutorialStart(10);
			Assert.Null(Session.Find("TutorialUI"));
			// Its steps are spent for this session, even when the debug reset clears its flag.
			Gc.gameTutorial.ResetAllTutorial();
			Gc.gameTutorial.MainTutorialStart(10);
			Assert.Null(Session.Find("TutorialUI"));

			// Eating from the bag under 50 hp: the hp tutorial lifts the stat bars out of the HUD that the bag holds.
			Hero.hp = 40f;
			Hero.GetItem(201, false);
			s.Run("click ItemButton", "click Items/201", "hold LButton 0.6", "click ItemButton", "wait 1", "click TutorialUI");
			Assert.Null(Session.Find("TutorialUI"));
			Assert.NotNull(Session.Find("HUD/Bars/HpBar"));
		}

		[Fact]
		public void WalkingFarEnoughUnlocksAJobAndCountsTheDistance()
		{
			Session s = NewRun();
			// The walked distance starts at 649.9, so the unlock is reached within the 10 s wait.
			PlayerPrefs.SetFloat("Distance", 649.9f);
			Assert.True(s.WaitFor(() => Session.Find("JobunlockUI") != null, 10f));
			// Any of jobs 3 to 9 counts as unlocked.
			Assert.Contains(Enumerable.Range(3, 7), job => PlayerPrefs.GetInt(job.ToString()) == 1);
			Assert.True(PlayerPrefs.GetFloat("ach_TotalDistance") > 0f);
			Assert.Contains(LTLocalization.GetText("解锁了新职业"), Session.Get<UILabel>("JobunlockUI/JobunlockText").text);
		}

		[Fact]
		public void AChoicesOddsGrowWithItsAttributeAndAreClampedAndAChoiceWithoutOneAlwaysSucceeds()
		{
			Session s = NewRun();
			EventChoice[] choices = Meet("水井").GetComponent<EventPointData>().eventChoices;
			s.Run("wait 0.1");
			choices[0].baseChance = 30;
			choices[0].effectRate = 4;
			Hero.str = 5;
			Hero.workSuccessAddRate = 0.1f;
			s.Run("wait 0.1");
			// 30 + 4 × 5 = 50, raised by the 0.1 work rate, shows 55%.
			Assert.Equal("55%", Session.Get<UILabel>("Button0/AttriEff").text);
			choices[0].baseChance = 200;
			s.Run("wait 0.1");
			// A base of 200 is clamped to 100%.
			Assert.Equal("100%", Session.Get<UILabel>("Button0/AttriEff").text);
			// Choice 1 has no attribute, so no odds label is shown for it.
			Assert.Null(Session.Find("Button1/AttriEff"));
			Hero.inventoryItem.Clear();
			Hero.GetItem(400, false);
			// With only item 400 in the bag, choice 1 succeeds.
			s.Run("click SpeMenu/Button1", "wait 3");
			Assert.Contains(LTLocalization.GetText("成功"), Session.Get<UILabel>("GameUI/SuccessText").text);
		}
	}
}
