/*
 * Runs the game from text scripts and checks the printed output for wave flow, lives, game over,
 * mission completion, pause, speed, the menu and the camera. Each test builds one script of
 * clicks, waits, tower placements and look commands, runs it with Play.Run, then picks values out
 * of the returned text. Play.Look(o, name, n) takes the n-th printout of a named object, and
 * Scenes(o) holds one entry per plain look. Indices passed to Look and Scenes therefore follow the
 * order in which the script issued its looks, so reordering script commands shifts every index
 * after them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Printed;

public class WaveTests
{
	const string Start = Play.NoDragSpacing + Play.Mission1;
	/// <summary>
	/// StartWave sends the first wave, and each NextWave click sends the next one at once, so the
	/// three waves arrive back to back.
	/// </summary>
	const string AllWaves = "click StartWave\nclick NextWave\nclick NextWave\n";
	// All three waves at once, won in about 20 s with 3 or 4 lives: the cannon takes the ground enemies, the launcher the jets.
	static readonly string Win = Start + Play.Place("Cannon", "cell [23,22]") + Play.Place("MissileLauncher", "cell [26,28]") + AllWaves;

	/// <summary>
	/// Returns the part between the first two double quotes of the n-th printout, so a printout
	/// containing Text: "9" gives 9 and an empty label gives "".
	/// </summary>
	static string Text(string o, string name, int n = 0) => Play.Look(o, name, n).Split('"')[1];

	/// <summary>
	/// Distance between the n-th and (n+1)-th recorded positions of the object; with the two looks
	/// one second apart, it is the distance covered per second.
	/// </summary>
	static float Moved(string o, string name, int n) => Dist(Pos(o, name)[n], Pos(o, name)[n + 1]);

	[Fact]
	public void StartWaveSendsWaveOneOneByOneFromTheEntryGateAroundAPlacedTower()
	{
		// Scene looks fall before the start and then 2.3, 2.6 and 3.6 s after StartWave. A
		// building is placed in the path, and the newest tank is sampled 18 times at half-second
		// steps.
		string o = new Play().Run(Start + "wait 3\nlook\n" + Looks("StartWave", "NextWave") + "click StartWave\n" + Looks("StartWave", "NextWave", "Board/txtWave")
			+ "wait 2.3\nlook\nwait 0.3\nlook\nwait 1\nlook\nwait 2.8\n" + Play.Place("MoneyBuilding", "cell [26,28]") + Times("wait 0.5\nlook Tank(Clone)\n", 18));
		string[] s = Scenes(o);
		Assert.Contains("children: Fader, txtLabel", Play.Look(o, "StartWave"));
		Assert.StartsWith("NextWave: inactive", Play.Look(o, "NextWave"));
		Assert.DoesNotContain("children", Play.Look(o, "StartWave", 1));
		Assert.StartsWith("NextWave: active", Play.Look(o, "NextWave", 1));
		Assert.Equal("1", Text(o, "txtWave"));
		// No tank before the start or at 2.3 s, one by 2.6 s and two by 3.6 s, so enemies enter
		// one at a time.
		Assert.Equal(new[] { 0, 0, 1, 2 }, s.Select(l => Count(l, "Tank(Clone)")));
		float[] born = Listed(s[2], "BornEffect(Clone)")[0], tank = Listed(s[2], "Tank(Clone)")[0];
		// The spawn effect sits at x -36 within 12 of z 0, and the fresh tank is still within 3
		// units of it, which places the spawn at the entry gate.
		Assert.True(tank[0] < -34 && born[0] == -36 && Math.Abs(born[2]) < 12 && Dist(born, tank) < 3);

		// The newest tank, on its way along z 1.5, walks on to the exit around the building's cells (x 6..14, z -2..6).
		float[][] walk = Pos(o, "Tank(Clone)");
		// Reaching past x 20 shows the tank got through, and no sample lying inside the building's
		// box shows it went around the building.
		Assert.True(walk.Max(p => p[0]) > 20);
		Assert.DoesNotContain(walk, p => p[0] > 6 && p[0] < 14 && p[2] > -2 && p[2] < 6);
	}

	[Fact]
	public void WaveTimerStartsTheNextWaveAtZeroNextWaveSendsItAtOnceAndJetsFlyAcross()
	{
		string o = new Play().Run(Play.Mission1 + "click StartWave\nwait 6.2\n" + Looks("WaveTimer") + "wait 1\n" + Looks("WaveTimer", "Board/txtWave")
			+ "wait 8\n" + Looks("WaveTimer", "Board/txtWave") + "click NextWave\n" + Looks("Board/txtWave") + "wait 2.6\n" + Looks("Jet(Clone)")
			+ "wait 0.5\n" + Looks("Jet(Clone)") + "click NextWave\n" + Looks("Board/txtWave"));
		// One second apart, the countdown reads 9 and then 8, and the third timer printout is
		// empty.
		Assert.Equal(new[] { "9", "8", "" }, new[] { 0, 1, 2 }.Select(n => Text(o, "WaveTimer", n)));
		// The wave label goes to 2 once the timer runs out and to 3 after NextWave, then stays at
		// 3 when NextWave is clicked past the last wave.
		Assert.Equal(new[] { "1", "2", "3", "3" }, new[] { 0, 1, 2, 3 }.Select(n => Text(o, "txtWave", n)));
		float[][] jet = Pos(o, "Jet(Clone)");
		// The jet enters beyond x -43 on one of three lanes. Half a second later it is on the same
		// lane, 4.5 to 5.5 further along x.
		Assert.True(jet[0][0] < -43 && new[] { -12f, -2, 8 }.Contains(jet[0][2]), string.Join(",", jet[0]));
		Assert.Equal(jet[0][2], jet[1][2]);
		Assert.InRange(jet[1][0] - jet[0][0], 4.5f, 5.5f);
	}

	[Fact]
	public void WaveTimerNeverStartsAWavePastTheLast()
	{
		// All waves have come by 6.5 s; after the last one no timer counts down to a wave past it.
		string o = new Play().Run(Win + "wait 9\n" + Looks("WaveTimer", "Board/txtWave"));
		// No "error" text anywhere means the timer ran past the last wave without failing.
		Assert.DoesNotContain("error", o);
		Assert.Equal("", Text(o, "WaveTimer"));
		Assert.Equal("3", Text(o, "txtWave"));
	}

	[Fact]
	public void EnemyAtTheExitCostsALifeFlashesTheScreenPlaysTheEndEffectAndIsGone()
	{
		// Takes 25 samples 0.1 s apart, starting 12.5 s in. Each sample holds one scene look and
		// one look each of the flash screen and two life slots, so index k means the same moment
		// in Scenes and in Look.
		string o = new Play().Run(Play.Mission1 + "click StartWave\nwait 12.5\n" + Times("wait 0.1\nlook\n" + Looks("FlashScreen", "LivesBar/slot10", "LivesBar/slot9"), 25));
		string[] s = Scenes(o);
		// k is the first sample showing 9 lives. The sample before it must still show 10, so the
		// loss falls between two observed samples.
		int k = Array.FindIndex(s, l => l.Contains("text Lives: \"9\""));
		Assert.True(k > 1 && s[k - 1].Contains("text Lives: \"10\""));
		// In the same step, one tank disappears and one exit effect appears.
		Assert.Equal(4, Count(s[k - 1], "Tank(Clone)"));
		Assert.Equal(3, Count(s[k], "Tank(Clone)"));
		Assert.Equal(1, Count(s[k], "EndEffect(Clone)"));
		// The rightmost life slot goes from white to clear at the loss while the next slot stays
		// white.
		Assert.Contains("RGBA(1, 1, 1, 1)", Play.Look(o, "slot10"));
		Assert.Contains("RGBA(0, 0, 0, 0)", Play.Look(o, "slot10", k));
		Assert.Contains("RGBA(1, 1, 1, 1)", Play.Look(o, "slot9", k));
		Assert.Contains("(disabled)", Play.Look(o, "FlashScreen"));
		Assert.DoesNotContain("(disabled)", Play.Look(o, "FlashScreen", k));
		// The flash turns on at the loss and is off again in some later sample.
		Assert.Contains(Enumerable.Range(k + 1, s.Length - k - 1), i => Play.Look(o, "FlashScreen", i).Contains("(disabled)"));
	}

	[Fact]
	public void AtNoLivesTheMusicFadesStatisticsAreSavedAndGameOverOffersRestartAndLevelSelect()
	{
		// Lost with one cannon, restarted, lost again with none (the music of that loss is sampled), then back to the level selection.
		string o = new Play().Run(Start + Play.Place("Cannon", "cell [28,28]") + AllWaves + "wait 25\nlook\nclick Restart\nwait 0.5\n" + Looks("Board/txtCaption")
			+ AllWaves + "wait 16\n" + Times("look SoundMgr/sound_bg\n", 90) + "click SelectLevel\nwait 0.5\nlook\n");
		string[] s = Scenes(o);
		// s[0] is the scene 25 s after the first run started, by which time it is game over.
		Assert.StartsWith("scene ZoneOver", s[0]);
		foreach (string t in new[] { "Played: 1\"", "Lose: 1\"", "Last Lives: 0\"" }) Assert.Contains(t, s[0]);
		Assert.Matches("\"Last Killed: [1-9]", s[0]);
		// A banner is requested after the game-over scene loads.
		Assert.True(o.IndexOf("ad: add banner", o.IndexOf("scene: ZoneOver")) > 0);
		Assert.Equal("Mission 1", Text(o, "txtCaption"));
		float[] volume = Volumes(o);
		// The music samples from the second run start at full volume and fall below 0.2, showing a
		// fade.
		Assert.True(volume[0] == 1 && volume.Min() < 0.2, string.Join(" ", volume));
		// Splitting on the scene marker gives three parts, so game over loaded exactly twice.
		Assert.Equal(3, o.Split("scene: ZoneOver").Length);
		Assert.StartsWith("scene ZoneSelection", s[1]);
		// Statistics add up across both runs, and the towerless run killed nothing.
		foreach (string t in new[] { "Played: 2\"", "Lose: 2\"", "Last Killed: 0\"" }) Assert.Contains(t, s[1]);
	}

	[Fact]
	public void LosingALifeAtOneLifeEndsTheMission()
	{
		string o = new Play().Run(Play.Mission1 + AllWaves + "wait 14\n" + Times("look LivesBar/Lives\nlook SoundMgr/sound_bg\n", 80));
		// Collects every printed lives value. Each one pairs by index with the music sample taken
		// right after it in the same loop round.
		string[] lives = Regex.Matches(o, "^  Text: \"(\\d+)\"", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
		float[] volume = Volumes(o);
		// The last sample still at one life has full music. The next one already shows 0, and by
		// the end the music has dropped and game over has loaded.
		int one = Array.LastIndexOf(lives, "1");
		Assert.True(one >= 0 && volume[one] == 1, "the mission goes on at one life");
		Assert.Equal("0", lives[one + 1]);
		Assert.True(volume.Last() < 1 && o.Contains("scene: ZoneOver"), "the next loss ends it");
	}

	[Fact]
	public void CompletedMissionSavesProgressLightsMedalsForTheLivesLeftAndNextLevelOpensMissionTwo()
	{
		var play = new Play();
		string o = play.Run(Win + "wait 15\n" + Times("wait 0.2\n" + Looks("SoundMgr/sound_bg", "MedalBar/medal01", "MedalBar/medal02", "MedalBar/medal03"), 60)
			+ "look\nclick NextLevel\nwait 0.5\nlook\n");
		// At least one sample is strictly between silent and full, so the music fades rather than
		// cutting off.
		Assert.Contains(Volumes(o), v => v > 0.1 && v < 0.99);
		string[] s = Scenes(o);
		Assert.StartsWith("scene ZoneComplete", s[0]);
		foreach (string t in new[] { "txtLabel: \"Mission 1 completed", "txtWin: \"Win: 1" }) Assert.Contains("text " + t + "\"", s[0]);
		// Lives left at the end of the mission, read from the completion scene, decide which
		// medals are expected.
		int lives = int.Parse(Regex.Match(s[0], "Last Lives: (\\d+)").Groups[1].Value);
		// Black at first; then the first medal for any win, the second from 8 lives, the third from 9.
		for (int m = 1; m <= 3; m++)
		{
			Assert.Contains("RGBA(0, 0, 0, 1)", Play.Look(o, "medal0" + m, 1));
			// Counting the lines that start with the medal's name gives the index of its last
			// printout.
			string final = Play.Look(o, "medal0" + m, Regex.Matches(o, "^medal0" + m + ": ", RegexOptions.Multiline).Count - 1);
			// With 8 lives, for example, the expected lit states are true, true, false.
			Assert.Equal(new[] { true, lives >= 8, lives >= 9 }[m - 1], final.Contains("RGBA(1, 1, 1, 1)"));
		}
		Assert.Contains("scene: Zone2", o);
		Assert.Contains("text txtCaption: \"Mission 2\"", s[1]);
		Assert.Contains("text txtCash: \"Cash:  350 $\"", s[1]);

		// Running again on the same Play continues from where the first script stopped, so these
		// looks show the saved progress.
		o = play.Run(Looks("Level2", "Level3", "Level1/medal01", "Level1/medal02"));
		Assert.Contains("alpha 1\n", Play.Look(o, "Level2"));
		Assert.Contains("alpha 0.1\n", Play.Look(o, "Level3"));
		Assert.StartsWith("medal01: active", Play.Look(o, "medal01"));
		Assert.StartsWith("medal02: " + (lives >= 8 ? "active" : "inactive"), Play.Look(o, "medal02"));
	}

	[Fact]
	public void WinningALevelBelowTheHighestUnlocksNothingNew()
	{
		// The two config clicks come first. After the mission 1 win, Level3 is open but Level4
		// stays dimmed at alpha 0.1.
		string o = new Play().Run("click cbPassM02\nclick ConfigUpdate\n" + Win + "wait 24\nclick SelectLevel\nwait 0.5\n" + Looks("Level3", "Level4"));
		Assert.Contains("scene: ZoneComplete", o);
		Assert.Contains("alpha 1\n", Play.Look(o, "Level3"));
		Assert.Contains("alpha 0.1\n", Play.Look(o, "Level4"));
	}

	[Fact]
	public void PauseHoldsEverythingAndASecondTapResumesAtTheChosenSpeed()
	{
		string o = new Play().Run(Play.Mission1 + "click StartWave\nwait 2.8\nclick Speed\nclick Pause\n" + Looks("Pause") + "look\nwait 1.5\nlook\nclick Pause\n"
			+ Looks("Pause", "Dragon(Clone)") + "wait 1.5\n" + Looks("Dragon(Clone)") + "look\n");
		Assert.Contains("sprite Images/start", Play.Look(o, "Pause"));
		Assert.Contains("sprite Images/pause", Play.Look(o, "Pause", 1));
		string[] s = Scenes(o);
		Assert.Equal(1, Count(s[0], "Tank(Clone)"));
		// Two scene looks 1.5 s apart while paused are identical.
		Assert.Equal(s[0], s[1]);
		// In 1.5 s the dragon covers 11.5, about 1.5 times the base rate measured in the speed
		// test. That shows the Speed click made before pausing still applies after resuming.
		Assert.Equal(11.5, Moved(o, "Dragon(Clone)", 0), 1);
		Assert.Equal(3, Count(s[2], "Tank(Clone)"));
	}

	[Fact]
	public void GameSpeedCyclesOneOneAndAHalfTwoAndBackWithItsLabel()
	{
		// Each of the four rounds samples a dragon, waits one second, samples it again, clicks
		// Speed and reads the label.
		string o = new Play().Run(Play.Mission1 + Times("look Dragon(Clone)\nwait 1\nlook Dragon(Clone)\nclick Speed\nlook Speed/Text\n", 4));
		Assert.Equal(new[] { "GSx2", "GSx3", "GSx1", "GSx2" }, new[] { 0, 1, 2, 3 }.Select(n => Text(o, "Text", n)));
		Assert.Equal(5.17, Moved(o, "Dragon(Clone)", 0), 1);
		// Pairs 2, 4 and 6 are the rounds after one, two and three clicks. Dividing each by the
		// first round's distance gives 1.5, 2 and 1.
		Assert.Equal(new[] { 1.5, 2, 1 }, new[] { 2, 4, 6 }.Select(n => Math.Round(Moved(o, "Dragon(Clone)", n) / Moved(o, "Dragon(Clone)", 0), 2)));
	}

	[Fact]
	public void MenuPausesWithBannerResumesAndItsButtonsOpenOptionsHelpMainMenuRestartAndLevelSelect()
	{
		string o = new Play().Run(Play.Mission1 + "click MenuButton\n" + Looks("Menu(Clone)", "Dragon(Clone)") + "wait 1\n" + Looks("Dragon(Clone)")
			+ "click Resume\nwait 1\n" + Looks("Menu(Clone)", "Dragon(Clone)") + "click MenuButton\nclick MenuOptions\n" + Looks("Options(Clone)")
			+ "click OptionsCancel\nclick MenuHelp\n" + Looks("Help(Clone)") + "click HelpClose\nclick MenuMainMenu\n" + Looks("MainMenu(Clone)")
			+ "click MainMenuClose\nclick Restart\nwait 0.5\nlook\nclick MenuButton\nclick SelectLevel\nwait 0.5\nlook\n");
		int menu = o.IndexOf("Menu(Clone): active");
		// Searching back from the menu printout, the last banner request comes after Zone1 loaded,
		// and a removal follows the menu.
		Assert.True(o.LastIndexOf("ad: add banner", menu) > o.IndexOf("scene: Zone1"));
		Assert.True(o.IndexOf("ad: remove banner", menu) > menu);
		Assert.Equal(0, Moved(o, "Dragon(Clone)", 0));
		Assert.True(Moved(o, "Dragon(Clone)", 1) > 4);
		// Once Resume is clicked, the menu object no longer exists.
		Assert.Contains("nothing is named Menu(Clone)", o);
		foreach (string m in new[] { "Options(Clone)", "Help(Clone)", "MainMenu(Clone)" }) Assert.StartsWith(m + ": active", Play.Look(o, m));
		string[] s = Scenes(o);
		Assert.StartsWith("scene Zone1", s[0]);
		// After Restart, cash is back to the mission's starting 300, and the restart counts as a
		// second play.
		Assert.Contains("text txtCash: \"Cash:  300 $\"", s[0]);
		Assert.StartsWith("scene ZoneSelection", s[1]);
		Assert.Contains("Played: 2\"", s[1]);
	}

	[Fact]
	public void CameraFitsTheFieldZoomsBetweenHalfAndAllPansWithinTheStartViewAndHoldsWhileDraggingOrPaused()
	{
		string cam = "look Main Camera\n";
		string o = new Play().Run(Play.Mission1 + cam + "press PlayArea\nmouse 900 300\nwait 0.1\nrelease PlayArea\n" + cam + Times("pinch out\n", 16) + cam
			+ Times("pinch in\n", 6) + cam + "mouse 640 400\npress PlayArea\nmouse 800 400\nwait 0.1\n" + cam + "mouse 1280 400\nwait 0.1\nrelease PlayArea\n" + cam
			+ "press Cannon\nmouse 300 300\nwait 0.1\n" + cam + "release Cannon\nclick Pause\n" + Times("pinch in\n", 3) + cam);
		// Camera x and orthographic size for the eight camera looks: the start; a drag at full
		// view, which does not pan; 16 pinch-outs stopping at 14, half of 28; six pinch-ins up to
		// 20; a pan to -10; a longer drag still held at -10; a tower drag, which does not pan; and
		// pinching while paused, which does not zoom.
		string[] want = { "-2|28", "-2|28", "-2|14", "-2|20", "-10|20", "-10|20", "-10|20", "-10|20" };
		for (int n = 0; n < 8; n++)
		{
			// Camera height 100 and z -2 never change.
			Assert.Contains("at (" + want[n].Split('|')[0] + ", 100, -2)", Play.Look(o, "Main Camera", n));
			Assert.Contains("orthographic size " + want[n].Split('|')[1] + "\n", Play.Look(o, "Main Camera", n));
		}
	}

	[Fact]
	public void DragonsComeOneByOneAndFlyAroundTheirPathsWaypoints()
	{
		// Scene looks come at 0, 9 and 14 s.
		string o = new Play().Run(Play.Mission1 + "look\nwait 9\nlook\nwait 5\nlook\n");
		string[] s = Scenes(o);
		Assert.Equal(new[] { 1, 1, 2 }, s.Select(l => Count(l, "Dragon(Clone)")));
		// The first leaves a corner of the rectangle x -40..30, z -26..20 along a side, then turns at the next corner.
		float[] first = Listed(s[0], "Dragon(Clone)")[0], later = Listed(s[2], "Dragon(Clone)")[0];
		// The first dragon starts at height 8 on the z 20 or z -26 edge.
		Assert.True(first[1] == 8 && (first[2] == 20 || first[2] == -26), string.Join(",", first));
		// The later sample lies near an x edge but clear of both z corners, so it has turned onto
		// a side.
		Assert.True(Math.Min(Math.Abs(later[0] - 30), Math.Abs(later[0] + 40)) < 0.5 && later[2] > -25.5 && later[2] < 19.5, string.Join(",", later));
	}
}
