/*
 * Checks game rules in-process, without the player process: path finding, cell-path matching,
 * weapon stats under the extras, enemy speed under slowdown and freeze, the medal and life
 * conversions, and the object pool. Each test builds bare GameObjects, sets their fields directly
 * and reads the derived properties. The "Engine" collection keeps these tests from running in
 * parallel with other tests of that collection, which share the static engine and pool state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class RulesTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so every test starts with the Empty scene freshly
	/// loaded.
	/// </summary>
	public RulesTests()
	{
		Engine.RegisterScene("Empty", () => { });
		Engine.LoadScene("Empty");
	}

	/// <summary>
	/// Joins the steps' ToString texts, so a path reads as "[5, 3][5, 2]...", with coordinates as
	/// [row, col].
	/// </summary>
	static string Path(ArrayList steps) => string.Concat(steps.Cast<object>());

	[Fact]
	public void PathFindingGivesTheShortestPathOrNothingWhenTheGoalIsWalledOff()
	{
		// 1 is walkable, 0 blocked and 3 the goal: the expected path runs only through 1s from [5,
		// 3] to the 3 at [7, 0], and both of its ends are included.
		int[][] m = {
			new[] {1, 1, 1, 1, 1, 1, 1, 1},
			new[] {1, 0, 0, 0, 0, 0, 0, 1},
			new[] {1, 1, 0, 0, 0, 0, 0, 1},
			new[] {0, 1, 1, 1, 0, 0, 0, 1},
			new[] {1, 1, 0, 0, 0, 0, 0, 1},
			new[] {1, 1, 1, 1, 0, 0, 0, 1},
			new[] {1, 0, 0, 0, 0, 0, 0, 1},
			new[] {3, 1, 1, 1, 1, 1, 1, 1} };
		Assert.Equal("[5, 3][5, 2][5, 1][5, 0][6, 0][7, 0]", Path(xsPathFinding.shortestPath(m, 5, 3)));

		// Column 1 is all 0, so the goal at [0, 2] cannot be reached from [0, 0], and the result
		// is an empty list rather than null.
		int[][] walled = { new[] {1, 0, 3}, new[] {1, 0, 1}, new[] {1, 0, 1} };
		Assert.Empty(xsPathFinding.shortestPath(walled, 0, 0));
	}

	static xsCell Cell(int row, int col)
	{
		xsCell c = new GameObject("cell").AddComponent<xsCell>();
		c.row = row;
		c.col = col;
		return c;
	}

	[Fact]
	public void GroupCellPathMatchesSameCellsInSameOrderOnly()
	{
		var group = new GroupCellPath(new List<xsCell> { Cell(1, 2), Cell(3, 4) }, true, true);
		Assert.True(group.equals(new List<xsCell> { Cell(1, 2), Cell(3, 4) }));
		Assert.False(group.equals(new List<xsCell> { Cell(3, 4), Cell(1, 2) }));
		Assert.False(group.equals(new List<xsCell> { Cell(1, 2), Cell(3, 5) }));
		Assert.False(group.equals(new List<xsCell> { Cell(1, 2) }));
		// Two empty lists do not count as a match.
		Assert.False(new GroupCellPath(new List<xsCell>(), true, true).equals(new List<xsCell>()));
	}

	/// <summary>
	/// Sets the level field directly; the Level setter, which caps the value, is exercised
	/// separately in the stats test.
	/// </summary>
	static xsWeapon Weapon(int level)
	{
		xsWeapon w = new GameObject("weapon").AddComponent<xsWeapon>();
		w._level = level;
		return w;
	}

	/// <summary>
	/// Tagged "Extra" and holding all four extras; a test switches an extra on by setting its
	/// current time above zero.
	/// </summary>
	static xsExtraManager Extras()
	{
		GameObject go = new GameObject("extra") { tag = "Extra" };
		xsExtraManager em = go.AddComponent<xsExtraManager>();
		em.upgrade = go.AddComponent<xsExtraForceUpgrade>();
		em.speedup = go.AddComponent<xsExtraSpeedUp>();
		em.slowdown = go.AddComponent<xsExtraSlowDown>();
		em.freeze = go.AddComponent<xsExtraFreeze>();
		return em;
	}

	[Fact]
	public void WeaponStatsFollowLevelClampedToTheLastEntry()
	{
		xsWeapon w = Weapon(2);
		w.additionDamage = 20;
		Assert.Equal(3.6f, w.Damage, 3);
		Assert.Equal((30f, 2f, 200), (w.Range, w.ReloadTime, w.Cost));

		// With only two range entries, level 4 reads the last one, 20, while Cost still comes from
		// its own table.
		w._range = new float[] { 10, 20 };
		w.Level = 4;
		Assert.Equal((20f, 400), (w.Range, w.Cost));
		// A Level above the top is stored as 4.
		w.Level = 9;
		Assert.Equal(4, w.Level);
	}

	[Fact]
	public void ForcedUpgradeReportsMaxLevelButSellsAtOwnLevelAndSpeedUpCutsReload()
	{
		xsExtraManager em = Extras();
		xsWeapon w = Weapon(1);
		Assert.Equal((1, 2f), (w.Level, w.Damage));

		// While the upgrade runs, Level and Damage read level 5, but Sell stays at the level-1
		// value of 140.
		em.upgrade.upgrade_currenttime = 5;
		Assert.Equal((5, 5f, 140), (w.Level, w.Damage, w.Sell));
		em.upgrade.upgrade_currenttime = 0;

		w._level = 2;
		// The rate alone changes nothing; once the timer runs, a reload of 2 becomes 2 × (1 −
		// 0.25) = 1.5.
		em.speedup.speed_up_rate = 25;
		Assert.Equal(2f, w.ReloadTime);
		em.speedup.speed_up_currenttime = 5;
		Assert.Equal(1.5f, w.ReloadTime, 3);
	}

	/// <summary>
	/// With a base speed of 4, the expected speed is 4 × (1 − the larger slow / 100), cut at 0, and
	/// 0 while frozen: for example own 25 against an active 50 gives 4 × 0.5 = 2, and 150 gives −2,
	/// which is cut to 0.
	/// </summary>
	[Theory]
	[InlineData(25, 0, 0, 3f)]    // own slow only (extra's slow inactive)
	[InlineData(25, 5, 0, 2f)]    // extra's 50% outweighs own 25%
	[InlineData(75, 5, 0, 1f)]    // own 75% outweighs extra's 50%
	[InlineData(150, 0, 0, 0f)]   // never below 0
	[InlineData(0, 5, 5, 0f)]     // freeze outweighs slow
	public void EnemySpeedUnderSlowDownAndFreeze(float own, float slowTime, float freezeTime, float expected)
	{
		xsExtraManager em = Extras();
		em.slowdown.slow_down_rate = 50;
		em.slowdown.slow_down_currenttime = slowTime;
		em.freeze.freeze_currenttime = freezeTime;
		xsEnemy e = new GameObject("enemy").AddComponent<xsEnemy>();
		e._speed = 4;
		e.speed_percent_decrease = own;
		Assert.Equal(expected, e.speed, 3);
	}

	[Fact]
	public void MedalsFromLivesAndLivesFromMedals()
	{
		// 0 to 7 lives earn one medal, 8 earn two, and 9 or more earn three.
		Assert.Equal(new[] { 1, 1, 2, 3, 3 }, new[] { 0, 7, 8, 9, 20 }.Select(xsMedalBar.getNumberOfMedal));
		// Medals 1 to 3 map to 1, 8 and 9 lives; 0 and 4 map to 0.
		Assert.Equal(new[] { 0, 1, 8, 9, 0 }, new[] { 0, 1, 2, 3, 4 }.Select(xsMedalBar.getLivesFromMedal));
		for (int m = 1; m <= 3; m++) Assert.Equal(m, xsMedalBar.getNumberOfMedal(xsMedalBar.getLivesFromMedal(m)));
	}

	[Fact]
	public void PoolKeepsOneStackPerTypeDeactivatingOnAddAndReactivatingOnGet()
	{
		// The pool is static, so it is cleared before and after the test to keep its stacks from
		// leaking into other tests.
		xsPool.clear();
		GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
		xsPool.add(1, a);
		xsPool.add(1, b);
		xsPool.add(2, c);
		Assert.False(a.activeSelf || b.activeSelf || c.activeSelf);
		Assert.Equal((2, 1), (xsPool.count(1), xsPool.count(2)));

		// b was added after a, so it is returned first: each type's stack is last in, first out.
		Assert.Same(b, xsPool.get(1));
		Assert.True(b.activeSelf);
		Assert.Same(c, xsPool.get(2));
		// An emptied type and a type never added both give null.
		Assert.Null(xsPool.get(2));
		Assert.Null(xsPool.get(99));
		Assert.Equal((1, 0), (xsPool.count(1), xsPool.count(2)));
		xsPool.clear();
	}
}
