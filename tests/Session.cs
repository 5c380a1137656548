// Runs the start as a player does, on a fresh data folder: the tests' one helper.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	internal sealed class Session
	{
		internal readonly string data;
		internal readonly StringWriter output = new StringWriter();
		internal readonly Runner runner;

		// A fresh engine on the data folder (a new one unless given); PlayerPrefs may be set before Boot.
		internal Session(string data = null)
		{
			// The host names the code calls point at a closed port here, so no test looks beyond this machine.
			if (Environment.GetEnvironmentVariable("UNIWEB_HOSTS") == null)
				Environment.SetEnvironmentVariable("UNIWEB_HOSTS", "portal.example=127.0.0.1:9,verify.example=127.0.0.1:9");
			this.data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			runner = new Runner(this.data, output);
			UnityEngine.Random.generator = new System.Random(1);
		}

		internal Session Boot(string scene = Scenes.Boot)
		{
			runner.Boot(scene);
			Run("wait 0.2");
			return this;
		}

		internal static Session Started(string data = null)
		{
			return new Session(data).Boot();
		}

		// Runs the commands, one a line, and gives what they printed.
		internal string Run(params string[] lines)
		{
			int from = output.GetStringBuilder().Length;
			foreach (string line in lines)
				runner.Execute(line);
			return output.ToString().Substring(from);
		}

		// Lets frames run until the condition holds, at most the given seconds; tells whether it came.
		internal bool WaitFor(Func<bool> condition, float seconds)
		{
			for (float t = 0f; t < seconds; t += Runner.FrameTime)
			{
				if (condition())
					return true;
				runner.Frames(1);
			}
			return condition();
		}

		internal static GameObject Find(string path)
		{
			return GameObject.Find(path);
		}

		internal static T Get<T>(string path) where T : Component
		{
			GameObject go = GameObject.Find(path);
			Assert.True(go != null, "no active object at " + path);
			return go.GetComponent<T>();
		}

		internal static GameController Gc
		{
			get { return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); }
		}

		internal static Player Hero
		{
			get { return GameObject.FindGameObjectWithTag("Player").GetComponent<Player>(); }
		}

		internal static string SavePath
		{
			get { return GameDataManager.GetDataPath() + "/" + GameDataManager.dataFileName; }
		}

		// A new run from the menu with the chosen job and difficulty, past the story board; tutorials already seen
		// and the first skull taken off the road unless asked for.
		internal static Session NewRun(int job = 0, int difficulty = 0, bool tutorials = false, bool intro = true, bool skull = false)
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
			s.StartRun(job, difficulty, intro, skull);
			return s;
		}

		// From the menu: a new run with the chosen job and difficulty, past the story board.
		internal void StartRun(int job = 0, int difficulty = 0, bool intro = true, bool skull = false)
		{
			Run("click StartMenu/Start", "click ChooseJob/" + job, "wait 0.1", "click Difficulty/" + difficulty, "click ChooseJob/Confirm");
			Assert.True(WaitFor(() => Engine.loadedScene == Scenes.StoryBoard, 5f));
			Run("click Skip");
			Assert.True(WaitFor(() => Engine.loadedScene == Scenes.Game, 5f));
			if (!skull)
				UnityEngine.Object.Destroy(Gc.GetComponent<GameStartController>().firstSkull[0]);
			if (intro)
				Assert.True(WaitFor(() => Gc.GetComponent<GameStartController>() == null, 20f));
		}

		// Places a road event next to the hero, where the hero meets it on the next frame.
		internal static GameObject Meet(string eventName)
		{
			GameObject prefab = Resources.Load("WorldEventPrefab/" + eventName) as GameObject;
			GameObject point = NGUITools.AddChild(Gc.backGroundNow[0], prefab);
			point.transform.position = Hero.transform.position;
			return point;
		}
	}
}
