// Stand-in for Unity's Time, Input, PlayerPrefs, Resources, Application, CanvasGroup and Social:
// what the host gives the scripts, set here by player/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>Frames of a fixed 1/30 s; deltaTime is that times timeScale and time sums it.</summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		internal static int frameCount { get; set; }
		public static float timeScale { get; set; } = 1f;
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>The pointer and fingers, set by player/'s commands.</summary>
	public static class Input
	{
		public static Vector3 mousePosition { get; set; }

		/// <summary>Whether the left button (or finger) is held down.</summary>
		public static bool mouseButtonHeld { get; set; }

		public static Touch[] touches { get; set; } = new Touch[0];

		public static int touchCount => touches.Length;

		public static Touch GetTouch(int index) => touches[index];

		public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;

		public static float GetAxis(string axisName) => 0f;
	}

	/// <summary>
	/// Kept in one plain file, written at each change, so progress survives a restart. The
	/// PLAYERPREFS_FILE environment variable names the file; by default it is player.prefs in the
	/// working directory; naming another file reads that one from then on.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f.Length > 0 ? f : "player.prefs";

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					values = new Dictionary<string, string>();
					loadedFrom = FilePath;
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (var pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : string.Empty;

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static float GetFloat(string key) =>
			Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;

		public static void SetFloat(string key, float value) => SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	/// <summary>What player/ registered under a path; missing art comes back as a blank placeholder named after its path.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) => assets[path] = asset;

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (assets.TryGetValue(path, out Object found) && systemTypeInstance.IsInstanceOfType(found))
			{
				return found;
			}
			Object art = null;
			if (systemTypeInstance == typeof(Material)) art = new Material(path);
			else if (systemTypeInstance == typeof(Sprite)) art = new Sprite(path);
			else if (systemTypeInstance == typeof(AudioClip)) art = new AudioClip(path);
			if (art != null) assets[path] = art;
			return art;
		}
	}

	public static class Application
	{
		public static bool isEditor => false;

		public static void OpenURL(string url) => Engine.Print("open url: " + url);

		public static void Quit()
		{
			Engine.Print("quit");
			Engine.quitRequested = true;
		}
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	/// <summary>Reaches the active social platform, which GooglePlayGames' Activate sets.</summary>
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportScore(long score, string board, Action<bool> callback);
	}
}
