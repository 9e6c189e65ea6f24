// ZoneSelection: the level buttons, the level controller, the sound and menu managers, the
// options, help, exit, more-games, leaderboard and sharing buttons, the statistics, the last-mission
// message and the progress editor.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildSelection()
	{
		// The selection camera is much smaller than the mission one: size 5 at height 10 over the
		// origin.
		Camera(0, 10, 0, 5);
		SoundManager();
		GameObject controller = Obj("LevelController", null);
		xsLevelController levels = controller.Add<xsLevelController>();
		controller.Add<xsLevelSelection>();
		controller.Add<AdController>();

		GameObject canvas = Canvas();
		Picture(canvas, "Background", 640, 400, "selection_background");
		for (int n = 1; n <= Level.getMaxLevel(); n++)
		{
			int level = n;
			// Four buttons per row, 160 px apart. Level 6 gives x = 160 + 160·(5 % 4) = 320 and y
			// = 600 − 160·(5 / 4) = 440, the second row's second slot.
			GameObject go = Obj("Level" + n, canvas, 160 + 160 * ((n - 1) % 4), 600 - 160 * ((n - 1) / 4));
			go.Add<Image>(i => i.sprite = Art("level_button"));
			go.Add<Button>();
			go.Add<CanvasGroup>();
			Label(go, "Text", n.ToString(), 0, 0);
			// Three medal slots, medal01 to medal03, sit at x −40, 0 and 40 below the number.
			for (int m = 1; m <= 3; m++) Picture(go, "medal0" + m, -40 + 40 * (m - 1), -50, "medal");
			// The fader starts fully transparent with startFading off.
			Obj("fader", go).Add<Image>(i => { i.sprite = Art("level_fader"); i.color = new Color(1, 1, 1, 0); }).gameObject.Add<xsBtnFader>(f => f.startFading = false);
			go.Add<xsBtnSelect>(s => { s.control = levels; s.level = level; s.audio_select = Sound("select"); });
		}

		FlashBtn(canvas, "Options", 1180, 720).gameObject.Add<xsBtnOptions>();
		Button help = FlashBtn(canvas, "Help", 1180, 640);
		help.onClick.AddPersistentListener(help.gameObject.Add<xsBtnHelp>(), "action");
		FlashBtn(canvas, "Exit", 1180, 560).gameObject.Add<xsBtnExit>();
		Button more = FlashBtn(canvas, "MoreGames", 1180, 400);
		more.onClick.AddPersistentListener(more.gameObject.Add<xsBtnMoreGame>(), "openMarket");
		Button leaderboard = FlashBtn(canvas, "Leaderboard", 1180, 320);
		leaderboard.onClick.AddPersistentListener(leaderboard.gameObject.Add<xsShowLeaderboard>(), "action");
		GameObject sharing = Obj("Sharing", canvas, 1180, 200);
		AdSharing share = sharing.Add<AdSharing>();
		// Both share buttons call methods on the AdSharing component of their parent.
		FlashBtn(sharing, "Facebook", -50, 0, share, "ShareFacebook");
		FlashBtn(sharing, "Twitter", 50, 0, share, "ShareTwitter");

		Summary(canvas, 160, 250);
		Obj("LastMissionMsg", canvas, 640, 60).Add<Text>(t => t.text = "You have reached the last mission!").gameObject.Add<XsLastMissionMsg>();
		ProgressEditor(canvas);
		MenuManager(canvas);
	}

	/// <summary>Seven "passed" toggles and seven medal fields, the Update button and the modal panel it answers in.</summary>
	static void ProgressEditor(GameObject canvas)
	{
		GameObject editor = Obj("ProgressEditor", canvas, 800, 250);
		GameObject passed = Obj("LevelComplete", editor);
		GameObject medals = Obj("Medals", editor);
		// The count is fixed at 7 rather than taken from Level.getMaxLevel(). x = −150 + 50·n runs
		// from −100 to 200, and the names run cbPassM01..07 and ipStarM01..07.
		for (int n = 1; n <= 7; n++)
		{
			Obj("cbPassM0" + n, passed, -150 + 50 * n, 0).Add<Toggle>();
			Obj("ipStarM0" + n, medals, -150 + 50 * n, -50).Add<InputField>();
		}
		passed.Add<xsConfigLevelComplete>();
		medals.Add<xsConfigMedal>();

		GameObject modal = Obj("ModalPanel", canvas, 640, 400);
		Text info = Label(modal, "txtInfo", string.Empty, 0, 40);
		Button ok = Btn(modal, "ModalOK", 0, -40);
		modal.Add<xsModalPanel>(m => { m.txtInfo = info; m.btnOK = ok; });
		// The panel is deactivated only after its children and xsModalPanel are wired.
		modal.SetActive(false);

		Button update = FlashBtn(editor, "ConfigUpdate", 300, -25);
		// The update button is given both field groups and the modal panel, so it holds everything
		// it needs to answer.
		update.onClick.AddPersistentListener(update.gameObject.Add<xsBtnConfigUpdate>(u =>
		{
			u.cfLevelComplete = passed;
			u.cfStar = medals;
			u.dialog = modal;
		}), "action");
	}
}
