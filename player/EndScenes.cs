// ZoneComplete and ZoneOver: the end of a mission, its medals or its loss, the statistics, and the
// buttons to go on.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// This builds the mission-complete screen: caption, three medals, summary, the shared end
	/// buttons, and a next-level button.
	/// </summary>
	static void BuildComplete()
	{
		Camera(0, 10, 0, 5);
		GameObject canvas = Canvas();
		Picture(canvas, "Background", 640, 400, "complete_background");
		GameObject caption = Obj("Caption", canvas, 640, 700);
		// The shadow text is made before the label and offset 2 right and 2 down.
		Text shadow = Label(caption, "txtShadow", string.Empty, 2, -2);
		Text label = Label(caption, "txtLabel", string.Empty, 0, 0);
		caption.Add<xsLevelCompleted>(c => { c.txtLabel = label; c.txtShadow = shadow; });
		GameObject bar = Obj("MedalBar", canvas, 640, 560);
		Image[] medals = new Image[3];
		// The medals are named medal01 to medal03 and sit at x -100, 0 and 100 on the bar.
		for (int m = 0; m < 3; m++) medals[m] = Picture(bar, "medal0" + (m + 1), -100 + 100 * m, 0, "medal");
		// playOnAwake is off, so the medal sound plays only when the scene's scripts start it.
		bar.Add<AudioSource>(a => { a.clip = Sound("medal"); a.playOnAwake = false; });
		bar.Add<xsMedalBar>(b => { b.medal01 = medals[0]; b.medal02 = medals[1]; b.medal03 = medals[2]; });
		Summary(canvas, 640, 420);
		EndButtons(canvas);
		Btn(canvas, "NextLevel", 940, 120).gameObject.Add<xsBtnNextLevel>();
	}

	/// <summary>
	/// The game-over screen has the same summary and end buttons but no medals and no next-level
	/// button.
	/// </summary>
	static void BuildOver()
	{
		Camera(0, 10, 0, 5);
		GameObject canvas = Canvas();
		Picture(canvas, "Background", 640, 400, "over_background");
		Obj("GameOver", canvas, 640, 700).Add<Text>(t => t.text = "Game over").gameObject.Add<xsGameOver>();
		Summary(canvas, 640, 420);
		EndButtons(canvas);
	}

	/// <summary>
	/// Restart, level selection and the menu manager are shared by both end screens.
	/// </summary>
	static void EndButtons(GameObject canvas)
	{
		Btn(canvas, "Restart", 340, 120).gameObject.Add<xsBtnRestart>();
		Btn(canvas, "SelectLevel", 640, 120).gameObject.Add<xsBtnSelectLevel>();
		MenuManager(canvas);
	}
}
