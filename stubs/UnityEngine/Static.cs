// Stand-in for the engine's static services (Application, Time, Debug, PlayerPrefs, Resources, Input, Screen,
// SystemInfo, settings, movies, immediate-mode GUI) and its small enums and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Portuguese = 28,
		Russian = 30,
		ChineseSimplified = 40,
		ChineseTraditional = 41
	}

	public enum KeyCode
	{
		Escape = 27,
		JoystickButton1 = 331
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput = 1
	}

	public enum FullScreenMovieScalingMode
	{
		AspectFill = 2
	}

	public enum RuntimeInitializeLoadType
	{
		SubsystemRegistration = 4
	}

	public enum EventType
	{
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		internal RuntimeInitializeLoadType loadType;

		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
		{
			this.loadType = loadType;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class TooltipAttribute : Attribute
	{
		/// <summary>
		/// The text is dropped, unlike Unity, which keeps it in the attribute's tooltip field.
		/// </summary>
		public TooltipAttribute(string tooltip)
		{
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>
	/// Empty here, unlike Unity, where this class is abstract, exposes keepWaiting and is itself an
	/// IEnumerator.
	/// </summary>
	public class CustomYieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal float seconds;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool isDone;
	}

	public static class Application
	{
		public static string dataPath
		{
			get { return Path.Combine(Engine.dataFolder, "Assets"); }
		}

		public static string persistentDataPath
		{
			get { return Path.Combine(Engine.dataFolder, "persistent"); }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static RuntimePlatform platform
		{
			get { return Engine.platform; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return Engine.systemLanguage; }
		}

		public static string bundleIdentifier
		{
			get { return Engine.bundleIdentifier; }
		}

		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadLevel(name);
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public static class Time
	{
		static float scale = 1f;
		static float delta;
		static float unscaledDelta;
		static float scaledTime;
		static float realtime;

		internal static void Reset()
		{
			scale = 1f;
			delta = unscaledDelta = scaledTime = realtime = 0f;
		}

		internal static void Advance(float dt)
		{
			unscaledDelta = dt;
			delta = dt * scale;
			realtime += dt;
			scaledTime += delta;
		}

		public static float deltaTime
		{
			get { return delta; }
		}

		public static float time
		{
			get { return scaledTime; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static float unscaledDeltaTime
		{
			get { return unscaledDelta; }
		}

		internal static float realtimeSinceStartup
		{
			get { return realtime; }
		}
	}

	public static class Debug
	{
		internal static TextWriter output = Console.Out;

		public static void Log(object message)
		{
			output.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			output.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogError(object message)
		{
			output.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}
	}

	// Kept in one file in the data folder, written at each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get { return Path.Combine(Engine.dataFolder, "PlayerPrefs.txt"); }
		}

		internal static void Reset()
		{
			values = null;
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null)
					return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3)
							continue;
						string key = Uri.UnescapeDataString(p[1]), text = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i")
							values[key] = int.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
						else if (p[0] == "f")
							values[key] = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
						else
							values[key] = text;
					}
				}
				return values;
			}
		}

		static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(text)).Append('\n');
			}
			Directory.CreateDirectory(Engine.dataFolder);
			File.WriteAllText(FilePath, sb.ToString());
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		// A key of another type reads as the default, as in the engine.
		public static int GetInt(string key)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static float GetFloat(string key)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : 0f;
		}

		public static string GetString(string key)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			// Unity keeps changes in memory until PlayerPrefs.Save or a normal quit instead of
			// writing on every set.
			Save();
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}
	}

	// Registered objects (the start's prefabs), else a TextAsset from a file under Resources/ beside the program,
	// else, for art and sound, a blank placeholder of the asked type named after the path.
	public static class Resources
	{
		internal static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Reset()
		{
			loaded.Clear();
			registered.Clear();
		}

		internal static void Register(string path, Func<Object> make)
		{
			registered[path] = make;
			loaded.Remove(path);
		}

		public static Object Load(string path)
		{
			Object found = Find(path);
			if (found == null && path.StartsWith("Sound/"))
				found = Placeholder(path, typeof(AudioClip));
			return found;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Find(path);
			if (found != null)
				return systemTypeInstance.IsInstanceOfType(found) ? found : null;
			// Unity returns null when nothing exists at the path; here any type gets a
			// placeholder.
			return Placeholder(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Find(path) as T;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is freed and the cache of loaded objects is kept, while Unity frees
			// unreferenced assets before the operation completes.
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}

		static Object Find(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o))
				return o;
			Func<Object> make;
			if (registered.TryGetValue(path, out make))
				o = make();
			else
				o = TextAsset.FromFile(folder, path);
			if (o != null)
				loaded[path] = o;
			return o;
		}

		static Object Placeholder(string path, Type type)
		{
			Object o;
			if (typeof(Component).IsAssignableFrom(type))
				o = Engine.Prefab(() => new GameObject(path)).AddComponent(type);
			else if (type == typeof(GameObject))
				o = Engine.Prefab(() => new GameObject(path));
			else
				o = (Object)Activator.CreateInstance(type, true);
			o.name = path;
			loaded[path] = o;
			return o;
		}
	}

	internal static class GameObjectExtensions
	{
		internal static Component AddComponent(this GameObject go, Type type)
		{
			return Engine.AddComponent(go, type);
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		internal static void Reset()
		{
			down.Clear();
			up.Clear();
			pressed.Clear();
		}

		// The start's key press: down this frame, up the next.
		internal static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		internal static void BeginFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}
	}

	public static class Screen
	{
		public static int width
		{
			// Fixed size, where Unity reports the real window or display size.
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return Environment.MachineName; }
		}

		public static string deviceUniqueIdentifier
		{
			// Unity gives a hardware-derived hash instead of machine and user names.
			get { return Environment.MachineName + "-" + Environment.UserName; }
		}
	}

	public static class QualitySettings
	{
		internal static int level;

		public static void SetQualityLevel(int index)
		{
			level = index;
		}
	}

	// There is no video output: a movie plays nothing and returns at once.
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Movie: " + path);
			return true;
		}

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return PlayFullScreenMovie(path, bgColor, controlMode);
		}
	}

	public sealed class GUILayoutOption
	{
	}

	// Immediate-mode GUI of the SDK test scenes: labels are kept for the start to show, and a button reports the
	// press that the start made on its text.
	public static class GUILayout
	{
		internal static readonly List<string> shown = new List<string>();
		internal static string pressed;

		public static void Label(string text, params GUILayoutOption[] options)
		{
			// Works outside OnGUI too, unlike Unity, which throws when GUI functions are called
			// from elsewhere.
			shown.Add(text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			shown.Add("[" + text + "]");
			if (pressed != text)
				return false;
			pressed = null;
			return true;
		}

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}
	}
}
