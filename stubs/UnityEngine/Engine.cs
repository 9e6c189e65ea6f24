// Stand-in for the Unity player loop: the scene's objects, the frame (Start, triggers, Update,
// coroutines, LateUpdate, destroys), messages called by name, Instantiate's cloning and scene loading.
// player/ drives it: it registers the scenes, builds prefabs as assets and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool building;
		static string nextScene;
		static AsyncOperation nextSceneOperation;
		static int loadingFrames;

		/// <summary>How many frames an asynchronous load takes, as Unity's takes a few.</summary>
		const int LoadFrames = 10;

		/// <summary>Where the stand-ins print what the player would see or hear.</summary>
		public static TextWriter output = Console.Out;

		/// <summary>The scene that was built last.</summary>
		public static string sceneName { get; private set; } = string.Empty;

		/// <summary>Set by Application.Quit; player/ stops when it sees it.</summary>
		public static bool quitRequested { get; internal set; }

		public static void Print(string line) => output.WriteLine(line);

		/// <summary>Every live object of the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed) yield return go;
			}
		}

		/// <summary>The scene's colliders that are enabled on active objects.</summary>
		internal static IEnumerable<Collider> SceneColliders()
		{
			foreach (Collider c in colliders.ToArray())
			{
				if (c.Live) yield return c;
			}
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>
		/// Makes a template object: an asset that runs no message and that no search sees. Children
		/// parented to it become part of the asset; only its clones live in the scene.
		/// </summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go.asset = true;
			return go;
		}

		/// <summary>Unloads the scene and builds the one registered under that name at once.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Print("error: Scene '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			Unload();
			sceneName = name;
			// As a scene loads, every object gets Awake once all of them have their settings.
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					foreach (Component c in go.components.ToArray()) Awaken(c);
				}
			}
			Print("scene: " + name);
		}

		internal static AsyncOperation LoadSceneAtEndOfFrame(string name)
		{
			AsyncOperation op = new AsyncOperation();
			if (!scenes.ContainsKey(name))
			{
				Print("error: Scene '" + name + "' couldn't be loaded because it has not been registered");
				return op;
			}
			nextScene = name;
			nextSceneOperation = op;
			loadingFrames = 0;
			return op;
		}

		#region frame

		/// <summary>One frame of 1/30 s of unscaled time.</summary>
		public static void RunFrame()
		{
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;

			RunStarts();
			// Physics comes before Update, as Unity's fixed step does, so a new object has had Start first.
			Physics.StepTriggers();
			foreach (MonoBehaviour b in updaters.ToArray())
			{
				if (Ready(b)) Send(b, "Update");
			}
			RunCoroutines();
			foreach (MonoBehaviour b in lateUpdaters.ToArray())
			{
				if (Ready(b)) Send(b, "LateUpdate");
			}
			EndOfFrame();
		}

		static bool Ready(MonoBehaviour b) => b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in pendingStart.ToArray())
				{
					if (b.destroyed || b.started)
					{
						pendingStart.Remove(b);
					}
					else if (b.enabled && b.gameObject.activeInHierarchy)
					{
						b.started = true;
						pendingStart.Remove(b);
						any = true;
						object r = Send(b, "Start");
						if (r is IEnumerator routine)
						{
							b.StartCoroutine(routine);
						}
					}
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				bool due;
				if (c.waitFor is Coroutine other) due = other.done;
				else if (c.waitFor is AsyncOperation op) due = op.isDone;
				else due = Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime;
				if (due) Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Resume(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				c.done = true;
				Report(e, c.owner.GetType().Name);
				return;
			}
			object y = c.routine.Current;
			c.waitFor = y is Coroutine || y is AsyncOperation ? y : null;
			c.resumeFrame = Time.frameCount + 1;
			c.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}

		static void EndOfFrame()
		{
			for (int i = delayedDestroy.Count - 1; i >= 0; i--)
			{
				if (Time.time >= delayedDestroy[i].Value)
				{
					pendingDestroy.Add(delayedDestroy[i].Key);
					delayedDestroy.RemoveAt(i);
				}
			}
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list)
				{
					DestroyNow(o);
				}
			}
			if (nextScene != null && ++loadingFrames < LoadFrames)
			{
				nextSceneOperation.progress = 0.9f * loadingFrames / LoadFrames;
			}
			else if (nextScene != null)
			{
				string name = nextScene;
				AsyncOperation op = nextSceneOperation;
				nextScene = null;
				LoadScene(name);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		#endregion

		#region messages

		/// <summary>Calls a script's message by name, private too; an exception is printed and the frame goes on.</summary>
		internal static object Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), message, args.Length);
			if (m == null) return null;
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e, b.GetType().Name + "." + message);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == argCount)
						{
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		/// <summary>Prints an exception as Unity's console would show it.</summary>
		public static void Report(Exception e, string where)
		{
			Print("error: " + e.GetType().Name + ": " + e.Message + " (" + where + ")");
		}

		/// <summary>Sends a message to every script of an object, enabled or not, as trigger messages go.</summary>
		internal static void SendToAll(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && b.awoken && !b.destroyed && !go.destroyed)
				{
					Send(b, message, arg);
				}
			}
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour b)
			{
				Send(b, "Awake");
				if (b.enabled && !b.destroyed) Send(b, "OnEnable");
			}
			else
			{
				c.OnSceneAwake();
			}
		}

		#endregion

		#region registry

		internal static void Register(GameObject go)
		{
			if (go.inScene) return;
			go.inScene = true;
			objects.Add(go);
			foreach (Component c in go.components)
			{
				RegisterComponent(c);
			}
		}

		internal static void RegisterComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (FindMethod(b.GetType(), "Update", 0) != null) updaters.Add(b);
				if (FindMethod(b.GetType(), "LateUpdate", 0) != null) lateUpdaters.Add(b);
				pendingStart.Add(b);
			}
			else if (c is Collider col)
			{
				colliders.Add(col);
			}
		}

		static void Unregister(GameObject go)
		{
			if (!go.inScene) return;
			go.inScene = false;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				UnregisterComponent(c);
			}
		}

		static void UnregisterComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				updaters.Remove(b);
				lateUpdaters.Remove(b);
				pendingStart.Remove(b);
			}
			else if (c is Collider col)
			{
				colliders.Remove(col);
			}
		}

		/// <summary>A child parented into a prefab becomes part of the asset; one taken out of it joins the scene.</summary>
		internal static void Reparented(GameObject go, bool wasActive)
		{
			bool asset = go.transform.root.gameObject.asset;
			foreach (GameObject g in Hierarchy(go))
			{
				if (asset) Unregister(g);
				else Register(g);
			}
			if (!asset && !wasActive && go.activeInHierarchy)
			{
				Activated(go);
			}
		}

		internal static void Activated(GameObject go)
		{
			if (!go.inScene) return;
			foreach (GameObject g in Hierarchy(go))
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!c.awoken) Awaken(c);
					else if (!(c is MonoBehaviour)) c.OnSceneAwake();
					else if (((MonoBehaviour)c).enabled) Send((MonoBehaviour)c, "OnEnable");
				}
			}
		}

		internal static List<GameObject> Hierarchy(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			void Walk(GameObject g)
			{
				list.Add(g);
				foreach (Transform t in g.transform.children.ToArray()) Walk(t.gameObject);
			}
			Walk(root);
			return list;
		}

		#endregion

		#region destroy

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				List<GameObject> all = Hierarchy(go);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components.ToArray())
					{
						if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
					}
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				foreach (GameObject g in all)
				{
					Unregister(g);
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
				UnregisterComponent(c);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
			{
				o.destroyed = true;
			}
		}

		/// <summary>Every scene object is destroyed, each script getting OnDestroy first.</summary>
		static void Unload()
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour b && b.awoken && !b.destroyed && !go.destroyed) Send(b, "OnDestroy");
				}
			}
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				go.inScene = false;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			updaters.Clear();
			lateUpdaters.Clear();
			pendingStart.Clear();
			colliders.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			delayedDestroy.Clear();
			Physics.ClearTriggers();
		}

		#endregion

		#region instantiate

		/// <summary>
		/// Clones the whole hierarchy and every component; references into the original hierarchy point
		/// at the clone's own objects, others stay, and arrays and lists are copied.
		/// </summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
			if (source == null)
			{
				throw new ArgumentException("Only objects and components can be instantiated here.");
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneObject(source, null, map);
			root.name = source.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (var pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					Serializer.Copy(from, (Component)pair.Value, map);
				}
			}
			List<GameObject> all = Hierarchy(root);
			foreach (GameObject g in all) Register(g);
			foreach (GameObject g in all)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) Awaken(c);
			}
			return map[original];
		}

		static GameObject CloneObject(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject to = new GameObject(from.name, false);
			to.tag = from.tag;
			to.layer = from.layer;
			if (!from.activeSelf) to.SetActive(false);
			map[from] = to;
			map[from.transform] = to.transform;
			if (parent != null)
			{
				to.transform.Attach(parent);
			}
			to.transform.localPosition = from.transform.localPosition;
			to.transform.localRotation = from.transform.localRotation;
			to.transform.localScale = from.transform.localScale;
			foreach (Component c in from.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = to;
				to.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.transform.children)
			{
				CloneObject(child.gameObject, to.transform, map);
			}
			return to;
		}

		#endregion
	}

	/// <summary>What Unity's serializer does for the scripts: the fields it keeps, copies and fills.</summary>
	internal static class Serializer
	{
		static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>A script's public and [SerializeField] fields; every field of a stand-in component.</summary>
		static List<FieldInfo> Fields(Type type)
		{
			if (cache.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			bool script = type.Assembly != typeof(Object).Assembly;
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					if (script && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					list.Add(f);
				}
			}
			cache[type] = list;
			return list;
		}

		/// <summary>A new script's null arrays, lists and strings become empty ones.</summary>
		internal static void FillDefaults(Component c)
		{
			if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Object).Assembly) return;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, string.Empty);
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		internal static void Copy(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				f.SetValue(to, Map(f.GetValue(from), map));
			}
			if (from is MonoBehaviour fb)
			{
				((Behaviour)to).enabled = fb.enabled;
			}
		}

		internal static object Map(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
					return copy;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList list = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) list.Add(Map(e, map));
					return list;
				case Events.UnityEventBase e:
					return e.CloneFor(map);
				default:
					return v;
			}
		}
	}
}
