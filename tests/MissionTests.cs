/*
 * Printed turns the player's text output into values. It splits the output into full `look`
 * listings, counts listed objects, and reads positions, cell layers and music volumes with
 * multiline regexes. MissionTests runs mission 1 scripts through Play and checks the board at the
 * start, the guide, dragging and placing towers, refusals that would block the path, selection,
 * upgrading and selling. It checks these mostly by cash text, cell layers and positions.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Printed;

/// <summary>Reading what the player printed: `look` listings, counts, positions, cell layers, music volume.</summary>
static class Printed
{
	/// <summary>
	/// With Multiline, ^ matches at the start of every line, which the patterns need in order to
	/// anchor on listing entries and look headers.
	/// </summary>
	const RegexOptions M = RegexOptions.Multiline;

	/// <summary>
	/// Builds one `look NAME` command line for each name.
	/// </summary>
	public static string Looks(params string[] names) => string.Concat(names.Select(n => "look " + n + "\n"));

	/// <summary>
	/// Repeats a block of commands n times, such as a wait-and-look pair, to sample over time.
	/// </summary>
	public static string Times(string commands, int n) => string.Concat(Enumerable.Repeat(commands, n));

	/// <summary>
	/// One match is a "scene NAME" line together with every two-space-indented line right after it,
	/// which is one full `look` listing.
	/// </summary>
	public static string[] Scenes(string o) => Regex.Matches(o, @"^scene \w+\n(  .*\n)*", M).Select(m => m.Value).ToArray();

	/// <summary>
	/// Counts listing lines that start with two spaces, the exact name and " [". So "Cannon" does
	/// not count "Cannon(Clone) [" lines, and regex characters in names such as "(Clone)" match
	/// literally.
	/// </summary>
	public static int Count(string s, string name) => Regex.Matches(s, "^  " + Regex.Escape(name) + " \\[", M).Count;

	/// <summary>Positions printed by each `look NAME`, and those of NAME in `look` listings.</summary>
	public static float[][] Pos(string s, string name) => At(s, "^" + Regex.Escape(name) + ": ");

	public static float[][] Listed(string s, string name) => At(s, "^  " + Regex.Escape(name) + " \\[");

	/// <summary>
	/// Finds lines that start with the given pattern and carry " at (x, y, z)" later on. It returns
	/// each line's three numbers; lines without coordinates are skipped.
	/// </summary>
	static float[][] At(string s, string start) => Regex.Matches(s, start + @"[^\n]* at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)", M)
		.Select(m => new[] { 1, 2, 3 }.Select(g => Num(m.Groups[g].Value)).ToArray()).ToArray();

	/// <summary>
	/// The invariant culture reads "1.2" as 1.2 on machines whose culture uses a decimal comma.
	/// </summary>
	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Euclidean distance. Zip stops at the shorter array, so only common coordinates count.
	/// </summary>
	public static float Dist(float[] a, float[] b) => (float)Math.Sqrt(a.Zip(b, (x, y) => (x - y) * (x - y)).Sum());

	/// <summary>
	/// Gives an empty string when the look has no "layer WORD," part.
	/// </summary>
	public static string Layer(string o, string cell, int n = 0) => Regex.Match(Play.Look(o, cell, n), @"layer (\w+),").Groups[1].Value;

	/// <summary>
	/// The volume is read from the second line after each "sound_bg:" header.
	/// </summary>
	public static float[] Volumes(string o) => Regex.Matches(o, @"^sound_bg: .*\n.*\n.*volume ([\d.]+)", M).Select(m => Num(m.Groups[1].Value)).ToArray();
}

public class MissionTests
{
	const string Start = Play.NoDragSpacing + Play.Mission1;
	/// <summary>
	/// A cannon at [23,22] takes the 2×2 block [23,22], [22,22], [23,21] and [22,21], as the sale
	/// test's cell layers show.
	/// </summary>
	static readonly string Cannon = Play.Place("Cannon", "cell [23,22]");

	static void Layers(string o, string layer, params string[] cells)
	{
		// Fails at the first cell whose first look shows a different layer.
		foreach (string c in cells) Assert.Equal(layer, Layer(o, "cell " + c));
	}

	[Fact]
	public void MissionOpensWithGridGatesObstaclesPathPreviewBoardAndCountsAPlay()
	{
		var play = new Play();
		string[] cells = { "[20,17]", "[29,32]", "[22,16]", "[27,33]", "[19,22]", "[19,17]", "[30,32]", "[21,16]", "[26,24]", "[19,26]" };
		// The first look of txtTimesPlayed comes before the mission starts. Ten marker looks 0.2 s
		// apart follow the gate and cell looks.
		string o = play.Run("look txtTimesPlayed\n" + Play.Mission1 + "look\n" + Looks("EntryGate", "ExitGate", "LivesBar/slot10")
			+ Looks(cells.Select(c => "cell " + c).ToArray()) + Times("look PathFinder(Clone)\nwait 0.2\n", 10));
		Assert.True(o.IndexOf("ad: remove banner") > o.IndexOf("scene: Zone1"));
		foreach (string t in new[] { "txtCaption: \"Mission 1\"", "txtCash: \"Cash:  300 $\"", "Lives: \"10\"", "txtWave: \"0\"" }) Assert.Contains("text " + t, Scenes(o)[0]);
		Assert.Contains("RGBA(1, 1, 1, 1)", Play.Look(o, "slot10"));
		Assert.Equal(6, Regex.Matches(Play.Look(o, "EntryGate"), "GateArrow").Count);
		Assert.Equal(6, Regex.Matches(Play.Look(o, "ExitGate"), "GateArrow").Count);
		// Open: the field's corners, the gates' cells, the moveable point's; closed: around them, the rocks.
		Layers(o, "Cell", cells.Take(5).ToArray());
		Layers(o, "Obstacles", cells.Skip(5).ToArray());
		// The marker walks to the exit (x 32) and starts again at the entry (x -36).
		float[] xs = Pos(o, "PathFinder(Clone)").Select(p => p[0]).ToArray();
		// Skips the positions until the marker passes x 20, then the next one, and expects a later
		// x below -20: it has wrapped back to the entry.
		Assert.Contains(xs.SkipWhile(x => x < 20).Skip(1), x => x < -20);

		Assert.Contains("\"Played: 0\"", Play.Look(o, "txtTimesPlayed"));
		// A second Run on the same Play keeps its saved state and sees the play that the mission
		// counted.
		Assert.Contains("\"Played: 1\"", Play.Look(play.Run("look txtTimesPlayed\n"), "txtTimesPlayed"));
	}

	[Fact]
	public void GuideShowsAtStartClosesOnItsButtonAndStaysClosedWhenToldNotToShow()
	{
		var play = new Play();
		// Between the two looks, the don't-show toggle is turned on and the close button tapped.
		string o = play.Run("click Level1\nwait 2.5\nlook GuidePanel\nclick DontShowGuide\nlook DontShowGuide\nclick GuideClose\nlook GuidePanel\n");
		Assert.StartsWith("GuidePanel: active", Play.Look(o, "GuidePanel"));
		Assert.Contains("Toggle: on", Play.Look(o, "DontShowGuide"));
		Assert.Contains("nothing is named GuidePanel", o);
		// A new start of level 1 on the same Play still shows no guide, because the setting was
		// kept.
		Assert.Contains("nothing is named GuidePanel", play.Run("click Level1\nwait 2.5\nlook GuidePanel\n"));
	}

	[Fact]
	public void DraggedTowerLightsAFreeBlockAndIsPlacedForItsCostButNotOnATakenBlockNorWhenLockedOrTooDear()
	{
		string o = new Play().Run(Start + "press Cannon\naim cell [23,22]\nwait 0.1\n" + Looks("Cannon(Clone)", "cell [23,22]", "cell [22,21]", "Cannon(Clone)/Range(Clone)")
			+ "release Cannon\n" + Looks("PathFinder(Clone)") + "look\n" + Looks("cell [23,22]", "cell [22,21]", "CreatorEffect(Clone)")
			+ "press WaveStation\naim cell [23,23]\nwait 0.1\n" + Looks("cell [23,23]", "WaveStation(Clone)/Range(Clone)") + "release WaveStation\n"
			+ Looks("HeavyCannon/icon", "NuclearBase/icon", "Cannon/icon") + "press HeavyCannon\nrelease HeavyCannon\npress NuclearBase\nrelease NuclearBase\nlook\n");
		// Held over the cell, the dragged cannon sits at (-12, 10, -8). Placed, it is listed at
		// (-14, 1, -10).
		Assert.Equal(new[] { -12f, 10, -8 }, Pos(o, "Cannon(Clone)")[0]);
		Assert.Contains("Cell_Highligh", Play.Look(o, "cell [23,22]"));
		Assert.Contains("Cell_Highligh", Play.Look(o, "cell [22,21]"));
		Assert.Contains("RGBA(1, 1, 1, 0.5)", Play.Look(o, "Range(Clone)"));
		Assert.True(Pos(o, "PathFinder(Clone)")[0][0] < -33, "the preview marker starts again from the entry");

		string[] s = Scenes(o);
		// 300 minus the cannon's 100 gives 200, and the floating text shows -100$.
		Assert.Contains("text txtCash: \"Cash:  200 $\"", s[0]);
		Assert.Contains("text Text: \"-100$\"", s[0]);
		Assert.Equal(new[] { -14f, 1, -10 }, Listed(s[0], "Cannon(Clone)")[0]);
		foreach (string c in new[] { "cell [23,22]", "cell [22,21]" })
		{
			Assert.Equal("Obstacles", Layer(o, c, 1));
			Assert.Contains("Cell_ObjectOn", Play.Look(o, c, 1));
		}
		Assert.Contains("ParticleSystem: playing", Play.Look(o, "CreatorEffect(Clone)"));

		// Half over the first tower: its free cells and the range show the error, and nothing is bought.
		Assert.Contains("Cell_Error", Play.Look(o, "cell [23,23]"));
		// The second look of Range(Clone) is the WaveStation's, turned red over the taken block.
		Assert.Contains("RGBA(1, 0, 0, 0.5)", Play.Look(o, "Range(Clone)", 1));
		// The three icon looks are HeavyCannon (black), NuclearBase (grey) and Cannon (white), in
		// the order they were looked at.
		Assert.Contains("RGBA(0, 0, 0, 1)", Play.Look(o, "icon"));
		Assert.Contains("RGBA(0.2, 0.2, 0.2, 1)", Play.Look(o, "icon", 1));
		Assert.Contains("RGBA(1, 1, 1, 1)", Play.Look(o, "icon", 2));
		Assert.Contains("text txtCash: \"Cash:  200 $\"", s[1]);
		// Across the four tower types only the first cannon exists, so no later drop bought
		// anything.
		Assert.Equal(1, new[] { "Cannon", "WaveStation", "HeavyCannon", "NuclearBase" }.Sum(t => Count(s[1], t + "(Clone)")));
	}

	[Fact]
	public void PlacementThatWouldWallOffTheEntryGateIsRefusedAndCostsNothing()
	{
		// Two cannons cost 2 × 100, leaving 100. The third drop, at [27,18], is refused.
		string o = new Play().Run(Start + Play.Place("Cannon", "cell [23,18]") + Play.Place("Cannon", "cell [25,18]")
			+ "press Cannon\naim cell [27,18]\nwait 0.1\n" + Looks("cell [27,18]", "cell [26,17]") + "release Cannon\nlook\n" + Looks("cell [27,18]"));
		Assert.Contains("Cell_Error", Play.Look(o, "cell [27,18]"));
		Assert.Contains("Cell_Error", Play.Look(o, "cell [26,17]"));
		Assert.Contains("text txtCash: \"Cash:  100 $\"", Scenes(o)[0]);
		Assert.Equal(2, Count(Scenes(o)[0], "Cannon(Clone)"));
		// The refused cell's second look is taken after the release and still shows an open cell.
		Assert.Equal("Cell", Layer(o, "cell [27,18]", 1));
	}

	[Fact]
	public void TappingATowerSelectsItWithInfoPricesAndFloatPanelAndTappingElsewhereClearsThem()
	{
		string[] shown = { "FloatPanel", "Cannon(Clone)/SelectionMotion(Clone)", "Cannon(Clone)/Range(Clone)" };
		// The first tap, on an empty cell, clears the selection. The second tap, aimed at the
		// cannon, selects it.
		string o = new Play().Run(Start + Cannon + "aim cell [28,30]\nclick PlayArea\nlook\n" + Looks(shown) + "aim Cannon(Clone)\nclick PlayArea\nlook\n" + Looks(shown));
		string[] s = Scenes(o);
		// With nothing selected, the info texts are empty and the prices read 0 $.
		foreach (string t in new[] { "Damage: \"", "RangeUp: \"", "Cost: \"Up: 0 $", "Sell: \"Sell: 0 $" }) Assert.Contains("text txt" + t + "\"", s[0]);
		foreach (string t in new[] { "Damage: \"8", "DamageUp: \"12", "Range: \"14", "RangeUp: \"15", "Reload: \"1.2", "ReloadUp: \"1.1", "Cost: \"Up: 100 $", "Sell: \"Sell: 60 $" })
			Assert.Contains("text txt" + t + "\"", s[1]);
		foreach (string n in new[] { "FloatPanel", "SelectionMotion(Clone)", "Range(Clone)" })
		{
			Assert.StartsWith(n + ": inactive", Play.Look(o, n));
			Assert.StartsWith(n + ": active", Play.Look(o, n, 1));
		}
		Assert.Contains("at screen 468.57, 285.71", Play.Look(o, "FloatPanel", 1));
	}

	[Fact]
	public void UpgradeChargesTheNextLevelFillsBothBarsHoldsTheTowerThenRaisesLevelRangeAndPrices()
	{
		// The bars are looked at 1 s into the upgrade, and the tower and prices 2.1 s in, after
		// the upgrade has finished.
		string o = new Play().Run(Start + Cannon + "click Up\n" + Looks("Board/txtCash") + "wait 1\n"
			+ Looks("UpgradeBar/slot4", "UpgradeBar/slot6", "Cannon(Clone)", "Cannon(Clone)/UpgradeBar/UpgradeItem(Clone)", "UpgradeItem(Clone)")
			+ "wait 1.1\n" + Looks("Cannon(Clone)", "Cannon(Clone)/Station/base", "UpgradeBar/slot1", "UpSell/txtCost", "UpSell/txtSell", "Cannon(Clone)/UpgradeBar"));
		// 200 minus the upgrade's 100 gives 100.
		Assert.Contains("\"Cash:  100 $\"", Play.Look(o, "txtCash"));
		Assert.Contains("upgrade_active", Play.Look(o, "slot4"));
		Assert.Contains("upgrade_inactive", Play.Look(o, "slot6"));
		Assert.Contains("level 1, damage 8, range 14, reload 1.2, upgrading", Play.Look(o, "Cannon(Clone)"));
		Assert.Contains("upgrade_item_lit", Play.Look(o, "UpgradeItem(Clone)"));
		Assert.Contains("upgrade_item_dark", Play.Look(o, "UpgradeItem(Clone)", 1));

		Assert.Contains("xsWeapon: level 2, damage 12, range 15, reload 1.1\n", Play.Look(o, "Cannon(Clone)", 1));
		Assert.Contains("SphereCollider: radius 15", Play.Look(o, "Cannon(Clone)", 1));
		Assert.Contains("Cannon_level2", Play.Look(o, "base"));
		Assert.Contains("upgrade_inactive", Play.Look(o, "slot1"));
		Assert.Contains("\"Up: 150 $\"", Play.Look(o, "txtCost"));
		Assert.Contains("\"Sell: 120 $\"", Play.Look(o, "txtSell"));
		Assert.DoesNotContain("children", Play.Look(o, "UpgradeBar"));
	}

	[Fact]
	public void UpgradeIsRefusedFreeWhileOneRunsAndWhenCashIsShort()
	{
		// The second Up comes while the upgrade runs, and the third after it has finished, when
		// the next level costs 150 and only 100 is left.
		string o = new Play().Run(Start + Cannon + "click Up\nclick Up\nwait 2.2\n" + Looks("Board/txtCash") + "click Up\nwait 0.5\n" + Looks("Board/txtCash", "Cannon(Clone)"));
		Assert.Contains("\"Cash:  100 $\"", Play.Look(o, "txtCash"));
		Assert.Contains("\"Cash:  100 $\"", Play.Look(o, "txtCash", 1));
		Assert.Contains("xsWeapon: level 2, damage 12, range 15, reload 1.1\n", Play.Look(o, "Cannon(Clone)"));
	}

	[Fact]
	public void SellingRefundsFreesTheCellsPlaysTheEffectFloatsTheRefundAndClearsSelectionAndPanels()
	{
		// The 0.7 s wait comes before the sale; all the looks come after it.
		string o = new Play().Run(Start + Cannon + "wait 0.7\nclick Sell\n" + Looks("PathFinder(Clone)") + "look\n" + Looks("cell [23,22]", "cell [22,21]", "DestroyEffect(Clone)", "FloatPanel"));
		string s = Scenes(o)[0];
		// 200 plus the 60 refund gives 260.
		Assert.Contains("text txtCash: \"Cash:  260 $\"", s);
		Assert.Contains("text Text: \"60$\"", s);
		Assert.Equal(0, Count(s, "Cannon(Clone)"));
		Layers(o, "Cell", "[23,22]", "[22,21]");
		Assert.Contains("Cell_Default", Play.Look(o, "cell [22,21]"));
		Assert.Contains("ParticleSystem: playing", Play.Look(o, "DestroyEffect(Clone)"));
		Assert.StartsWith("FloatPanel: inactive", Play.Look(o, "FloatPanel"));
		foreach (string t in new[] { "Damage: \"", "Range: \"", "Reload: \"", "Cost: \"Up: 0 $", "Sell: \"Sell: 0 $" }) Assert.Contains("text txt" + t + "\"", s);
		Assert.True(Pos(o, "PathFinder(Clone)")[0][0] < -33, "the preview marker starts again from the entry");
	}

	[Fact]
	public void SaleFreesExactlyTheSoldTowersCellsSoANewTowerFitsThere()
	{
		// The first four cells are the second cannon's block, freed by the sale. The next four are
		// the first cannon's block, and [26,24] is a rock; these stay Obstacles.
		string[] cells = { "[23,24]", "[23,23]", "[22,23]", "[22,24]", "[23,22]", "[22,22]", "[23,21]", "[22,21]", "[26,24]" };
		string o = new Play().Run(Start + Cannon + Play.Place("Cannon", "cell [23,24]") + "aim Cannon(Clone)\nclick PlayArea\nclick Sell\n"
			+ Looks(cells.Select(c => "cell " + c).ToArray()) + Play.Place("Cannon", "cell [23,24]") + "look\n");
		Layers(o, "Cell", cells.Take(4).ToArray());
		Layers(o, "Obstacles", cells.Skip(4).ToArray());
		// 300 minus three cannons at 100, plus the 60 refund, gives 60.
		Assert.Contains("text txtCash: \"Cash:  60 $\"", Scenes(o)[0]);
		Assert.Equal(2, Count(Scenes(o)[0], "Cannon(Clone)"));
	}
}
