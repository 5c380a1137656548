// The start's loop: boots the game, runs frames at a fixed 1/30 s and carries out the player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Runs a script of text commands against the live game: each command acts on objects and then
	/// steps frames so the game reacts, and results and errors go to one writer.
	/// </summary>
	internal class Runner
	{
		/// <summary>
		/// Each frame advances the engine by this fixed step, so timing is the same on every run:
		/// 30 frames make one second.
		/// </summary>
		internal const float FrameTime = 1f / 30f;
		readonly TextWriter output;

		/// <summary>
		/// Engine.Reset comes first so nothing from an earlier session survives. The data folder is
		/// made absolute and created before any script can write to it, and it is a no-op if the
		/// folder exists. Engine log output goes to the same writer as command results.
		/// </summary>
		internal Runner(string dataFolder, TextWriter output)
		{
			this.output = output;
			Engine.Reset();
			Engine.dataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(Engine.dataFolder);
			UnityEngine.Debug.output = output;
			Scenes.Register();
		}

		/// <summary>
		/// Turns true once the engine has been asked to quit; Frames stops stepping from then on.
		/// </summary>
		internal bool Quit
		{
			get { return Engine.quitRequested; }
		}

		// The engine's boot: the load-time methods, then the first scene and its first frame.
		internal void Boot(string scene = Scenes.Boot)
		{
			// Every static method, public or not, that is marked RuntimeInitializeOnLoadMethod in
			// the assembly holding StartAnimController is called once, in reflection order, with
			// no arguments.
			foreach (Type type in typeof(StartAnimController).Assembly.GetTypes())
			{
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() == null)
						continue;
					// An exception inside one such method is logged with its own type and stack,
					// and the remaining methods still run.
					try
					{
						m.Invoke(null, null);
					}
					catch (TargetInvocationException e)
					{
						Engine.LogException(e.InnerException);
					}
				}
			}
			// The scene loads only after all load-time methods have run, and one frame follows so
			// its scripts get a step before the first command.
			Engine.LoadSceneNow(scene);
			Frames(1);
		}

		internal void Frames(int count)
		{
			// Stops early once Quit turns true, so a quitting game never gets another step.
			for (int i = 0; i < count && !Quit; i++)
			{
				// HTTP.UniWeb is settled before every step, never between steps.
				HTTP.UniWeb.Settle();
				Engine.Step(FrameTime);
			}
		}

		internal void Wait(float seconds)
		{
			// Seconds become a whole number of frames, and always at least one. 1 s gives 30
			// frames; 0.01 s gives 0.3, which rounds to 0 and is raised to 1.
			Frames(Math.Max(1, (int)Math.Round(seconds / FrameTime)));
		}

		/// <summary>
		/// Splits at whitespace outside double quotes and drops the quotes themselves. send Menu
		/// OnName "New game" gives four words, the last being New game. "" gives one empty word,
		/// because a quote starts a word even with nothing inside it.
		/// </summary>
		internal static List<string> Split(string line)
		{
			List<string> words = new List<string>();
			StringBuilder word = null;
			bool quoted = false;
			foreach (char c in line)
			{
				if (c == '"')
				{
					quoted = !quoted;
					word = word ?? new StringBuilder();
				}
				else if (char.IsWhiteSpace(c) && !quoted)
				{
					if (word != null)
						words.Add(word.ToString());
					word = null;
				}
				else
					(word = word ?? new StringBuilder()).Append(c);
			}
			if (word != null)
				words.Add(word.ToString());
			return words;
		}

		/// <summary>
		/// Blank lines and lines starting with # are ignored. A missing word surfaces as
		/// ArgumentOutOfRangeException from the word list, and a bad number as FormatException;
		/// both are reported with the line. HostException messages print as they are, so a failing
		/// command never ends the script.
		/// </summary>
		internal void Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return;
			List<string> w = Split(line);
			try
			{
				switch (w[0])
				{
					// Commands that change state step one frame afterwards. hold and wait step
					// their own frames, press steps one inside Press, and show and where step
					// none.
					case "send":
						Send(Find(w[1]), w[2], w.Count > 3 ? w[3] : null);
						Frames(1);
						break;
					case "click":
						Click(FindTappable(w[1]));
						Frames(1);
						break;
					case "hold":
						Hold(FindTappable(w[1]), float.Parse(w[2], CultureInfo.InvariantCulture));
						break;
					case "set":
						Set(Find(w[1]), w[2]);
						Frames(1);
						break;
					case "key":
						// The key is named as a KeyCode member, matched case-sensitively by
						// Enum.Parse.
						Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
						Frames(1);
						break;
					case "wait":
						Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
						break;
					case "show":
						Show(w.Count > 1 ? Find(w[1]) : null);
						break;
					case "where":
						Vector3 at = FindNumbered(w[1]).transform.position;
						// Coordinates print with three decimals in invariant culture, so a
						// position of (1.5, -2) prints as 1.500 -2.000.
						output.WriteLine(w[1] + " at " + at.x.ToString("f3", CultureInfo.InvariantCulture) + " " + at.y.ToString("f3", CultureInfo.InvariantCulture));
						break;
					case "press":
						Press(w[1]);
						break;
					default:
						output.WriteLine("unknown command: " + w[0]);
						break;
				}
			}
			catch (HostException e)
			{
				output.WriteLine(e.Message);
			}
			catch (ArgumentOutOfRangeException)
			{
				output.WriteLine("missing words in: " + line);
			}
			catch (FormatException)
			{
				output.WriteLine("not a number in: " + line);
			}
		}

		internal class HostException : Exception
		{
			internal HostException(string message) : base(message)
			{
			}
		}

		/// <summary>
		/// A miss becomes a HostException, which Execute prints instead of failing.
		/// </summary>
		internal static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null)
				throw new HostException("no active object at " + path);
			return go;
		}

		// What a tap at PATH reaches: the first object of that path that can be tapped, as several may share a name;
		// PATH#N names one of them.
		static GameObject FindTappable(string path)
		{
			// A # anywhere sends the path to FindNumbered. Without one, the first object at the
			// path with an enabled collider wins. If none has one, Find's object is returned, so
			// Click can report it as not clickable.
			if (path.Contains("#"))
				return FindNumbered(path);
			foreach (GameObject go in GameObject.FindAll(path))
				if (Clickable(go))
					return go;
			return Find(path);
		}

		// PATH#N: the Nth (from 1) of the active objects at PATH, in the order show lists them; a PATH without # is
		// found as by Find.
		static GameObject FindNumbered(string path)
		{
			// The last # separates the path from the number, so a name that itself contains #
			// still works when a number follows.
			int hash = path.LastIndexOf('#');
			if (hash < 0)
				return Find(path);
			HashSet<GameObject> named = new HashSet<GameObject>(GameObject.FindAll(path.Substring(0, hash)));
			int n = int.Parse(path.Substring(hash + 1), CultureInfo.InvariantCulture);
			// Counting follows the show order: with two active Buttons, Button#2 is the second one
			// show lists. An N of 0 or less never reaches 0 and ends in the HostException.
			foreach ((GameObject go, _) in Listed())
				if (named.Contains(go) && --n == 0)
					return go;
			throw new HostException("no active object at " + path);
		}

		// The active objects of every tree, as show lists them, each with its depth.
		static IEnumerable<(GameObject go, int depth)> Listed()
		{
			// Only objects without a parent start a tree; their children come through the
			// recursive overload.
			foreach (GameObject root in Engine.ActiveObjects())
				if (root.transform.parent == null)
					foreach ((GameObject go, int depth) listed in Listed(root, 0))
						yield return listed;
		}

		// An active object and the active objects under it, as show lists them, each with its depth.
		static IEnumerable<(GameObject go, int depth)> Listed(GameObject go, int depth)
		{
			// An inactive object hides its whole subtree, because nothing below it is yielded.
			// Objects come depth-first, each before its children, and children in transform order.
			if (!go.activeInHierarchy)
				yield break;
			yield return (go, depth);
			foreach (Transform child in go.transform)
				foreach ((GameObject go, int depth) under in Listed(child.gameObject, depth + 1))
					yield return under;
		}

		// A click on a button wired to the handler: the argument is read as the handler's parameter asks.
		internal void Send(GameObject target, string method, string arg)
		{
			// Every MonoBehaviour on the target is searched for the handler. If several have it,
			// the last one with a single parameter sets the type the argument is read as.
			Type parameter = null;
			bool found = false;
			foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = Engine.FindMessage(mb.GetType(), method);
				if (m == null)
					continue;
				found = true;
				if (m.GetParameters().Length == 1)
					parameter = m.GetParameters()[0].ParameterType;
			}
			if (!found)
				throw new HostException("no handler " + method + " on " + target.name);
			object value = null;
			GameObject argObject = null;
			if (arg != null)
			{
				// The argument is read by that parameter type. GameObject gives the object at that
				// path, and a Component type gives that object's first component of the type.
				// string passes the text as it is. float and int take the parsed number, with int
				// truncating 2.7 to 2. With no known type a number goes as a double, and text that
				// is no number stays a string.
				if (parameter != null && (parameter == typeof(GameObject) || typeof(Component).IsAssignableFrom(parameter)))
				{
					argObject = Find(arg);
					value = parameter == typeof(GameObject) ? (object)argObject : argObject.GetComponent<Component>() == null ? null : FindComponent(argObject, parameter);
				}
				else if (parameter == typeof(string))
					value = arg;
				else
				{
					double number;
					if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
						value = parameter == typeof(float) ? (object)(float)number : parameter == typeof(int) ? (object)(int)number : number;
					else
						value = arg;
				}
			}
			// The object named by the argument, or else the target, is NGUI's current toggle or
			// popup while the message is sent.
			Current(argObject ?? target, () =>
			{
				if (arg == null)
					target.SendMessage(method);
				else
					target.SendMessage(method, value);
			});
		}

		static object FindComponent(GameObject go, Type type)
		{
			foreach (Component c in go.GetComponents<Component>())
				if (type.IsInstanceOfType(c))
					return c;
			throw new HostException(go.name + " has no " + type.Name);
		}

		// Sets NGUI's current toggle or popup list around a callback, as NGUI does.
		internal static void Current(GameObject source, Action action)
		{
			// A UIToggle on the source is switched on with Set(true, false) before it becomes
			// current. The previous current toggle and popup list are put back in finally, even
			// when the callback throws.
			UIToggle toggle = source.GetComponent<UIToggle>();
			UIPopupList popup = source.GetComponent<UIPopupList>();
			UIToggle oldToggle = UIToggle.current;
			UIPopupList oldPopup = UIPopupList.current;
			if (toggle != null)
			{
				toggle.Set(true, false);
				UIToggle.current = toggle;
			}
			if (popup != null)
				UIPopupList.current = popup;
			try
			{
				action();
			}
			finally
			{
				UIToggle.current = oldToggle;
				UIPopupList.current = oldPopup;
			}
		}

		/// <summary>
		/// Tappable means having a Collider that is enabled.
		/// </summary>
		static bool Clickable(GameObject go)
		{
			Collider collider = go.GetComponent<Collider>();
			return collider != null && collider.enabled;
		}

		internal void Click(GameObject go)
		{
			if (!Clickable(go))
				throw new HostException(go.name + " can't be clicked");
			// A tap is replayed as press down, release, then click. DontRequireReceiver lets
			// objects without those handlers take it silently.
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		internal void Hold(GameObject go, float seconds)
		{
			if (!Clickable(go))
				throw new HostException(go.name + " can't be clicked");
			// The finger stays on the object: NGUI's camera keeps it as the hovered object until the release.
			UICamera.hoveredObject = go;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			// Wait steps frames while the press is held, so a 1 s hold spans 30 frames, and the
			// release gets one more frame after it.
			Wait(seconds);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			UICamera.hoveredObject = null;
			Frames(1);
		}

		/// <summary>
		/// Sets the value directly without stepping; Execute's set steps one frame afterwards. The
		/// popup list is checked first, so an object with both takes the popup path.
		/// </summary>
		internal void Set(GameObject go, string value)
		{
			UIPopupList popup = go.GetComponent<UIPopupList>();
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (popup != null)
			{
				// A tap can choose only an item the popup offers.
				if (!popup.items.Contains(value))
					throw new HostException(go.name + " offers no " + value);
				popup.value = value;
			}
			else if (bar != null)
				bar.value = float.Parse(value, CultureInfo.InvariantCulture);
			else
				throw new HostException(go.name + " is no popup list or slider");
		}

		/// <summary>
		/// With no root, every tree is listed and then the OnGUI lines; with a root, only its
		/// subtree is listed. Bracketed OnGUI items are buttons and print as they are, while other
		/// items are quoted.
		/// </summary>
		internal void Show(GameObject root)
		{
			foreach ((GameObject go, int depth) in root != null ? Listed(root, 0) : Listed())
				ShowLine(go, depth);
			if (root == null)
				foreach (string item in GUILayout.shown)
					output.WriteLine("OnGUI " + (item.StartsWith("[") ? item : "\"" + item + "\""));
		}

		// A tap on a button that a script draws in OnGUI (GUILayout.Button with that text).
		internal void Press(string text)
		{
			// Buttons are recorded in GUILayout.shown wrapped in brackets, so only a drawn button
			// can be pressed. pressed holds its text for exactly one frame and is cleared after
			// it.
			if (!GUILayout.shown.Contains("[" + text + "]"))
				throw new HostException("no OnGUI button " + text);
			GUILayout.pressed = text;
			Frames(1);
			GUILayout.pressed = null;
		}

		void ShowLine(GameObject go, int depth)
		{
			StringBuilder sb = new StringBuilder();
			// Two spaces per depth, then the name, label text in quotes, sprite name in angle
			// brackets and the button state. An object OK at depth 1 with label Yes and an enabled
			// button prints as   OK "Yes" [on].
			sb.Append(' ', depth * 2).Append(go.name);
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
				sb.Append(" \"").Append(label.text).Append('"');
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
				sb.Append(" <").Append(sprite.spriteName).Append('>');
			UIButton button = go.GetComponent<UIButton>();
			if (button != null)
				sb.Append(button.isEnabled ? " [on]" : " [off]");
			output.WriteLine(sb.ToString());
		}
	}
}
