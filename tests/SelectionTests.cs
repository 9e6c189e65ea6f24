/*
 * Drives the level selection screen through the player process and checks what it prints. A Play
 * keeps one prefs file across its Run calls, so a test can use a first Run to set progress or
 * options and a later Run to see what was stored and reloaded on start. Scripts are built from the
 * commands a player types, and numbers are pulled from the look output with invariant-culture
 * parsing, so a comma decimal separator in the test machine's culture cannot break them.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The level selection screen, driven through player/ with the commands a player types.</summary>
public class SelectionTests
{
	/// <summary>The progress editor: the first `passed` levels ticked, medals typed for the first ones, then Update.</summary>
	static string Progress(int passed, params int[] medals) =>
		string.Concat(Enumerable.Range(1, passed).Select(i => $"click cbPassM0{i}\n"))
		+ string.Concat(medals.Select((m, i) => $"type ipStarM0{i + 1} {m}\n")) + "click ConfigUpdate\n";

	/// <summary>
	/// Parses group 1 of the first match; when the pattern is absent, the group is empty and
	/// float.Parse throws, so the test fails there instead of at an assertion.
	/// </summary>
	static float Num(string text, string pattern) =>
		float.Parse(Regex.Match(text, pattern).Groups[1].Value, CultureInfo.InvariantCulture);

	/// <summary>
	/// The greedy .* carries the match to the last ", n)" on the line, so "RGBA(1, 1, 1, 0.45)"
	/// gives 0.45.
	/// </summary>
	static float Alpha(string look) => Num(look, @"RGBA\(.*, (-?[\d.]+)\)");

	[Fact]
	public void OpeningShowsTheSelectionWithTheAdBannerAndListsTheLevelButtons()
	{
		// A bare look prints the whole scene after the scene line.
		string output = new Play().Run("look\n");
		Assert.StartsWith("scene: ZoneSelection\n", output);
		Assert.Contains("ad: init\nad: load ad\n", output);
		Assert.Contains("ad: add banner AUTOMATIC BOTTOM\n", output);
		Assert.Contains("LevelController [xsLevelController, xsLevelSelection, AdController]", output);
		// Each of the seven level buttons is listed with a Text child that shows its number.
		for (int n = 1; n <= 7; n++)
		{
			Assert.Contains($"  Level{n} [xsBtnSelect] at screen", output);
			Assert.Contains($"  text Text: \"{n}\"", output);
		}
	}

	[Fact]
	public void LevelButtonsLockShowMedalsAndOneTapLoadsItsMission()
	{
		// The first Run stores levels 1 and 2 as passed, with 3 and 2 medals; the second Run
		// starts from that saved progress.
		var play = new Play();
		play.Run(Progress(2, 3, 2));
		string output = play.Run("look Level1\nlook Level2\nlook Level3\nlook Level4\nclick Level4\nwait 3\nlook Level4/fader\n"
			+ "click Level3\nwait 0.5\nlook Level3/fader\nlook SoundMgr\nclick Level1\nlook Level1/fader\nwait 1.5\nlook Quotation\nlook ProgressBar\n"
			+ "wait 1\nlook Board/txtCaption\n");
		Assert.Contains("children: Text, medal01, medal02, medal03, fader", Play.Look(output, "Level1"));
		Assert.Contains("children: Text, medal01, medal02, medal03 (inactive), fader", Play.Look(output, "Level2"));
		Assert.Contains("children: Text, medal01 (inactive), medal02 (inactive), medal03 (inactive), fader", Play.Look(output, "Level3"));
		// Level 3 follows the last passed level and is fully opaque; level 4 is dimmed to 0.1, and
		// a tap on it loads nothing.
		Assert.Equal(1, Num(Play.Look(output, "Level3"), @"alpha ([\d.]+)"));
		Assert.Equal(0.1f, Num(Play.Look(output, "Level4"), @"alpha ([\d.]+)"));
		Assert.DoesNotContain("scene: Zone4", output);
		// Fader looks are counted in order: 0 is level 4's after its tap, 1 is level 3's and 2 is
		// level 1's.
		Assert.Equal(0, Alpha(Play.Look(output, "fader", 0)));
		Assert.True(Alpha(Play.Look(output, "fader", 1)) > 0, "the tapped level's fader does not fade");
		Assert.InRange(Num(Play.Look(output, "SoundMgr"), @"volume ([\d.]+)"), 0.01f, 0.9f);
		// Level 1 was tapped while level 3 was loading: its fader stays at 0 and only one Zone
		// scene loads, so a second tap is ignored.
		Assert.Equal(0, Alpha(Play.Look(output, "fader", 2)));
		// The loading screen shows a quotation, and its progress bar is caught partway.
		Assert.Matches("Text: \".+\"", Play.Look(output, "Quotation"));
		Assert.InRange(Num(Play.Look(output, "ProgressBar"), @"value ([\d.]+)"), 0.01f, 0.9f);
		Assert.Single(Regex.Matches(output, @"scene: Zone\d"));
		Assert.Contains("scene: Zone3\n", output);
		Assert.Contains("Text: \"Mission 3\"", Play.Look(output, "txtCaption"));
	}

	[Fact]
	public void OptionsShowSavedSpacingMoveThePreviewAndOkStoresWhatCancelDoesNot()
	{
		// A fresh prefs file, so both spacing sliders open at 50.
		var play = new Play();
		string first = play.Run("click Options\nlook Horizontal\nlook Vertical\nslide Horizontal 20\nlook DragIcon\nlook DragLine\n"
			+ "slide Vertical 70\nclick OptionsOK\nlook Options(Clone)\nclick Options\nlook Horizontal\nslide Horizontal 50\nclick OptionsOK\n"
			+ "click Options\nslide Vertical 10\nclick OptionsCancel\nlook Options(Clone)\n");
		Assert.Contains("Slider: value 50\n", Play.Look(first, "Horizontal"));
		Assert.Contains("Slider: value 50\n", Play.Look(first, "Vertical"));
		Assert.Contains("at screen 780, 350", Play.Look(first, "DragIcon"));
		Assert.Contains("at screen 790, 325", Play.Look(first, "DragLine"));
		// OK and Cancel both close the dialog, so the lookup fails twice.
		Assert.Equal(2, Regex.Matches(first, @"nothing is named Options\(Clone\)").Count);
		// The reopened dialog shows the 20 that OK stored.
		Assert.Contains("Slider: value 20\n", Play.Look(first, "Horizontal", 1));

		// The move back to 50 is stored only if OK also set xsIni to 20; Cancel left 70.
		string second = play.Run("click Options\nlook Horizontal\nlook Vertical\n");
		Assert.Contains("Slider: value 50\n", Play.Look(second, "Horizontal"));
		Assert.Contains("Slider: value 70\n", Play.Look(second, "Vertical"));
	}

	[Fact]
	public void HelpShowsTheTappedEntryAndKeepsTheTipsChoiceWhenClosed()
	{
		// Tips start switched on, and the detail picture has no sprite until an entry is tapped.
		var play = new Play();
		string first = play.Run("click Help\nlook ShowTips\nlook HelpDetail/Picture\nclick HelpEnemies\nlook HelpDetail/Caption\n"
			+ "look HelpDetail/Description\nlook HelpDetail/Picture\nclick ShowTips\nclick HelpClose\nlook Help(Clone)\n");
		Assert.Contains("Toggle: on\n", Play.Look(first, "ShowTips"));
		Assert.Contains("sprite none", Play.Look(first, "Picture", 0));
		Assert.Contains("Text: \"Enemies\"", Play.Look(first, "Caption"));
		Assert.Contains("Text: \"Enemies walk from the entry gates", Play.Look(first, "Description"));
		// Tapping an entry also sets the picture to opaque white.
		Assert.Contains("colour RGBA(1, 1, 1, 1), sprite Images/help_enemies", Play.Look(first, "Picture", 1));
		Assert.Contains("nothing is named Help(Clone)", first);

		// The ShowTips tap before closing was stored, so the next start shows it off.
		Assert.Contains("Toggle: off\n", Play.Look(play.Run("click Help\nlook ShowTips\n"), "ShowTips"));
	}

	/// <summary>
	/// The exit dialog and the Sharing buttons must print the same two share lines, with the store
	/// link percent-encoded inside the share URL.
	/// </summary>
	const string FacebookShare = "open url: https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.example.game\n";
	const string TwitterShare = "open url: http://twitter.com/home?status=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.example.game\n";

	[Fact]
	public void ExitDialogSharesCancelsAndQuitsAfterTheAdBackPress()
	{
		// The share buttons leave the dialog open; Cancel closes it, and ExitGame quits.
		string output = new Play().Run("click Exit\nlook ExitDialog(Clone)\nclick ExitFacebook\nclick ExitTwitter\nclick ExitCancel\n"
			+ "look ExitDialog(Clone)\nclick Exit\nclick ExitGame\nlook\n");
		Assert.Contains("ExitDialog(Clone): active", output);
		Assert.Contains(FacebookShare + TwitterShare + "nothing is named ExitDialog(Clone)\n", output);
		// EndsWith shows that quit is the last line printed, so the final look after it produced
		// nothing.
		Assert.EndsWith("ad: back pressed ExitGame, no ad shown\nquit\n", output);
	}

	[Fact]
	public void MoreGamesAndSharingButtonsOpenTheirLinks()
	{
		string output = new Play().Run("click MoreGames\nclick Sharing/Facebook\nclick Sharing/Twitter\n");
		// The three opens must appear in the order the buttons were tapped.
		Assert.Contains("open url: https://play.google.com/store/apps/developer?id=Sample+Games+Maker\n" + FacebookShare + TwitterShare, output);
	}

	[Fact]
	public void LeaderboardSignsInAndReportsTheHighestLevelLessOne()
	{
		var play = new Play();
		// With four levels ticked as passed, the score sent is 4.
		play.Run(Progress(4));
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: 4\n", play.Run("click Leaderboard\n"));
	}

	[Fact]
	public void StatisticsShowWhatTheLastMissionSaved()
	{
		var play = new Play();
		// A real mission 1 with one cannon, paused after 20 seconds, left through the menu and
		// recorded as a lost play.
		string mission = play.Run(Play.NoDragSpacing + Play.Mission1 + Play.Place("Cannon", "cell [24,22]")
			+ "click StartWave\nwait 20\nclick MenuButton\nlook Board/txtKilled\nlook LivesBar/Lives\nclick SelectLevel\nwait 1\n");
		int score = (int)Num(Play.Look(mission, "txtKilled"), @"Score: +(\d+)");
		int lives = (int)Num(Play.Look(mission, "Lives"), @"Text: ""(\d+)""");
		// The saved last-mission figures are checked against these two values, so both must show
		// real play.
		Assert.True(score > 0 && lives < 10, "the mission killed nothing or lost no life");

		string output = play.Run("look\n");
		// Leaving the mission counted as one play and one loss.
		Assert.Contains("text txtTimesPlayed: \"Played: 1\"\n  text txtWin: \"Win: 0\"\n  text txtFailed: \"Lose: 1\"\n", output);
		Assert.Matches("text txtKilled: \"Killed: [1-9]", output);
		Assert.Contains($"text txtLastKilled: \"Last Killed: {score}\"\n  text txtLastLives: \"Last Lives: {lives}\"\n", output);
	}

	[Fact]
	public void ProgressEditorShowsAndSavesProgressCountingABadMedalFieldAsNone()
	{
		var play = new Play();
		// The modal panel reports success and closes on OK; the medals are then retyped, with
		// "abc" in the second field.
		string first = play.Run(Progress(3, 3, 2, 1) + "look ModalPanel\nlook ModalPanel/txtInfo\nclick ModalOK\nlook ModalPanel\n"
			+ "type ipStarM01 1\ntype ipStarM02 abc\ntype ipStarM03 3\nclick ConfigUpdate\n");
		Assert.StartsWith("ModalPanel: active", Play.Look(first, "ModalPanel", 0));
		Assert.Contains("Text: \"Update success\"", Play.Look(first, "txtInfo"));
		Assert.StartsWith("ModalPanel: inactive", Play.Look(first, "ModalPanel", 1));
		Assert.DoesNotContain("error", first);

		string second = play.Run("look cbPassM03\nlook cbPassM04\nlook ipStarM01\nlook ipStarM02\nlook ipStarM03\nlook Level4\nlook Level5\n");
		Assert.Contains("Toggle: on", Play.Look(second, "cbPassM03"));
		Assert.Contains("Toggle: off", Play.Look(second, "cbPassM04"));
		Assert.Contains("InputField: \"1\"", Play.Look(second, "ipStarM01"));
		Assert.Contains("InputField: \"1\"", Play.Look(second, "ipStarM02")); // a passed level's least
		Assert.Contains("InputField: \"3\"", Play.Look(second, "ipStarM03"));
		// Three levels passed, so level 4 is open and level 5 dimmed.
		Assert.Contains("alpha 1\n", Play.Look(second, "Level4"));
		Assert.Contains("alpha 0.1\n", Play.Look(second, "Level5"));
	}

	[Fact]
	public void LastMissionMessageShowsOnlyOnceLevelSevenIsReached()
	{
		const string message = "You have reached the last mission!";
		var play = new Play();
		// Levels 1 to 5 are passed; the second Run ticks level 6.
		play.Run(Progress(5));
		// Even after the update in this run, the message stays hidden, so it is chosen when the
		// screen loads; the next start shows it.
		Assert.DoesNotContain(message, play.Run("look\nclick cbPassM06\nclick ConfigUpdate\n"));
		Assert.Contains(message, play.Run("look\n"));
	}

	[Fact]
	public void ButtonsFlashWhenTappedAndFadeBack()
	{
		string[] buttons = { "Options", "Help", "Exit", "MoreGames", "Leaderboard", "Sharing/Facebook", "Sharing/Twitter", "ConfigUpdate" };
		// Each button gets a look before and after its tap, and then, after 0.6 seconds, all the
		// buttons get one more look.
		string output = new Play().Run(string.Concat(buttons.Select(b => $"look {b}/flash\nclick {b}\nlook {b}/flash\n"))
			+ "wait 0.6\n" + string.Concat(buttons.Select(b => $"look {b}/flash\n")));
		int n = buttons.Length;
		for (int i = 0; i < n; i++)
		{
			// With n = 8, looks 2i and 2i + 1 belong to button i, and looks 16 to 23 are the ones
			// taken after the wait.
			Assert.Equal(0, Alpha(Play.Look(output, "flash", 2 * i)));
			Assert.InRange(Alpha(Play.Look(output, "flash", 2 * i + 1)), 0.4f, 0.5f);
			Assert.True(Alpha(Play.Look(output, "flash", 2 * n + i)) <= 0, buttons[i] + " still flashes");
		}
	}
}
