// Stand-in for UnityEngine.Events and UnityEngine.EventSystems: events with the listeners the
// inspector sets (persistent, copied with their object) and those added by code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		protected List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

		/// <summary>What the inspector would set: a method of an object, called by name.</summary>
		public void AddPersistentListener(Object target, string methodName) =>
			persistent.Add(new KeyValuePair<Object, string>(target, methodName));

		/// <summary>The listeners added by code are not copied.</summary>
		internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (var p in persistent)
			{
				copy.persistent.Add(new KeyValuePair<Object, string>(map.TryGetValue(p.Key, out Object m) ? m : p.Key, p.Value));
			}
			return copy;
		}

		protected void InvokePersistent(object arg, bool hasArg)
		{
			foreach (var p in persistent.ToArray())
			{
				if (p.Key == null) continue;
				MethodInfo method = null;
				foreach (MethodInfo m in p.Key.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
				{
					if (m.Name != p.Value) continue;
					int n = m.GetParameters().Length;
					if (n == 0 || (n == 1 && hasArg)) { method = m; if (n == 1) break; }
				}
				if (method == null) continue;
				try
				{
					method.Invoke(p.Key, method.GetParameters().Length == 1 ? new[] { arg } : null);
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException ?? e;
				}
			}
		}
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => listeners.Add(call);

		public void RemoveAllListeners() => listeners.Clear();

		public void Invoke()
		{
			InvokePersistent(null, false);
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => listeners.Add(call);

		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0, true);
			foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Loads over a few frames, its progress rising; at the end of the last one the scene is unloaded
		/// and the one player/ registered under that name is built.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAtEndOfFrame(sceneName);
	}
}
