// Registers the scenes and the CashFloat resource, and holds what the scene builders share: object
// helpers, the menu manager with its prefabs, the camera and the sound manager. The UI lives under
// the object named Canvas and is laid out in screen pixels (1280 x 800, y up).
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public const string CanvasName = "Canvas";

	/// <summary>
	/// The CashFloat resource is registered before any scene, so it is already there when the first
	/// scene is built.
	/// </summary>
	public static void Register()
	{
		Resources.Register("CashFloat", CashFloatPrefab());
		Engine.RegisterScene(xsSceneConfig.SCENE_NAME_SELECTION, BuildSelection);
		for (int n = 1; n <= Level.getMaxLevel(); n++)
		{
			// This per-iteration copy is needed because the lambda runs later, when the scene
			// loads. Capturing n directly would give every mission the loop's final value,
			// getMaxLevel() + 1. Scene names are the mission prefix plus n, so n = 3 gives
			// SCENE_NAME_MISSION + "3".
			int mission = n;
			Engine.RegisterScene(xsSceneConfig.SCENE_NAME_MISSION + n, () => BuildMission(mission));
		}
		Engine.RegisterScene(xsSceneConfig.SCENE_NAME_COMPLETE, BuildComplete);
		Engine.RegisterScene(xsSceneConfig.SCENE_NAME_OVER, BuildOver);
	}

	#region helpers

	/// <summary>A new object, put under its parent before anything is added, so a prefab's parts are assets from the start.</summary>
	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// worldPositionStays is false, and localPosition is then set outright. So x, y, z are
		// offsets from the parent, or world coordinates for a root object.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		// set runs on the new component before it is returned, so every field is in place before
		// the caller chains on. The component, not the object, is returned; chains use .gameObject
		// to continue.
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject Tagged(this GameObject go, string tag)
	{
		go.tag = tag;
		return go;
	}

	static GameObject OnLayer(this GameObject go, string layer)
	{
		// The layer is found by name each time, so the string must match a layer defined in the
		// project.
		go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	/// <summary>
	/// Images are looked up under xsIni.PATH_IMAGES. Sound looks under "Sounds/", and Mat takes a
	/// full resource path. Resources.Load returns null when nothing is found, and the cast passes
	/// that null through.
	/// </summary>
	static Sprite Art(string name) => (Sprite)Resources.Load(xsIni.PATH_IMAGES + "/" + name, typeof(Sprite));

	static AudioClip Sound(string name) => (AudioClip)Resources.Load("Sounds/" + name, typeof(AudioClip));

	static Material Mat(string name) => (Material)Resources.Load(name, typeof(Material));

	static Text Label(GameObject parent, string name, string text, float x, float y)
	{
		return Obj(name, parent, x, y).Add<Text>(t => t.text = text);
	}

	static Image Picture(GameObject parent, string name, float x, float y, string sprite = null, float alpha = 1)
	{
		return Obj(name, parent, x, y).Add<Image>(i =>
		{
			// A null sprite name leaves the image without a sprite, as the help detail's Picture
			// is. Alpha only changes the white tint's transparency, so the sprite's own colours
			// are kept.
			i.sprite = sprite == null ? null : Art(sprite);
			i.color = new Color(1, 1, 1, alpha);
		});
	}

	/// <summary>A button with its picture and label; target and method are what the inspector's OnClick would call.</summary>
	static Button Btn(GameObject parent, string name, float x, float y, UnityEngine.Object target = null, string method = null)
	{
		GameObject go = Obj(name, parent, x, y);
		// The sprite name comes from the button's object name: "Resume" loads "button_Resume".
		go.Add<Image>(i => i.sprite = Art("button_" + name));
		Button b = go.Add<Button>();
		// The listener is stored as a target and a method name, so the name must match a method on
		// the target.
		if (target != null) b.onClick.AddPersistentListener(target, method);
		return b;
	}

	/// <summary>A button that flashes when tapped: xsBtnClickFaderEffect fades its "flash" image.</summary>
	static Button FlashBtn(GameObject parent, string name, float x, float y, UnityEngine.Object target = null, string method = null)
	{
		Button b = Btn(parent, name, x, y, target, method);
		// Alpha 0 makes the flash image start invisible.
		GameObject flash = Picture(b.gameObject, "flash", 0, 0, "flash", 0).gameObject;
		xsBtnClickFaderEffect effect = b.gameObject.Add<xsBtnClickFaderEffect>(e => e.fader = flash);
		// The "click" listener is added after any target listener that Btn registered, so it comes
		// second in the list.
		b.onClick.AddPersistentListener(effect, "click");
		return b;
	}

	static GameObject Canvas() => Obj(CanvasName, null);

	static void Camera(float x, float y, float z, float size)
	{
		// The MainCamera tag is what marks this object as the scene's main camera.
		Obj("Main Camera", null, x, y, z).Tagged("MainCamera").Add<Camera>(c => c.orthographicSize = size);
	}

	/// <summary>The sound manager: its own source plays the music, and "sound_bg" is the one the missions fade.</summary>
	static void SoundManager()
	{
		GameObject mgr = Obj("SoundMgr", null).Tagged(Tags.SOUND_MGR);
		// Both sources loop; only the child one is named sound_bg.
		mgr.Add<AudioSource>(a => { a.clip = Sound("music"); a.loop = true; });
		Obj("sound_bg", mgr).Add<AudioSource>(a => { a.clip = Sound("music_bg"); a.loop = true; });
	}

	#endregion

	#region menu manager

	/// <summary>The menu manager and the prefabs it shows: menu, main menu, loading, options, help and exit dialog.</summary>
	static void MenuManager(GameObject canvas)
	{
		// Every scene that calls this builds its own six prefabs again.
		Obj("MenuManager", canvas).Tagged(Tags.MENUMANAGER).Add<xsMenuManager>(m =>
		{
			m.pref_menu = MenuPrefab();
			m.pref_main_menu = MainMenuPrefab();
			m.pref_loading = LoadingPrefab();
			m.pref_options = OptionsPrefab();
			m.pref_help = HelpPrefab();
			m.pref_exitDialog = ExitDialogPrefab();
		});
	}

	static GameObject MenuPrefab()
	{
		GameObject p = Engine.CreatePrefab("Menu");
		// Menu buttons run from y 520 down to 120, 80 px apart, all centred at x 640.
		Picture(p, "MenuBackground", 640, 400, "menu_background");
		Btn(p, "Resume", 640, 520).gameObject.Add<xsBtnResume>();
		Btn(p, "Restart", 640, 440).gameObject.Add<xsBtnRestart>();
		Btn(p, "SelectLevel", 640, 360).gameObject.Add<xsBtnSelectLevel>();
		Button options = Btn(p, "MenuOptions", 640, 280);
		options.gameObject.Add<xsBtnOptions>();
		Button help = Btn(p, "MenuHelp", 640, 200);
		help.onClick.AddPersistentListener(help.gameObject.Add<xsBtnHelp>(), "action");
		Btn(p, "MenuMainMenu", 640, 120).gameObject.Add<xsBtnMainMenu>();
		return p;
	}

	static GameObject MainMenuPrefab()
	{
		GameObject p = Engine.CreatePrefab("MainMenu");
		Picture(p, "MainMenuBackground", 640, 400, "menu_background");
		Btn(p, "MainMenuOptions", 640, 480).gameObject.Add<xsBtnOptions>();
		Button help = Btn(p, "MainMenuHelp", 640, 400);
		help.onClick.AddPersistentListener(help.gameObject.Add<xsBtnHelp>(), "action");
		Btn(p, "MainMenuExit", 640, 320).gameObject.Add<xsBtnExit>();
		// MainMenuClose and HelpClose configure xsBtnResume in the same way.
		Btn(p, "MainMenuClose", 640, 240).gameObject.Add<xsBtnResume>(r => { r.ignoreGamePause = true; r.hideAdsBanner = false; });
		return p;
	}

	static GameObject LoadingPrefab()
	{
		GameObject p = Engine.CreatePrefab("Loading").Tagged(Tags.LOADING);
		Slider bar = Obj("ProgressBar", p, 640, 200).Add<Slider>();
		p.Add<xsLoading>(l => l.progressBar = bar);
		GameObject quote = Obj("Quotation", p, 640, 400);
		Text text = quote.Add<Text>();
		quote.Add<xsQuotations>(q => q.message = text);
		return p;
	}

	static GameObject OptionsPrefab()
	{
		GameObject p = Engine.CreatePrefab("Options");
		Picture(p, "OptionsBackground", 640, 400, "options_background");
		GameObject panel = Obj("IconPanel", p, 800, 300);
		Image icon = Picture(p, "DragIcon", 750, 350, "weapon_icon");
		// The icon and the line are children of the prefab, not of IconPanel. The panel reaches
		// them only through the fields set below.
		Image line = Picture(p, "DragLine", 775, 325, "drag_line");
		panel.Add<xsDragConfigIconPanel>(c => { c.weapon = icon.gameObject; c.line = line.gameObject; });
		GameObject horizontal = Obj("Horizontal", p, 400, 500);
		// Both sliders run from their default minimum to 100.
		horizontal.Add<Slider>(s => s.maxValue = 100);
		horizontal.Add<xsDragConfigHorizontal>(h => h.iconPanel = panel);
		GameObject vertical = Obj("Vertical", p, 400, 400);
		vertical.Add<Slider>(s => s.maxValue = 100);
		vertical.Add<xsDragConfigVertical>(v => v.iconPanel = panel);
		Button ok = Btn(p, "OptionsOK", 540, 180);
		ok.onClick.AddPersistentListener(ok.gameObject.Add<xsBtnOptionsOK>(), "onOK");
		Button cancel = Btn(p, "OptionsCancel", 740, 180);
		cancel.onClick.AddPersistentListener(cancel.gameObject.Add<xsBtnOptionsCancel>(), "onCancel");
		return p;
	}

	/// <summary>
	/// Each entry holds the object name, the caption and the description, in that order. The
	/// caption also names the sprite.
	/// </summary>
	static readonly string[][] helpEntries =
	{
		new[] { "HelpTowers", "Towers", "Drag a tower from the inventory onto a free 2x2 block of the field. A tower may not close every way from an entry gate to its exit. Tap a tower to see its stats, then upgrade or sell it." },
		new[] { "HelpEnemies", "Enemies", "Enemies walk from the entry gates to the exits, around your towers; jets fly straight across. Each one that gets through costs a life." },
		new[] { "HelpExtras", "Extras", "From the first wave on, extras speed your towers up, slow or freeze the enemies, pay more for each kill, upgrade every tower for a while, or call in missiles and jets. Each has a cost and a cooldown." },
		new[] { "HelpMedals", "Medals", "Finish a mission to win its first medal; finish with 8 lives or more for the second and 9 or more for the third." },
	};

	static GameObject HelpPrefab()
	{
		GameObject p = Engine.CreatePrefab("Help");
		Picture(p, "HelpBackground", 640, 400, "help_background");
		GameObject detail = Obj("HelpDetail", p, 840, 420);
		Text caption = Label(detail, "Caption", string.Empty, 0, 200);
		Text description = Label(detail, "Description", string.Empty, 0, 100);
		Image picture = Picture(detail, "Picture", 0, -100);
		HelpDetailPanel panel = detail.Add<HelpDetailPanel>(d => { d.txtCaption = caption; d.txtDescription = description; d.content = picture; });
		for (int i = 0; i < helpEntries.Length; i++)
		{
			string[] e = helpEntries[i];
			// Items stack 100 px apart: y 600, 500, 400 and 300 for the four entries.
			GameObject item = Obj(e[0], p, 300, 600 - i * 100);
			item.Add<Image>(img => img.sprite = Art("help_item"));
			Label(item, "Label", e[1], 0, 0);
			// The sprite name is the lowercased caption: "Towers" loads "help_towers". All items
			// share the one detail panel as their manager.
			item.Add<HelpItem>(h => { h.caption = e[1]; h.description = e[2]; h.content = Art("help_" + e[1].ToLowerInvariant()); h.manager = panel; });
		}
		GameObject tips = Obj("ShowTips", p, 300, 180);
		Label(tips, "Label", "Show tips at startup", 100, 0);
		tips.Add<Toggle>();
		tips.Add<xsHelpShowTipScreenAtStartup>();
		Btn(p, "HelpClose", 1000, 180).gameObject.Add<xsBtnResume>(r => { r.ignoreGamePause = true; r.hideAdsBanner = false; });
		return p;
	}

	static GameObject ExitDialogPrefab()
	{
		GameObject p = Engine.CreatePrefab("ExitDialog");
		xsExitConfirmDialog dialog = p.Add<xsExitConfirmDialog>();
		Label(p, "ExitQuestion", "Do you want to quit the game?", 640, 500);
		// All four buttons target the same dialog component; only the method name differs.
		Btn(p, "ExitFacebook", 440, 400, dialog, "ShareFacebook");
		Btn(p, "ExitTwitter", 840, 400, dialog, "ShareTwitter");
		Btn(p, "ExitCancel", 540, 280, dialog, "cancel");
		Btn(p, "ExitGame", 740, 280, dialog, "exit");
		return p;
	}

	#endregion

	/// <summary>The floating cash label that xsCashFloat loads from Resources.</summary>
	static GameObject CashFloatPrefab()
	{
		GameObject p = Engine.CreatePrefab("CashFloat");
		TextMesh text = Obj("Text", p, 0, 0.1f).Add<TextMesh>();
		// The shadow sits 0.1 to the side of and behind the text, and the text is raised 0.1.
		TextMesh shadow = Obj("Shadow", p, 0.1f, 0, -0.1f).Add<TextMesh>();
		p.Add<xsCashFloat>(c => { c.speed = 3; c.txtText = text; c.txtShadow = shadow; });
		return p;
	}

	/// <summary>The summary of the saved statistics, as the selection, complete and over screens show it.</summary>
	static void Summary(GameObject canvas, float x, float y)
	{
		GameObject summary = Obj("Summary", canvas, x, y);
		string[] names = { "txtTimesPlayed", "txtWin", "txtFailed", "txtKilled", "txtLastKilled", "txtLastLives" };
		Text[] texts = new Text[names.Length];
		// The labels stack 30 px apart. Their order in names must match the index-based
		// assignments below: texts[0] is txtTimesPlayed, and texts[5] is txtLastLives.
		for (int i = 0; i < names.Length; i++) texts[i] = Label(summary, names[i], string.Empty, 0, -30 * i);
		summary.Add<xsSummary>(s =>
		{
			s.txtTimesPlayed = texts[0]; s.txtWin = texts[1]; s.txtFailed = texts[2];
			s.txtKilled = texts[3]; s.txtLastKilled = texts[4]; s.txtLastLives = texts[5];
		});
	}
}
