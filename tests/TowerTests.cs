/*
 * Places one tower in mission 1 (mission 2 for the laser), starts the waves and samples enemies,
 * towers and effects with repeated looks, then parses health, positions, widths and particle
 * states from the printed lines. Samples cuts the output at each look of an enemy, so each piece
 * holds that enemy plus the looks that followed it; Healths collects the enemy's health per look,
 * and At with Near compares x and z positions. Some assertions turn counts of samples into seconds
 * at 30 frames per second. WaveSlowRuleTests checks the wave station's slow rule in-process, on
 * the shared engine.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Printed;

/// <summary>
/// Each tower placed from the inventory in mission 1, the waves started, and what the player prints.
/// A tower at cell [25,18] (x -30, z -2) has every point of the entry gate in its range but the flame's.
/// </summary>
public class TowerTests
{
	/// <summary>
	/// Drag spacing is set to 0 before the mission, so each Place drops its tower on the aimed
	/// cell.
	/// </summary>
	internal const string Start = Play.NoDragSpacing + Play.Mission1;

	/// <summary>
	/// An empty group from a missing pattern makes float.Parse throw.
	/// </summary>
	internal static float Num(string text, string pattern) => float.Parse(Regex.Match(text, pattern).Groups[1].Value, CultureInfo.InvariantCulture);

	internal static float Health(string look) => Num(look, @"health (-?[\d.]+)");

	/// <summary>The health of every look at that enemy, in order.</summary>
	internal static float[] Healths(string output, string name) =>
		Regex.Matches(output, "^" + Regex.Escape(name) + @": active.*\n(?:  .*\n)*?  xsEnemy: health (-?[\d.]+)", RegexOptions.Multiline)
			.Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

	/// <summary>The output cut at each look at NAME: one piece a sample that starts with that look.</summary>
	internal static string[] Samples(string output, string name) => Regex.Split(output, "(?=^" + Regex.Escape(name) + ": )", RegexOptions.Multiline).Skip(1).ToArray();

	/// <summary>The (x, z) of the n-th "(x, y, z)" in the text.</summary>
	internal static (float x, float z) At(string text, int n = 0)
	{
		// Takes the n-th "(x, y, z)" anywhere in the text; the indexer throws when there are fewer
		// than n + 1 triples.
		GroupCollection v = Regex.Matches(text, @"\((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)")[n].Groups;
		// The y value is dropped, so heights never affect the comparisons.
		return (float.Parse(v[1].Value, CultureInfo.InvariantCulture), float.Parse(v[3].Value, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Checks each axis on its own, a square rather than a circle of side 2 × by.
	/// </summary>
	internal static void Near((float x, float z) a, (float x, float z) b, float by) =>
		Assert.True(System.Math.Abs(a.x - b.x) <= by && System.Math.Abs(a.z - b.z) <= by, $"{a} is not within {by} of {b}");

	[Fact]
	public void CannonHitsItsTargetEveryHalfReloadWithFlashAndExplosionAtTheTarget()
	{
		string output = new Play().Run(Start + Play.Place("Cannon", "cell [25,18]") + "click StartWave\nwait 2.5\n"
			+ Times("look Tank(Clone)\nlook Cannon(Clone)/Station/muzzle/flash\nlook Cannon(Clone)/Explosion\n", 14)); // 3 frames a sample
		string[] samples = Samples(output, "Tank(Clone)");
		float[] health = samples.Select(Health).ToArray();
		// A hit is a sample whose health is exactly 8 below the one before it.
		int[] hits = Enumerable.Range(1, health.Length - 1).Where(i => health[i] == health[i - 1] - 8).ToArray();
		Assert.True(hits.Length >= 2, "two hits of 8: " + string.Join(" ", health));
		// For example, a gap of 6 samples × 3 frames / 30 frames a second gives 0.6 seconds.
		Assert.InRange((hits[1] - hits[0]) * 3 / 30f, 0.5f, 0.75f); // reload 1.2: a shot each 0.6 s
		Assert.Contains(samples, s => Num(s, @"cannon_flash, colour RGBA\(1, 1, 1, ([\d.]+)\)") > 0);
		Assert.Contains("ParticleSystem: playing", samples[hits[0]]);
		// The explosion's position is the first triple after its name in the hit sample; it is
		// compared with the tank's position.
		Near(At(samples[hits[0]].Substring(samples[hits[0]].IndexOf("Explosion: "))), At(samples[hits[0]]), 2.5f);
	}

	[Fact]
	public void LauncherFiresOneMissileAVolleyTwoAtLevelFiveThatHitExplodeAtTheTargetAndGoBackToThePool()
	{
		string output = new Play().Run(Start + Play.Place("MissileLauncher", "cell [25,18]") + "click StartWave\nwait 2.3\n"
			+ Times("look Tank(Clone)\nlook Missile(Clone)\nlook MissileExplosion(Clone)\n", 8) + "click ForceUpgrade\nwait 0.2\n" + Times("look\n", 8));
		string[] samples = Samples(output.Substring(0, output.IndexOf("scene Zone1")), "Tank(Clone)");
		// The first sample where the tank's health has dropped below 40.
		int hit = System.Array.FindIndex(samples, s => Health(s) < 40);
		Assert.Equal(30, Health(samples[hit])); // one missile of 10
		// A missile was in flight before the hit and back in the pool when it landed.
		Assert.Contains(samples.Take(hit), s => s.Contains("Missile(Clone): active"));
		Assert.Contains("Missile(Clone): inactive", samples[hit]);
		string explosion = samples[hit].Substring(samples[hit].IndexOf("MissileExplosion(Clone): active"));
		Near(At(explosion), At(samples[hit]), 1.5f);
		// At level 5 (forced) a volley is two missiles from two launch points.
		string volley = Scenes(output).OrderBy(l => Count(l, "Missile(Clone)")).Last();
		// The whole-scene look with the most missiles must show them at two different positions.
		Assert.Equal(2, Regex.Matches(volley, @"Missile\(Clone\) \[xsMissile\] at (\(.*\))").Select(m => m.Groups[1].Value).Distinct().Count());
	}

	[Fact]
	public void MissileHitsAJetForFourTimesItsDamage()
	{
		// Waves 1 and 2 walk out of range first; then the first jet flies in alone.
		string output = new Play().Run(Start + Play.Place("MissileLauncher", "cell [25,18]") + "click StartWave\nclick NextWave\nwait 8\n"
			+ "click NextWave\nwait 2.4\n" + Times("wait 0.1\nlook Jet(Clone)\n", 15));
		float[] health = Healths(output, "Jet(Clone)");
		Assert.Contains(10, health); // 50 - 4 x 10
		// Every health is either untouched or after exactly one hit.
		Assert.All(health, h => Assert.True(h == 50 || h == 10, "hit for 40: " + h));
	}

	[Fact]
	public void ThunderBoltHitsTheFirstTargetAndItsChildBoltsGiveTheNextTargetsAShare()
	{
		string output = new Play().Run(Start + Play.Place("Thunder", "cell [25,18]") + "click StartWave\nwait 2.4\n" + Times("wait 0.1\nlook Tank(Clone)\n", 15));
		float[] health = Healths(output, "Tank(Clone)");
		Assert.Contains(28, health); // the first tank: the bolt's full 12
		Assert.Contains(36, health); // the second: a child's 12 / 3
	}

	[Fact]
	public void LaserRayRunsToTheTargetHurtsItWidensWithTheLevelAndCollapsesWhileUpgradingOrWithoutTarget()
	{
		Play play = new Play();
		play.Run(Play.NoDragSpacing + "click cbPassM01\nclick ConfigUpdate\n"); // mission 2, for the cash to upgrade
		string output = play.Run("click Level2\nwait 2.5\nclick GuideClose\n" + Play.Place("Laser", "cell [25,18]") + "look Laser(Clone)\nclick StartWave\nwait 2.7\n"
			+ "look Laser(Clone)\nlook Tank(Clone)\nclick Up\nwait 0.1\nlook Laser(Clone)\nwait 2\nlook Laser(Clone)\n");
		string[] laser = Enumerable.Range(0, 4).Select(i => Play.Look(output, "Laser(Clone)", i)).ToArray();
		// Before the wave, the laser's second and third triples coincide, so the ray is collapsed.
		Assert.Equal(At(laser[0], 1), At(laser[0], 2));
		string tank = Play.Look(output, "Tank(Clone)");
		// With a target, the ray's third triple lies at the tank.
		Near(At(tank), At(laser[1], 2), 0.5f);
		Assert.Contains("width 1.2", laser[1]);
		Assert.True(Health(tank) < 50 && (50 - Health(tank)) % 4 == 0, "hurt by 4 a hit: " + Health(tank));
		Assert.Contains("upgrading", laser[2]);
		// While upgrading, the ray collapses again even though the tank may still be in range.
		Assert.Equal(At(laser[2], 1), At(laser[2], 2));
		Assert.Contains("level 2", laser[3]);
		Assert.Contains("width 2.4", laser[3]);
		Assert.NotEqual(At(laser[3], 1), At(laser[3], 2));
	}

	[Fact]
	public void FlameReachesTheRangeTowardTheTargetBurnsItAndGoesOutWithoutTarget()
	{
		string output = new Play().Run(Start + Play.Place("Flame", "cell [25,18]") + "look FlameRay\nclick StartWave\nwait 2.4\n"
			+ Times("wait 0.1\nlook FlameRay\nlook Tank(Clone)\n", 12) + "wait 7\nlook FlameRay\n");
		// One "start size" line per FlameRay look, in order: before the wave, during firing, and
		// after 7 seconds with no target.
		string[] ray = Regex.Matches(output, "start size .*").Select(m => m.Value).ToArray();
		Assert.Equal("start size 0, start speed 0", ray[0]);
		Assert.Contains("start size 2, start speed 10", ray);
		float[] health = Healths(output, "Tank(Clone)");
		Assert.Contains(health, h => h < 40);
		// Every health seen is a multiple of 5, so each burn takes 5.
		Assert.All(health, h => Assert.True(h % 5 == 0, "burnt by 5 a time: " + h));
		Assert.Equal("start size 0, start speed 0", ray.Last());
	}

	[Fact]
	public void WaveStationHurtsAndSlowsWithWaveEffectAndLightningAndTheSpeedComesBackOutOfRange()
	{
		string output = new Play().Run(Start + Play.Place("WaveStation", "cell [25,18]") + "click StartWave\nwait 2.7\nlook Tank(Clone)\nlook\nwait 9.5\nlook Tank(Clone)\n");
		string inRange = Play.Look(output, "Tank(Clone)", 0), left = Play.Look(output, "Tank(Clone)", 1);
		Assert.Contains("health 37, speed 4.2", inRange);
		Assert.Contains("WaveEffect(Clone)", inRange);
		// The whole run printed only one Lightning clone.
		Assert.Equal(1, Count(output, "Lightning(Clone)"));
		// Once out of range, the tank walks at 6 again and no longer carries the wave effect.
		Assert.Contains("speed 6", left);
		Assert.True(Health(left) < 40);
		Assert.DoesNotContain("WaveEffect", left);
	}

	[Fact]
	public void NuclearBaseHurtsEveryEnemyInRangeAtOnce()
	{
		string output = new Play().Run(Start + Play.Place("NuclearBase", "cell [25,18]") + "click StartWave\nclick NextWave\nwait 2.8\nlook Tank(Clone)\n"
			+ "wait 2.5\nlook Crawler(Clone)\nlook NuclearBase(Clone)/Blast\n");
		Assert.Equal(25, Health(Play.Look(output, "Tank(Clone)")));
		// The second crawler was never the first target, yet took the blast with the others.
		Assert.Equal(65, Health(Play.Look(output, "Crawler(Clone)")));
		Assert.Contains("ParticleSystem: playing", Play.Look(output, "Blast"));
	}

	[Fact]
	public void PowerBaseBoostsTheTowerBesideItWithARayUntilSold()
	{
		// The power base and the cannon stand two cells apart in the same row; the base is then
		// selected by aiming at it and tapping the play area, and sold.
		string output = new Play().Run(Start + Play.Place("PowerBase", "cell [23,24]") + Play.Place("Cannon", "cell [23,22]")
			+ "look Cannon(Clone)\nlook PowerRay(Clone)\naim PowerBase(Clone)\nclick PlayArea\nclick Sell\nwait 0.5\nlook Cannon(Clone)\nlook\n");
		Assert.Contains("damage 9.6", Play.Look(output, "Cannon(Clone)", 0));
		Assert.Contains("from (-6, 0.9, -10) to (-14, 0.9, -10)", Play.Look(output, "PowerRay(Clone)"));
		// The comma keeps "damage 8" from matching a longer number such as 8.x.
		Assert.Contains("damage 8,", Play.Look(output, "Cannon(Clone)", 1));
		Assert.Equal(0, Count(Scenes(output).Last(), "PowerRay(Clone)"));
	}

	[Fact]
	public void BoostReachesATowerPlacedBeforeThePowerBaseAndItsHits()
	{
		// Here the cannon is placed first, and the base placed after it must still boost it.
		string output = new Play().Run(Start + Play.Place("Cannon", "cell [25,18]") + Play.Place("PowerBase", "cell [25,20]") + "click StartWave\nwait 2.4\n"
			+ Times("wait 0.1\nlook Tank(Clone)\n", 8));
		// Each loss from 40 divided by 9.6 must be a whole number of hits: 40 − 20.8 = 19.2 gives
		// 2.
		float[] lost = Healths(output, "Tank(Clone)").Select(h => (40 - h) / 9.6f).ToArray();
		Assert.Contains(lost, n => n > 0);
		Assert.All(lost, n => Assert.True(System.Math.Abs(n - System.MathF.Round(n)) < 0.01f, "hit for 9.6 each"));
	}

	[Fact]
	public void MoneyBuildingPaysEachPeriodOnlyOncePlaced()
	{
		// The building is held for 5.5 seconds before release; it pays nothing until it is placed,
		// then 10 after one more period.
		string output = new Play().Run(Start + "press MoneyBuilding\nwait 5.5\naim cell [29,30]\nwait 0.1\nrelease MoneyBuilding\nlook txtCash\nwait 5.1\nlook txtCash\nlook CashFloat(Clone)/Text\n");
		Assert.Contains("Cash:  150 $", Play.Look(output, "txtCash", 0)); // nothing while dragged
		Assert.Contains("Cash:  160 $", Play.Look(output, "txtCash", 1));
		Assert.Contains("TextMesh: \"10$\"", Play.Look(output, "Text"));
	}

	[Fact]
	public void MissionCompletesOnceEveryEnemyAndSplitChildDiedOrPassed()
	{
		// The cannons kill tanks and a crawler, whose two children walk on; the rest passes.
		string output = new Play().Run(Start + Play.Place("Cannon", "cell [26,22]") + Play.Place("Cannon", "cell [26,26]") + Play.Place("Cannon", "cell [26,30]")
			+ "click StartWave\nwait 7\nclick NextWave\nclick NextWave\n" + Times("wait 0.5\nlook\n", 44));
		// A split crawler's children appeared.
		Assert.Contains("SmallCrawler(Clone) [", output);
		int end = output.IndexOf("scene: ZoneComplete");
		Assert.True(end > 0, "the mission completed");
		// The last look before, while the completed game stands still: no enemy is left.
		string last = Scenes(output.Substring(0, end)).Last();
		// The pattern "Crawler\(Clone\) \[" also matches SmallCrawler(Clone) [, so split children
		// count as enemies here too.
		Assert.DoesNotMatch(@"(Tank|Crawler|Jet)\(Clone\) \[", last);
	}
}

[Collection("Engine")]
public class WaveSlowRuleTests
{
	/// <summary>
	/// Each test starts with the Empty scene freshly loaded, as in RulesTests.
	/// </summary>
	public WaveSlowRuleTests()
	{
		Engine.RegisterScene("Empty", () => { });
		Engine.LoadScene("Empty");
	}

	[Fact]
	public void WaveStationSlowsByItsLevelsPercentButNeverLowersAStrongerSlow()
	{
		GameObject go = new GameObject("station");
		go.AddComponent<xsWeapon>()._level = 2;
		go.AddComponent<xsWeaponController>();
		xsWaveStationMovement station = go.AddComponent<xsWaveStationMovement>();
		station.MaxLightingNumber = -1;
		// One frame is run so that the added components have gone through a frame before
		// fireTarget.
		Engine.RunFrame();
		xsEnemy weak = new GameObject("weak").AddComponent<xsEnemy>(), strong = new GameObject("strong").AddComponent<xsEnemy>();
		weak.speed_percent_decrease = 10;
		strong.speed_percent_decrease = 45;
		station.fireTarget(new List<GameObject> { weak.gameObject, strong.gameObject });
		// The level-2 station raises a 10 percent slow to 35 but leaves 45 alone, so the stronger
		// of the two slows is kept.
		Assert.Equal(35, weak.speed_percent_decrease);
		Assert.Equal(45, strong.speed_percent_decrease);
	}
}
