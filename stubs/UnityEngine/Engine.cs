// Stand-in for the engine's player loop: the component lifecycle, SendMessage, coroutines, Destroy, Instantiate and
// scene loading. Internal: the start (host/) drives it through Step and the scene builders it registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Queue<Action> posted = new Queue<Action>();
		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<Action<float>> frameHooks = new List<Action<float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static bool buildingAsset;
		static int deferWake;
		static string pendingScene;
		static AsyncOperation pendingOperation;
		internal static string loadedScene;
		internal static int frameCount;
		internal static bool quitRequested;
		internal static int exceptionCount;
		internal static RuntimePlatform platform = RuntimePlatform.Android;
		internal static string bundleIdentifier = "";
		internal static SystemLanguage systemLanguage = LanguageOf(System.Globalization.CultureInfo.CurrentUICulture.Name);
		internal static string dataFolder = System.IO.Path.GetFullPath("data");

		// The machine's language among those the engine names here; any other reads as English.
		internal static SystemLanguage LanguageOf(string culture)
		{
			if (culture.StartsWith("zh"))
				return culture.Contains("Hant") || culture.EndsWith("TW") || culture.EndsWith("HK") || culture.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
			if (culture.StartsWith("ja"))
				return SystemLanguage.Japanese;
			if (culture.StartsWith("pt"))
				return SystemLanguage.Portuguese;
			if (culture.StartsWith("ru"))
				return SystemLanguage.Russian;
			return SystemLanguage.English;
		}

		// Back to a fresh engine (the start and the tests use one per run).
		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			touching.Clear();
			UIToggle.list.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			lock (posted)
				posted.Clear();
			frameHooks.Clear();
			pendingScene = null;
			pendingOperation = null;
			loadedScene = null;
			frameCount = 0;
			quitRequested = false;
			exceptionCount = 0;
			deferWake = 0;
			buildingAsset = false;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			LTLocalization.Reset();
			GUILayout.shown.Clear();
			GUILayout.pressed = null;
			Android.JavaClasses.Reset();
		}

		internal static void Post(Action action)
		{
			lock (posted)
				posted.Enqueue(action);
		}

		internal static void Register(GameObject go)
		{
			if (!go.isAsset)
				objects.Add(go);
		}

		internal static List<GameObject> ActiveObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					list.Add(go);
			return list;
		}

		// Builds asset objects (prefabs): they are not in the scene, never wake and are only copied.
		internal static GameObject Prefab(Func<GameObject> build)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try
			{
				return build();
			}
			finally
			{
				buildingAsset = was;
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.isAsset)
			{
				behaviours.Add(mb);
				if (deferWake == 0 && go.activeInHierarchy)
					Wake(mb);
			}
			return c;
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		static void WakeTree(GameObject go)
		{
			if (go.destroyed || !go.activeSelfFlag)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Wake((MonoBehaviour)c);
			foreach (Transform child in go.transform.children.ToArray())
				WakeTree(child.gameObject);
		}

		static void SleepTree(GameObject go)
		{
			if (go.destroyed || !go.activeSelfFlag)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				StopCoroutines(mb);
				if (mb.awoken && mb.enabledFlag)
					Call(mb, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray())
				SleepTree(child.gameObject);
		}

		internal static void ActivityChanged(GameObject go, bool wasActive)
		{
			if (go.isAsset || deferWake > 0)
				return;
			bool now = go.activeInHierarchy;
			if (now && !wasActive)
				WakeTree(go);
			else if (!now && wasActive)
			{
				bool self = go.activeSelfFlag;
				go.activeSelfFlag = true;
				SleepTree(go);
				go.activeSelfFlag = self;
			}
		}

		internal static void ParentChanged(GameObject go)
		{
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || deferWake > 0 || !mb.gameObject.activeInHierarchy || b.gameObject.isAsset)
				return;
			if (mb.enabledFlag)
				Wake(mb);
			else if (mb.awoken)
				Call(mb, "OnDisable");
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!messageCache.TryGetValue(type, out cache))
				messageCache[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (cache.TryGetValue(name, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			cache[name] = found;
			return found;
		}

		static bool Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMessage(mb.GetType(), name);
			if (m == null)
				return false;
			Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { null });
			return true;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		internal static void LogException(Exception e)
		{
			exceptionCount++;
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			int receivers = 0;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed)
						continue;
					MethodInfo m = FindMessage(mb.GetType(), name);
					if (m == null)
						continue;
					receivers++;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = null;
					if (ps.Length == 1)
					{
						object arg = hasValue ? value : null;
						Type pt = ps[0].ParameterType;
						if (arg == null && pt.IsValueType)
							arg = Activator.CreateInstance(pt);
						else if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
							arg = Convert.ChangeType(arg, pt);
						args = new object[] { arg };
					}
					Invoke(mb, m, args);
				}
			}
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.routine = routine;
			c.owner = mb;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)mb)
					c.done = true;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			object current = c.routine.Current;
			c.resumeFrame = frameCount + 1;
			IEnumerator nested = current as IEnumerator;
			if (nested != null)
				current = StartCoroutine(c.owner, nested);
			WaitForSeconds wait = current as WaitForSeconds;
			if (wait != null)
				c.resumeTime = Time.time + wait.seconds;
			WaitForSecondsRealtime realtimeWait = current as WaitForSecondsRealtime;
			if (realtimeWait != null)
				c.resumeRealtime = Time.realtimeSinceStartup + realtimeWait.seconds;
			c.waitingFor = current;
		}

		static bool Ready(Coroutine c)
		{
			if (frameCount < c.resumeFrame)
				return false;
			object w = c.waitingFor;
			if (w is WaitForSeconds)
				return Time.time >= c.resumeTime;
			if (w is WaitForSecondsRealtime)
				return Time.realtimeSinceStartup >= c.resumeRealtime;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			return true;
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy)
					ActivityChanged(go, true);
				DestroyTree(go);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component c = (Component)obj;
			if (c is Transform)
			{
				DestroyNow(c.gameObject);
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.gameObject.activeInHierarchy && mb.enabledFlag && mb.awoken)
				Call(mb, "OnDisable");
			Kill(c);
			c.gameObject.components.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray())
				Kill(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Kill(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				if (mb.awoken)
					Call(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null)
				go.transform.Root().gameObject.keepOnLoad = true;
		}

		internal static AsyncOperation LoadLevel(string name)
		{
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		// Destroys every root not kept across loads, then runs the scene's builder; the scene's scripts wake after
		// all its objects exist, in the order they were made.
		internal static void LoadSceneNow(string name)
		{
			Action builder;
			if (!sceneBuilders.TryGetValue(name, out builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed)
					DestroyNow(go);
			loadedScene = name;
			int first = objects.Count;
			Build(builder);
			for (int i = first; i < objects.Count; i++)
				if (objects[i].transform.parent == null || objects.IndexOf(objects[i].transform.parent.gameObject) < first)
					WakeTree(objects[i]);
		}

		static void Build(Action builder)
		{
			deferWake++;
			try
			{
				builder();
			}
			finally
			{
				deferWake--;
			}
		}

		internal static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original is GameObject ? original as GameObject : (original as Component).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			deferWake++;
			try
			{
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				deferWake--;
			}
			copy.name = source.name + "(Clone)";
			if (copy.activeInHierarchy)
				WakeTree(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			bool was = buildingAsset;
			buildingAsset = false;
			GameObject go = new GameObject(source.name);
			buildingAsset = was;
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfFlag = source.activeSelfFlag;
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component clone = AddComponent(go, c.GetType());
				Behaviour b = clone as Behaviour;
				if (b != null)
					b.enabledFlag = ((Behaviour)c).enabledFlag;
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static readonly Assembly stubAssembly = typeof(Engine).Assembly;

		// Copies the fields the engine's serializer would: public ones of the game's types, all of the stand-ins'.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool all = t.Assembly == stubAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields marked SerializeField are skipped in the game's types, though
					// Unity copies them into the clone.
					if (f.IsNotSerialized || (!all && !f.IsPublic) || (f.IsInitOnly && !all))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			object mapped;
			if (map.TryGetValue(value, out mapped))
				return mapped;
			if (value is Object)
				return value;
			if (value is Delegate)
				return null;
			Type type = value.GetType();
			if (type.IsValueType)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				map[value] = copy;
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map));
				return list;
			}
			if (type.IsSerializable && !(value is IDictionary) && type.Assembly != typeof(object).Assembly || type.Assembly == stubAssembly)
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		// One frame: posted work, triggers, Start, Update, coroutines, LateUpdate, OnGUI, then destruction and scene loads.
		internal static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			for (;;)
			{
				Action a;
				lock (posted)
				{
					if (posted.Count == 0)
						break;
					a = posted.Dequeue();
				}
				try
				{
					a();
				}
				catch (Exception e)
				{
					LogException(e);
				}
			}
			foreach (Action<float> hook in frameHooks.ToArray())
				hook(dt);
			// This loop never sends FixedUpdate, which Unity calls on a fixed timestep ahead of
			// its physics and trigger messages.
			Triggers();
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.started && Live(mb))
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in list)
				if (mb.started && Live(mb))
					Call(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c))
					Advance(c);
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour mb in list)
				if (mb.started && Live(mb))
					Call(mb, "LateUpdate");
			GUILayout.shown.Clear();
			// OnGUI runs once a frame here; Unity calls it for each GUI event, at least a layout
			// and a repaint pass.
			foreach (MonoBehaviour mb in list)
				if (mb.started && Live(mb))
					Call(mb, "OnGUI");
			EndFrame();
			frameCount++;
		}

		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// An active trigger that overlaps another active collider (boxes from position, scale and size, in x and y)
		// sends OnTriggerEnter once, then OnTriggerStay each frame, and OnTriggerExit when they part, to both objects.
		static void Triggers()
		{
			// No Rigidbody is needed here, whereas Unity sends trigger messages only when one of
			// the two objects has one.
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed)
							colliders.Add((Collider)c);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider trigger in colliders)
			{
				if (!trigger.isTrigger)
					continue;
				foreach (Collider other in colliders)
					if (other != trigger && other.gameObject != trigger.gameObject && Overlap(trigger, other))
						now.Add((trigger, other));
			}
			foreach ((Collider, Collider) pair in now)
			{
				string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Touch(pair.Item1, pair.Item2, message);
			}
			foreach ((Collider, Collider) pair in touching)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2)
					Touch(pair.Item1, pair.Item2, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Touch(Collider trigger, Collider other, string message)
		{
			if (trigger.gameObject.activeInHierarchy)
				SendMessage(trigger.gameObject, message, other, true, SendMessageOptions.DontRequireReceiver);
			if (other.gameObject.activeInHierarchy && trigger)
				SendMessage(other.gameObject, message, trigger, true, SendMessageOptions.DontRequireReceiver);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 pa = a.transform.position, pb = b.transform.position;
			Vector3 ea = Extents(a), eb = Extents(b);
			return Math.Abs(pa.x - pb.x) <= ea.x + eb.x && Math.Abs(pa.y - pb.y) <= ea.y + eb.y;
		}

		static Vector3 Extents(Collider c)
		{
			// Rotation is ignored and any collider that is not a BoxCollider counts as a unit box;
			// Unity uses each collider's own shape and rotation.
			BoxCollider box = c as BoxCollider;
			Vector3 size = box != null ? box.size : Vector3.one;
			Vector3 s = Vector3.Scale(c.transform.lossyScale, size) * 0.5f;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabledFlag && mb.gameObject.activeInHierarchy;
		}

		internal static void EndFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue)
					DestroyNow(o);
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				LoadSceneNow(name);
				op.isDone = true;
			}
		}
	}
}
