// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the object
// model that the scripts run on, with Unity's null semantics for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Object keeps Unity's null rules. GameObject owns its Transform and component list and calls
	/// Engine when it is created, activated or given a component. MonoBehaviour hands its
	/// coroutines to Engine to run.
	/// </summary>
	public class Object
	{
		static int nextId;

		[NonSerialized] internal readonly int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name = string.Empty;

		public virtual string name
		{
			get => _name;
			set => _name = value;
		}

		/// <summary>A destroyed object compares equal to null, as in Unity.</summary>
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object o) => o != null;

		/// <summary>
		/// Unity returns the name followed by the type in parentheses; this returns the name alone.
		/// </summary>
		public override string ToString() => name;

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Clone(original, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)Engine.Clone(original, position, rotation);

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				Engine.pendingDestroy.Add(obj);
			}
		}

		/// <summary>Takes effect at the end of the first frame that is that many scaled seconds later.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (obj != null)
			{
				Engine.delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					T c = go.GetComponent<T>();
					if (c != null) return c;
				}
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					list.AddRange(go.GetComponents<T>());
				}
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool asset;
		bool active = true;

		public Transform transform { get; }

		public GameObject gameObject => this;

		/// <summary>
		/// Unity throws when a tag that is not in its tag list is set; here any string is kept.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool scene)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			if (scene)
			{
				Engine.Register(this);
			}
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			// Switching an object off calls nothing here, whereas Unity sends OnDisable to its
			// enabled scripts.
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
			{
				Engine.Activated(this);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T t) return t;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		/// <summary>This object and its active descendants, depth first.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, list);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Serializer.FillDefaults(c);
			if (inScene)
			{
				Engine.RegisterComponent(c);
				if (activeInHierarchy && !Engine.building)
				{
					Engine.Awaken(c);
				}
			}
			return c;
		}

		/// <summary>
		/// Unity throws for a tag that is not defined; here such a tag finds nothing and gives
		/// null.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
			}
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject => go;

		public Transform transform => go.transform;

		public string tag
		{
			get => go.tag;
			set => go.tag = value;
		}

		public override string name
		{
			get => go.name;
			set => go.name = value;
		}

		public T GetComponent<T>() => go.GetComponent<T>();

		public T[] GetComponents<T>() => go.GetComponents<T>();

		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();

		/// <summary>Called when the component's object becomes active in the scene.</summary>
		internal virtual void OnSceneAwake() { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				// Disabling sends nothing here, while Unity calls OnDisable when a script goes
				// from enabled to disabled.
				if (_enabled == value) return;
				_enabled = value;
				if (value && this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy)
				{
					Engine.Send(mb, "OnEnable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		/// <summary>Runs the routine to its first yield at once; it goes on each frame until it ends or its object goes.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			Engine.Resume(c);
			if (!c.done)
			{
				Engine.coroutines.Add(c);
			}
			return c;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;
		internal object waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	/// <summary>
	/// Unity's AddComponent also adds the named type when it is missing; here the type is dropped,
	/// so nothing is added for it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
