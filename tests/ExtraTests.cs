/*
 * Plays mission 1 through scripted player commands and checks the mission's extras. Each test
 * builds one script: the mission start, an optional tower placement, the wave start, then taps,
 * waits and `look`s. It runs that script once and reads the printed looks by name and by how many
 * times that name was looked at before. Cash text, tower stats, effect objects attached to units,
 * slot alpha and cooldown text are compared before and after each extra's time runs out.
 */
using System.Linq;
using Xunit;
using static Printed;
using static TowerTests;

/// <summary>The extras of mission 1, tapped with the waves started, through the player's mission scene.</summary>
public class ExtraTests
{
	/// <summary>
	/// Tests add this after any placement: the last test shows that extras tapped before it change
	/// nothing.
	/// </summary>
	const string Waves = "click StartWave\n";

	/// <summary>
	/// Takes the n-th printed look of txtCash and returns what lies between its first two double
	/// quotes, so `Text: "Cash:  150 $"` gives `Cash:  150 $`. A look with no quote throws.
	/// </summary>
	static string Cash(string output, int n = 0) => Play.Look(output, "txtCash", n).Split('"')[1];

	[Fact]
	public void SpeedUpChargesCutsReloadWithEffectMessageAndBarSlotForItsTime()
	{
		// Worked cash: 300 at start, minus 100 for the cannon, minus 50 for the speed-up, gives
		// 150. The first looks come 1 s after the tap, Message at 6 s, and the last cannon and
		// slot looks at 10.5 s.
		string output = new Play().Run(Start + Play.Place("Cannon", "cell [23,22]") + Waves + "click SpeedUp\nwait 1\nlook txtCash\nlook Cannon(Clone)\n"
			+ "look txtMsg\nlook Slot1\nlook Slot1/Icon\nlook Slot1/Time\nwait 5\nlook Message\nwait 4.5\nlook Cannon(Clone)\nlook Slot1\n");
		Assert.Equal("Cash:  150 $", Cash(output));
		string during = Play.Look(output, "Cannon(Clone)", 0), after = Play.Look(output, "Cannon(Clone)", 1);
		// The reload is halved while the speed-up runs, 1.2 becomes 0.6, and it is back to 1.2 at
		// 10.5 s.
		Assert.Contains("reload 0.6", during);
		Assert.Contains("SpeedUpEffect(Clone)", during);
		Assert.Contains("Speed-Up system activated", Play.Look(output, "txtMsg"));
		Assert.Contains("alpha 1\n", Play.Look(output, "Slot1", 0));
		Assert.Contains("sprite Images/extra_SpeedUp", Play.Look(output, "Icon"));
		Assert.Contains("Text: \"8\"", Play.Look(output, "Time"));
		Assert.True(Num(Play.Look(output, "Message"), @"alpha (-?[\d.]+)") <= 0, "the message faded");
		Assert.Contains("reload 1.2", after);
		Assert.DoesNotContain("SpeedUpEffect", after);
		Assert.Contains("alpha 0\n", Play.Look(output, "Slot1", 1));
	}

	[Fact]
	public void SlowDownSlowsEnemiesWithTheEffectOnGroundOnesForItsTime()
	{
		// The two NextWave taps bring in the jets. The tank's speed drops from 6 to 3 under the
		// slow-down, and 8 s later it is back to 6.
		string output = new Play().Run(Start + Waves + "click NextWave\nclick NextWave\nwait 3\nclick SlowDown\nlook Tank(Clone)\nlook Jet(Clone)\nlook\nwait 8\nlook Tank(Clone)\nlook\n");
		string tank = Play.Look(output, "Tank(Clone)", 0);
		Assert.Contains("speed 3", tank);
		Assert.Contains("SlowEffect(Clone)", tank);
		Assert.DoesNotContain("SlowEffect", Play.Look(output, "Jet(Clone)"));
		Assert.Contains("speed 6", Play.Look(output, "Tank(Clone)", 1));
		// Only the last full listing is checked. It starts at the last "scene Zone1" line, so
		// effects on units seen earlier are not counted.
		Assert.Equal(0, Count(output.Substring(output.LastIndexOf("scene Zone1")), "SlowEffect(Clone)"));
	}

	[Fact]
	public void FreezeStopsEnemiesWithTheEffectOutweighingASlowThenTheyWalkOn()
	{
		// The 5.7 s wait lets a tank come on. Slow-down and freeze are tapped with no wait between
		// them. The looks come at 0, 1, 5.1 and 5.6 s after the taps.
		string output = new Play().Run(Start + Waves + "wait 5.7\nclick SlowDown\nclick Freeze\nlook Tank(Clone)\nwait 1\nlook Tank(Clone)\nwait 4.1\nlook Tank(Clone)\nwait 0.5\nlook Tank(Clone)\n");
		string[] tank = Enumerable.Range(0, 4).Select(i => Play.Look(output, "Tank(Clone)", i)).ToArray();
		Assert.Contains("speed 0", tank[0]);
		Assert.Contains("FreezeEffect(Clone)", tank[0]);
		// Equal positions a second apart show that the frozen tank did not move.
		Assert.Equal(At(tank[0]), At(tank[1]));
		Assert.Contains("speed 3", tank[2]); // the slow-down still runs
		Assert.DoesNotContain("FreezeEffect", tank[2]);
		Assert.NotEqual(At(tank[2]), At(tank[3]));
	}

	[Fact]
	public void AdditionalMoneyPaysEachKillItsRateMoreShownInTheFloatingCash()
	{
		// 300 minus 100 for the cannon, minus 30 for the extra, gives 170. Anything above 170
		// afterwards comes from kills.
		string output = new Play().Run(Start + Play.Place("Cannon", "cell [25,18]") + Waves + "click Money\nlook txtCash\nwait 6\nlook txtCash\nlook CashFloat(Clone)/Text\n");
		Assert.Equal("Cash:  170 $", Cash(output, 0));
		float won = Num(Cash(output, 1), @"(\d+)") - 170;
		// With 50 % more, a tank's 10 pays 15, so the cash won must be a positive multiple of 15.
		Assert.True(won > 0 && won % 15 == 0, "a tank's 10 and 50 % more a kill: " + won);
		Assert.Contains("TextMesh: \"15 (+5)$\"", Play.Look(output, "Text"));
	}

	[Fact]
	public void ForcedUpgradeMakesEveryTowerFightAtTheTopLevelForItsTime()
	{
		// The first looks are taken right after the tap, and the second ones 10 s later, when the
		// tower is back at its own level.
		string output = new Play().Run(Start + Play.Place("Cannon", "cell [23,22]") + Waves + "click ForceUpgrade\nlook Cannon(Clone)\nlook Star(Clone)\nwait 10\nlook Cannon(Clone)\nlook Star(Clone)\n");
		Assert.Contains("level 5, damage 24, range 18", Play.Look(output, "Cannon(Clone)", 0));
		Assert.Contains("radius 18", Play.Look(output, "Cannon(Clone)", 0));
		Assert.Contains("star_gold", Play.Look(output, "Star(Clone)", 0)); // the fifth star
		Assert.Contains("level 1, damage 8, range 14", Play.Look(output, "Cannon(Clone)", 1));
		Assert.Contains("radius 14", Play.Look(output, "Cannon(Clone)", 1));
		Assert.Contains("star_black", Play.Look(output, "Star(Clone)", 1));
	}

	[Fact]
	public void MissileStormFiresItsMissilesOneByOneAtJetsFirstWithItsItemsDamage()
	{
		string output = new Play().Run(Start + Waves + "click NextWave\nclick NextWave\nwait 3\nclick MissileStorm\nlook\nwait 1.6\nlook\nwait 1.5\n"
			+ Times("wait 0.03\nlook\n", 60)); // 2 frames a look
		string[] looks = Scenes(output);
		// One missile at the tap and six 1.6 s later: the missiles are fired one after another,
		// not all at once.
		Assert.Equal(new[] { 1, 6 }, looks.Take(2).Select(l => Count(l, "Missile(Clone)")));
		Assert.Contains("Missile system activated", output);
		// The first kill is a jet, and one missile (30, four times on a jet) was enough for it.
		int first = System.Array.FindIndex(looks, l => l.Contains("text txtKilled: \"Score:  ") && !l.Contains("\"Score:  0\""));
		Assert.Contains("text txtKilled: \"Score:  20\"", looks[first]);
		Assert.Equal(5, Count(looks[first], "Missile(Clone)"));
	}

	[Fact]
	public void JetSupportLaunchesJetsFromTheExitGateThatShootEnemiesAndEndAtTheEntryGate()
	{
		// The first look comes right after the tap. The listings come 2.1 s and 8.6 s after the
		// tap, and all the jets are gone by the second one.
		string output = new Play().Run(Start + Waves + "wait 3\nclick JetSupport\nlook SupportJet(Clone)\nwait 2.1\nlook\nwait 6.5\nlook\nlook JetBullet(Clone)\nlook txtKilled\n");
		Assert.InRange(At(Play.Look(output, "SupportJet(Clone)")).x, 40, 42); // JetGateB, x = 42
		string[] looks = Scenes(output);
		Assert.Equal(3, Count(looks[0], "SupportJet(Clone)"));
		Assert.Equal(0, Count(looks[1], "SupportJet(Clone)"));
		Assert.Contains("xsJetBullet", Play.Look(output, "JetBullet(Clone)"));
		Assert.True(Num(Play.Look(output, "txtKilled"), @"Score:\s+(\d+)") > 0, "their bullets killed");
	}

	[Fact]
	public void DraggedExtraPlacesItsTowerOnAFreeBlockChargingAndStartingTheCooldownOnly()
	{
		// The first drag lands on the cannon's block and is refused. The second one, onto [23,26],
		// buys the tower.
		string output = new Play().Run(Start + Play.Place("Cannon", "cell [23,22]") + Waves + Play.Place("DragTower", "cell [23,22]")
			+ "look txtCash\nlook DragTower/Item/TimeWait\n" + Play.Place("DragTower", "cell [23,26]") + "wait 1\nlook txtCash\nlook DragTower/Item/TimeWait\nlook NuclearBase(Clone)\n");
		Assert.Equal("Cash:  200 $", Cash(output, 0)); // on the cannon's block: nothing
		Assert.Contains("Text: \"\"", Play.Look(output, "TimeWait", 0));
		// 200 minus 150 for the dragged extra gives 50. One second later its cooldown reads 13.
		Assert.Equal("Cash:  50 $", Cash(output, 1));
		Assert.Contains("Text: \"13\"", Play.Look(output, "TimeWait", 1));
		// The tower that was placed is checked by the start of its look line: tag, layer and world
		// position.
		Assert.StartsWith("NuclearBase(Clone): active, tag Weapon, layer Weapon, at (2, 1, -10)", Play.Look(output, "NuclearBase(Clone)"));
	}

	[Fact]
	public void ExtrasRefuseBeforeWaveOneWhileLockedCoolingDownShortOfCashOrAnotherIsBought()
	{
		string[] extras = { "SpeedUp", "SlowDown", "Freeze", "Money", "ForceUpgrade", "MissileStorm", "JetSupport" };
		// Taps every extra, then drags DragTower onto the cannon's cell. This is used once before
		// the wave and again after the cooldowns have started.
		string tapAll = string.Concat(extras.Select(e => "click " + e + "\n")) + Play.Place("DragTower", "cell [23,22]");
		// Looks at the seven icons in the order of extras. Printed under the name "icon", their
		// looks are numbered after HeavyMissileStorm's icon.
		string icons = string.Concat(extras.Select(e => "look " + e + "/Item/icon\n"));
		string output = new Play().Run(Start + tapAll + "look txtCash\nlook txtMsg\n" + Waves + "click HeavyMissileStorm\nlook HeavyMissileStorm/Item/icon\n" + icons
			+ "press DragTower\nclick SpeedUp\naim Inventory\nrelease DragTower\nlook txtCash\n"
			+ "click SpeedUp\nclick SlowDown\nclick Freeze\nclick Money\nlook txtCash\n" + tapAll + "look txtCash\nlook SpeedUp/Item/TimeWait\n" + icons);
		// The four cash readings come before the wave (everything refused), after the locked
		// HeavyMissileStorm tap, after the drag with a tap in the middle of it, and after the four
		// taps in a row.
		Assert.Equal(new[] { "Cash:  300 $", "Cash:  300 $", "Cash:  120 $", "Cash:  40 $" }, Enumerable.Range(0, 4).Select(i => Cash(output, i)));
		Assert.Contains("Text: \"\"", Play.Look(output, "txtMsg"));
		Assert.Contains("colour RGBA(0, 0, 0, 1)", Play.Look(output, "icon", 0)); // locked: black
		// usable: white; after use, or short of cash: dark
		Assert.All(Enumerable.Range(1, 7), i => Assert.Contains("colour RGBA(1, 1, 1, 1)", Play.Look(output, "icon", i)));
		// Icon looks 8 to 14 are the second round: every extra is now either cooling down or too
		// dear.
		Assert.All(Enumerable.Range(8, 7), i => Assert.Contains("colour RGBA(0.15, 0.15, 0.15, 1)", Play.Look(output, "icon", i)));
		Assert.Contains("Text: \"14\"", Play.Look(output, "TimeWait"));
	}

	[Fact]
	public void EachUseMakesTheNextCooldownLongerByTheDelay()
	{
		// With no towers there are no kills, so only the two Money purchases change the cash.
		string output = new Play().Run(Start + Waves + "click Money\nwait 1\nlook Money/Item/TimeWait\nwait 14.1\nlook Money/Item/TimeWait\nclick Money\nwait 1\nlook Money/Item/TimeWait\nlook txtCash\n");
		Assert.Contains("Text: \"13\"", Play.Look(output, "TimeWait", 0)); // 15 s
		Assert.Contains("Text: \"\"", Play.Look(output, "TimeWait", 1));
		Assert.Contains("Text: \"18\"", Play.Look(output, "TimeWait", 2)); // 15 + 5 s
		// 300 minus 30, minus 30 again, gives 240.
		Assert.Equal("Cash:  240 $", Cash(output));
	}
}
