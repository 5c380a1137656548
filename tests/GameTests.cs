// The play scene's jobs (issue 4): a run reached from the menu, through the start's scene builders and commands.
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GameTests
	{
		static GameController Gc
		{
			get { return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); }
		}

		static Player Hero
		{
			get { return GameObject.FindGameObjectWithTag("Player").GetComponent<Player>(); }
		}

		static string SavePath
		{
			get { return GameDataManager.GetDataPath() + "/" + GameDataManager.dataFileName; }
		}

		// A new run from the menu with the chosen job and difficulty, past the story board; tutorials already seen
		// unless asked for.
		internal static Session NewRun(int job = 0, int difficulty = 0, bool tutorials = false, bool intro = true)
		{
			Session s = new Session();
			if (!tutorials)
			{
				for (int i = 0; i < 16; i++)
					PlayerPrefs.SetInt("Tutorial" + i + "Finished", 1);
				PlayerPrefs.SetInt("ISTutorialFinished", 1);
				PlayerPrefs.SetInt("mapTutorialFinished", 1);
			}
			if (difficulty > 0)
				PlayerPrefs.SetInt("ach_FinishDif0", 1);
			s.Boot();
			s.Run("click StartMenu/Start", "click ChooseJob/" + job, "wait 0.1", "click Difficulty/" + difficulty, "click ChooseJob/Confirm");
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.StoryBoard, 5f));
			s.Run("click Skip");
			Assert.True(s.WaitFor(() => Engine.loadedScene == Scenes.Game, 5f));
			if (intro)
				Assert.True(s.WaitFor(() => Gc.GetComponent<GameStartController>() == null, 20f));
			return s;
		}

		// Places a road event next to the hero, where the hero meets it on the next frame.
		static GameObject Meet(string eventName)
		{
			GameObject prefab = Resources.Load("WorldEventPrefab/" + eventName) as GameObject;
			GameObject point = NGUITools.AddChild(Gc.backGroundNow[0], prefab);
			point.transform.position = Hero.transform.position;
			return point;
		}

		[Fact]
		public void ANewRunAppliesTheJobAndDifficultyAndEndsTheIntro()
		{
			Session s = NewRun(job: 1, difficulty: 1);
			Assert.Equal("肥宅", Gc.startJob);
			Assert.Equal(1, Gc.gameDifficulty);
			Assert.Equal(4, Hero.str);
			Assert.Equal(5, Hero.con);
			Assert.Contains(Hero.inventoryItem, item => item.itemID == 402);
			Assert.True(Gc.going);
			Assert.Null(Session.Find("NewStart"));
		}
	}
}
