// The player's taps and drags as typed commands (see README): each runs, then one frame runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns one typed command into pointer, slider, text or touch input on the scene, then advances
/// the engine one frame or, for wait, several. Find and ScreenPosition are also public for use
/// elsewhere.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Invariant culture makes "0.5" parse and print with a dot whatever the machine's locale. It
	/// is used by mouse, wait and slide, and by Fmt.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Run(string line)
	{
		// The verb ends at the first space, and the rest is trimmed. "click  Play " gives verb
		// "click" and rest "Play". A leading space gives an empty verb, which lands in default.
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		// Every command runs at least one frame, including failed or unknown ones. Only wait asks
		// for more.
		int frames = 1;
		// This marks that this command set touches, so they can be wiped after the frame.
		bool pinch = false;
		switch (verb)
		{
			case "look":
				if (rest.Length == 0) Look();
				else LookAt(rest);
				break;
			case "click":
				// Click sends both pointer events and then the Button or Toggle action. Press and
				// release each send one pointer event and never the action.
				Tap(rest, true, true, true);
				break;
			case "press":
				Tap(rest, true, false, false);
				break;
			case "release":
				Tap(rest, false, true, false);
				break;
			case "mouse":
				// RemoveEmptyEntries tolerates extra spaces. There must be exactly two numbers:
				// "mouse 100 200" puts the pointer at (100, 200, 0).
				string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, inv, out float x) && float.TryParse(xy[1], NumberStyles.Float, inv, out float y))
					Input.mousePosition = new Vector3(x, y, 0);
				else Engine.Print("usage: mouse X Y");
				break;
			case "aim":
				// Aim only uses active objects. The position it sets is what the next press,
				// release or click carries in its PointerEventData.
				GameObject target = Find(rest, true);
				if (target != null) Input.mousePosition = ScreenPosition(target);
				break;
			case "slide":
			case "type":
				SetValue(verb, rest);
				break;
			case "pinch":
				pinch = rest == "in" || rest == "out";
				if (pinch) Pinch(rest == "out");
				else Engine.Print("usage: pinch in | pinch out");
				break;
			case "wait":
				// Seconds become whole frames. With a 0.02 s frame, "wait 1" runs 50 frames.
				// Math.Max keeps zero or negative waits at one frame.
				if (float.TryParse(rest, NumberStyles.Float, inv, out float seconds)) frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
				else Engine.Print("usage: wait SECONDS");
				break;
			default:
				Engine.Print("unknown command: " + verb + " (look, click, press, release, mouse, aim, slide, type, pinch, wait, quit)");
				break;
		}
		// The loop stops early once a frame sets Engine.quitRequested.
		for (int i = 0; i < frames && !Engine.quitRequested; i++)
		{
			Engine.RunFrame();
			// Clearing touches after the first frame makes the pinch last exactly one frame.
			if (pinch) Input.touches = new Touch[0];
		}
	}

	/// <summary>The newest object of that name (or path A/B), active ones first.</summary>
	public static GameObject Find(string name, bool activeOnly)
	{
		// "A/B/C" matches a scene object named A, then resolves "B/C" below it with
		// Transform.Find. A plain name matches the object itself.
		string[] parts = name.Split('/');
		GameObject active = null, any = null;
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (go.name != parts[0]) continue;
			GameObject found = go;
			if (parts.Length > 1)
			{
				Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
				if (t == null) continue;
				found = t.gameObject;
			}
			// The last match in SceneObjects order wins, separately for any match and for active
			// ones.
			any = found;
			if (found.activeInHierarchy) active = found;
		}
		// An active match is preferred. An inactive one is returned only when activeOnly is false.
		// Otherwise the result is null after a printed message.
		GameObject result = active ?? (activeOnly ? null : any);
		if (result == null) Engine.Print("nothing " + (activeOnly ? "active " : string.Empty) + "is named " + name);
		return result;
	}

	/// <summary>
	/// An object counts as UI when the root of its hierarchy has the canvas's name.
	/// </summary>
	static bool IsUI(GameObject go) => go.transform.root.gameObject.name == Scenes.CanvasName;

	/// <summary>Where an object shows on the screen: UI is laid out in screen pixels, the world through the camera.</summary>
	public static Vector3 ScreenPosition(GameObject go)
	{
		Vector3 p = go.transform.position;
		// UI positions are already screen pixels. Without a main camera, the world x and y are
		// used unchanged. z is dropped either way, so the result can serve as a mouse position.
		if (IsUI(go) || Camera.main == null) return new Vector3(p.x, p.y, 0);
		Vector3 s = Camera.main.WorldToScreenPoint(p);
		return new Vector3(s.x, s.y, 0);
	}

	static void Guard(string what, Action action)
	{
		try
		{
			// Exceptions go to Engine.Report tagged with what, so one failing handler does not
			// abort the command or the remaining handlers.
			action();
		}
		catch (Exception e)
		{
			Engine.Report(e, what);
		}
	}

	/// <summary>The enabled component of that kind on the object or its nearest parent, else on its first active child that has one.</summary>
	static T Handler<T>(GameObject go) where T : class
	{
		// The search walks from the object up to its root, and the nearest enabled match wins.
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T h = Enabled<T>(t.gameObject);
			if (h != null) return h;
		}
		// GetComponentsInChildren includes the object itself and skips inactive children. A
		// component that is not a Behaviour has no enabled flag and counts as enabled.
		foreach (T h in go.GetComponentsInChildren<T>())
		{
			if (!(h is Behaviour b) || b.enabled) return h;
		}
		return null;
	}

	static T Enabled<T>(GameObject go) where T : class
	{
		foreach (T h in go.GetComponents<T>())
		{
			if (!(h is Behaviour b) || b.enabled) return h;
		}
		return null;
	}

	static void Tap(string name, bool down, bool up, bool click)
	{
		GameObject go = Find(name, true);
		if (go == null) return;
		// The event carries the current pointer position, so use mouse or aim first for the
		// handlers to see the intended spot.
		PointerEventData data = new PointerEventData { position = Input.mousePosition };
		if (down)
		{
			// The held flag is set before the down handlers run and cleared before the up
			// handlers, so each set of handlers sees the matching state.
			Input.mouseButtonHeld = true;
			Pointer<IPointerDownHandler>(go, name + " pointer down", h => h.OnPointerDown(data));
		}
		if (up)
		{
			Input.mouseButtonHeld = false;
			Pointer<IPointerUpHandler>(go, name + " pointer up", h => h.OnPointerUp(data));
		}
		if (click)
		{
			// A Button wins over a Toggle, and only an interactable one acts. Setting a Toggle's
			// isOn raises its onValueChanged.
			Button button = Handler<Button>(go);
			Toggle toggle = Handler<Toggle>(go);
			if (button != null && button.interactable) Guard("click " + name, () => button.onClick.Invoke());
			else if (toggle != null && toggle.interactable) Guard("click " + name, () => toggle.isOn = !toggle.isOn);
		}
	}

	/// <summary>Every handler of that kind on the object that takes the event.</summary>
	static void Pointer<T>(GameObject go, string what, Action<T> call) where T : class
	{
		// Only the object owning the nearest handler is used. Every T on it is called, each
		// guarded, including disabled ones, since GetComponents does not filter.
		if (Handler<T>(go) is Component owner)
		{
			foreach (T h in owner.gameObject.GetComponents<T>()) Guard(what, () => call(h));
		}
	}

	static void SetValue(string verb, string rest)
	{
		// The last space splits name from value, so names may hold spaces but values may not.
		// "slide Music Volume 0.5" targets "Music Volume" with 0.5.
		int last = rest.LastIndexOf(' ');
		if (last < 0)
		{
			Engine.Print("usage: " + verb + " NAME VALUE");
			return;
		}
		GameObject go = Find(rest.Substring(0, last), true);
		string value = rest.Substring(last + 1);
		if (go == null) return;
		if (verb == "slide")
		{
			// The Slider or InputField must sit on the named object itself; parents are not
			// searched. Slider.value clamps to the slider's range.
			Slider slider = go.GetComponent<Slider>();
			if (slider == null || !float.TryParse(value, NumberStyles.Float, inv, out float v)) Engine.Print("no slider value to set on " + go.name);
			else Guard("slide " + go.name, () => slider.value = v);
		}
		else
		{
			InputField field = go.GetComponent<InputField>();
			if (field == null) Engine.Print(go.name + " has no input field");
			else field.text = value;
		}
	}

	/// <summary>Two fingers 200 px apart that were 400 px apart (closing) or the other way round, for one frame.</summary>
	static void Pinch(bool opening)
	{
		// The touches are mirrored around (640, 400). Opening: from 100 to 200 puts them at 440
		// and 840 with deltas of -100 and +100, so they were at 540 and 740. Closing reverses
		// this.
		float from = opening ? 100 : 200, to = opening ? 200 : 100;
		Input.touches = new[]
		{
			new Touch { position = new Vector2(640 - to, 400), deltaPosition = new Vector2(from - to, 0) },
			new Touch { position = new Vector2(640 + to, 400), deltaPosition = new Vector2(to - from, 0) },
		};
	}

	/// <summary>
	/// Game scripts are those compiled into the same assembly as xsCell.
	/// </summary>
	static bool FromGame(Component c) => c.GetType().Assembly == typeof(xsCell).Assembly;

	static void Look()
	{
		Engine.Print("scene " + Engine.sceneName);
		// The active list is taken once, so the text pass and the script pass report the same
		// objects. Text counts only when enabled; TextMesh counts regardless.
		List<GameObject> all = Engine.SceneObjects().Where(g => g.activeInHierarchy).ToList();
		foreach (GameObject go in all)
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled) Engine.Print("  text " + go.name + ": " + Quote(text.text));
			TextMesh mesh = go.GetComponent<TextMesh>();
			if (mesh != null) Engine.Print("  text " + go.name + ": " + Quote(mesh.text));
		}
		foreach (GameObject go in all)
		{
			// xsCell components are left out of the script listing.
			var scripts = go.GetComponents<MonoBehaviour>().Where(c => FromGame(c) && !(c is xsCell)).Select(c => c.GetType().Name).ToList();
			if (scripts.Count > 0) Engine.Print("  " + go.name + " [" + string.Join(", ", scripts) + "] at " + Position(go));
		}
	}

	/// <summary>
	/// Escaping newlines keeps each printed text on one line.
	/// </summary>
	static string Quote(string s) => "\"" + s.Replace("\n", "\\n") + "\"";

	static string Position(GameObject go) => IsUI(go) ? "screen " + new Vector2(go.transform.position.x, go.transform.position.y) : go.transform.position.ToString();

	static void LookAt(string name)
	{
		// Inactive objects are allowed here so they can still be inspected.
		GameObject go = Find(name, false);
		if (go == null) return;
		Engine.Print(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", tag " + go.tag + ", layer " + LayerMask.LayerToName(go.layer) + ", at " + Position(go));
		Engine.Print("  components: " + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name)));
		// Only components for which State returns a string get a line.
		foreach (Component c in go.GetComponents<Component>())
		{
			string state = State(c);
			if (state != null) Engine.Print("  " + c.GetType().Name + ": " + state);
		}
		if (go.transform.childCount > 0)
		{
			StringBuilder sb = new StringBuilder("  children: ");
			for (int i = 0; i < go.transform.childCount; i++)
			{
				GameObject child = go.transform.GetChild(i).gameObject;
				// This lists direct children only, flagged by their own activeSelf rather than by
				// hierarchy state.
				sb.Append(i > 0 ? ", " : string.Empty).Append(child.name).Append(child.activeSelf ? string.Empty : " (inactive)");
			}
			Engine.Print(sb.ToString());
		}
	}

	/// <summary>
	/// The value is rounded to two decimals without trailing zeros: 1.50 gives "1.5", 2 gives "2".
	/// </summary>
	static string Fmt(float f) => Math.Round(f, 2).ToString("0.##", inv);

	static string Name(UnityEngine.Object o) => o == null ? "none" : o.name;

	static string State(Component c)
	{
		// The first matching case wins. SpriteRenderer and LineRenderer come before the general
		// Renderer case. Any other game behaviour is reported only when disabled; null means
		// nothing is printed.
		switch (c)
		{
			case Text t: return Quote(t.text) + (t.enabled ? string.Empty : " (disabled)");
			case Image i: return "colour " + i.color + ", sprite " + Name(i.sprite) + (i.enabled ? string.Empty : " (disabled)");
			case CanvasGroup g: return "alpha " + Fmt(g.alpha);
			case Toggle t: return t.isOn ? "on" : "off";
			case Slider s: return "value " + Fmt(s.value);
			case InputField f: return Quote(f.text);
			case Button b: return b.enabled && b.interactable ? "enabled" : "disabled";
			case TextMesh m: return Quote(m.text);
			case SpriteRenderer r: return "sprite " + Name(r.sprite) + ", colour " + r.color + (r.enabled ? string.Empty : " (disabled)");
			case LineRenderer l: return "from " + l.GetPosition(0) + " to " + l.GetPosition(l.positionCount - 1) + ", width " + Fmt(l.startWidth) + ", material " + Name(l.sharedMaterial);
			case Renderer r: return "material " + Name(r.sharedMaterial) + (r.enabled ? string.Empty : " (disabled)");
			case AudioSource a: return (a.isPlaying ? "playing" : "silent") + ", volume " + Fmt(a.volume);
			case ParticleSystem p: return (p.isPlaying ? "playing" : "stopped") + ", start size " + Fmt(p.main.startSize.constant) + ", start speed " + Fmt(p.main.startSpeed.constant);
			case Camera cam: return "orthographic size " + Fmt(cam.orthographicSize);
			case SphereCollider s: return "radius " + Fmt(s.radius) + (s.isTrigger ? ", trigger" : string.Empty);
			case xsWeapon w: return "level " + w.Level + ", damage " + Fmt(w.Damage) + ", range " + Fmt(w.Range) + ", reload " + Fmt(w.ReloadTime) + (w.isUpgrading ? ", upgrading" : string.Empty);
			case xsEnemy e: return "health " + Fmt(e.health) + ", speed " + Fmt(e.speed);
			case Behaviour b when FromGame(b) && !b.enabled: return "disabled";
			default: return null;
		}
	}
}
