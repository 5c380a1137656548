// The jobs of issue 7 (from world to world, the ending, the rate prompt) through the start's scene builders and
// commands, then the rules they rest on: which world comes next, and what a finish unlocks by difficulty.
using Host;
using PELTARO;
using UnityEngine;
using Xunit;
using static Tests.Session;

namespace Tests
{
	public class WorldTests
	{
		// A new run on a road without random events, past the first green land (so saves are written), then, as a
		// save of a longer run would hold it, just before the big event of the given index.
		static Session BeforeBigEvent(int index, int job = 0, int difficulty = 0)
		{
			Session s = NewRun(job, difficulty, intro: false);
			foreach (WorldInfo w in Gc.worldInfo)
				w.eventRate = w.NPCRate = w.enemyRate = 0f;
			Assert.True(s.WaitFor(() => Gc.firstGreenLandFinished, 120f));
			s.Run("click SpeMenu/Button0", "wait 2", "click GoButton");
			Gc.nowWorld = index / 4;
			Gc.coveredDistance = Gc.totalDistance * (index + 1) / 16f;
			Gc.bigEventHappened = index;
			return s;
		}

		// The next road piece brings the world's boss; the fight brings its hp to 0; the piece after brings the road
		// sign, which the hero meets.
		static void BeatTheBossAndMeetTheSign(Session s, string boss)
		{
			Assert.True(s.WaitFor(() => Gc.fighting && Gc.enemy.name == boss + "(Clone)", 120f));
			Gc.enemy.GetComponent<NPC>().hp = 0;
			Assert.True(s.WaitFor(() => Gc.worldToChange && !Gc.fighting, 2f));
			s.Run("click GoButton");
			Assert.True(s.WaitFor(() => Gc.worldIsChanging, 120f));
		}

		[Fact]
		public void AfterTheBossTheRoadSignTakesTheHeroToTheNextWorld()
		{
			Session s = BeforeBigEvent(3);
			BeatTheBossAndMeetTheSign(s, "沙匪头目");
			Assert.Null(Session.Find("GameUI"));
			Assert.Equal("animation", Session.Get<SkeletonAnimation>("路标(Clone)/RoadSign").AnimationName);
			float x = Gc.player.transform.localPosition.x;
			s.Run("wait 2");
			Assert.True(Gc.player.transform.localPosition.x > x);
			Assert.True(Session.Get<UISprite>("UI Root/BlackUI").color.a > 0.2f);
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Load, 10f));
			Assert.Equal("荒漠的尽头是一片战区", Session.Get<UILabel>("UI Root/Tip").text);
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Game, 5f));
			s.Run("wait 0.5");
			Assert.Equal(1, Gc.nowWorld);
			Assert.False(Gc.worldToChange);
			Assert.Equal(4, Gc.bigEventHappened);
			Assert.Equal("战区", Session.Get<UILabel>("GameUI/WorldTitle").text);
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void TheEndOfTheLastWorldShowsTheSummaryPlaysEndAnimAndKeepsTheMusic()
		{
			Session s = BeforeBigEvent(15, job: 1, difficulty: 2);
			BeatTheBossAndMeetTheSign(s, "海盗船长");
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Load, 10f));
			Assert.Equal("营地就在海岸边", Session.Get<UILabel>("UI Root/Tip").text);
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Game, 5f));
			Assert.True(s.WaitFor(() => Gc.nowEventObject != null && Gc.nowEventObject.name == "难民安置点", 30f));
			Assert.Equal("难民安置点", Session.Get<UILabel>("GameUI/WorldTitle").text);
			Assert.Equal(1, PlayerPrefs.GetInt("ach_FinishDif2"));
			Assert.Equal(1, PlayerPrefs.GetInt("JobClearTime1"));

			s.Run("click SpeMenu/Button0");
			Assert.NotNull(Session.Find("GameEndUI"));
			string summary = Session.Get<GameEndString>("EndGameFinished").gameEndString;
			Assert.StartsWith(LTLocalization.GetText("地狱") + " " + LTLocalization.GetText("通关统计"), summary);
			Assert.Contains(LTLocalization.GetText("最终天数") + ": " + Gc.day, summary);
			Assert.Contains("Movie: EndAnim.mp4", s.Run("click GameEndUI/Continue", "wait 0.1"));
			Assert.Equal(Scenes.Menu, Engine.loadedScene);
			Assert.Equal(summary, Session.Get<UILabel>("UI Root/EndGameFinishText").text);
			Assert.Null(Session.Find("StartMenu"));
			AudioSource music = Session.Get<AudioSource>("NewStart");
			Assert.Equal("Sound/BGM/End", music.clip.name);
			Assert.Equal(1f, music.volume);
			Assert.Null(Session.Find("gameBGM"));
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void TheRatePromptPausesOpensTheStorePageAndComesNoMore()
		{
			Session s = BeforeBigEvent(1);
			Assert.True(s.WaitFor(() => Gc.nowEventObject != null && Gc.nowEventObject.name == "幸存者1(Clone)", 120f));
			s.Run("click SpeMenu/Button0", "wait 2.9");
			Assert.Null(Session.Find("RateMenu"));
			s.Run("wait 0.2");
			Assert.NotNull(Session.Find("RateMenu"));
			Assert.Equal(0f, Time.timeScale);
			s.Run("click RateMenu/Later");
			Assert.Null(Session.Find("RateMenu"));
			Assert.Equal(1f, Time.timeScale);
			s.Run("send GameController CallRate", "wait 3.1");
			Assert.Contains("RatingSupplementarySDK: opened the Google Play page", s.Run("click RateMenu/Rate"));
			Assert.Null(Session.Find("RateMenu"));
			Assert.Equal(1f, Time.timeScale);
			s.Run("send GameController CallRate", "wait 4");
			Assert.Null(Session.Find("RateMenu"));
			Assert.Equal(0, Engine.exceptionCount);
		}

		// The channels that hide the rate prompt show none.
		[Fact]
		public void TheChannelsThatHideThePromptShowNone()
		{
			Session s = NewRun();
			GameChannel channel = GameChannelManager.currentChannel;
			try
			{
				foreach (GameChannel hiding in new[] { GameChannel.UC, GameChannel.OPPO, GameChannel.DownJoy })
				{
					GameChannelManager.currentChannel = hiding;
					s.Run("send GameController CallRate", "wait 4");
					Assert.Null(Session.Find("RateMenu"));
				}
			}
			finally
			{
				GameChannelManager.currentChannel = channel;
			}
		}

		// Which world comes next: each change saves the next world and reloads it from the save, and after the last
		// one the end of the journey.
		[Fact]
		public void EachWorldChangeSavesTheNextWorldAndTheLastOneTheEnd()
		{
			Session s = NewRun();
			Gc.firstGreenLandFinished = true;
			for (int world = 1; world <= 4; world++)
			{
				s.Run("send GameController ChangeWorld");
				Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Game, 3f));
				Assert.Equal(Mathf.Min(world, 3), Gc.nowWorld);
				Assert.Equal(world == 4, Gc.gameEnd);
			}
		}

		// What a finish unlocks: a count for its difficulty and its job (the harder difficulties on the menu once
		// any is finished); the ending movie only on hard and hell.
		[Theory]
		[InlineData(0, false)]
		[InlineData(1, true)]
		[InlineData(2, true)]
		public void AFinishCountsItsDifficultyAndJobAndUnlocksTheHarderDifficulties(int difficulty, bool movie)
		{
			Session s = NewRun(job: 2, difficulty: difficulty);
			Gc.firstGreenLandFinished = true;
			Gc.nowWorld = 3;
			s.Run("send GameController ChangeWorld");
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Game, 3f));
			// (NewRun finishes nothing, but a hard or hell run is chosen after a normal finish: ach_FinishDif0.)
			for (int d = 0; d < 3; d++)
				Assert.Equal(d == difficulty || (d == 0 && difficulty > 0) ? 1 : 0, PlayerPrefs.GetInt("ach_FinishDif" + d));
			Assert.Equal(1, PlayerPrefs.GetInt("JobClearTime2"));
			Assert.Equal(1, PlayerPrefs.GetInt("ach_FinishGameDayIn90"));
			Assert.Equal(movie, s.Run("send GameController TotalGameEnd", "wait 0.1").Contains("Movie: EndAnim.mp4"));
			Assert.Equal(Scenes.Menu, Engine.loadedScene);
			s.Run("click StartMenu/Start", "click SureStartMenu/Sure");
			Assert.True(Session.Get<UIButton>("Difficulty/1").isEnabled);
			Assert.True(Session.Get<UIButton>("Difficulty/2").isEnabled);
			Assert.NotNull(Session.Find("2/Crown"));
		}
	}
}
