/*
 * Checks the saved-progress API of Level and the xsCrypto string round trip, each test against a
 * prefs file of its own.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// The PLAYERPREFS_FILE variable is shared by the whole process, and tests in the same xUnit
/// collection do not run at the same time.
/// </summary>
[Collection("Engine")]
public class LevelTests
{
	public LevelTests()
	{
		// Each test's new file has nothing saved in it, so every getter first reads 0.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs"));
	}

	[Fact]
	public void StatisticsReadZeroUnsavedAndBackWhenWrittenEachUnderItsOwnKey()
	{
		var stats = new (Action<int> set, Func<int> get)[] {
			(Level.setLastLives, Level.getLastLives), (Level.setLastKilled, Level.getLastKilled),
			(Level.setTimesWin, Level.getTimesWin), (Level.setTimesPlayed, Level.getTimesPlayed),
			(Level.setEnemyKilled, Level.getEnemyKilled) };
		foreach (var s in stats) Assert.Equal(0, s.get());
		for (int i = 0; i < stats.Length; i++) stats[i].set(100 + i);
		for (int i = 0; i < stats.Length; i++) Assert.Equal(100 + i, stats[i].get());

		// Enemy kills were set to 104 (the fifth stat, 100 + 4), so adding 15 gives 119. Wins were
		// set to 102, so adding one gives 103.
		Level.addEnemyKilled(15);
		Level.addTimesWin();
		Assert.Equal(119, Level.getEnemyKilled());
		Assert.Equal(103, Level.getTimesWin());
	}

	[Fact]
	public void ProgressReadsZeroUnsavedRoundTripsEachLevelAndKeepsLevelsPastSevenAsSeven()
	{
		Assert.Equal(0, Level.getHighLevel());
		Assert.Equal(0, Level.getPassedLevel());
		Assert.Equal(0, Level.getCurrentLevel());
		for (int l = 1; l <= 7; l++)
		{
			Level.setCurrentLevel(l);
			Assert.Equal(l, Level.getCurrentLevel());
		}
		Level.setHightLevel(3);
		Level.setPassedLevel(9);
		Assert.Equal(3, Level.getHighLevel());
		Assert.Equal(7, Level.getPassedLevel());
		Assert.Equal(7, Level.getCurrentLevel());
	}

	[Fact]
	public void BestLivesAreKeptPerLevelWithLevelsOutsideOneToSevenClamped()
	{
		Assert.Equal(0, Level.getLivesHigh(4));
		for (int l = 1; l <= 7; l++) Level.setLivesHigh(l, l + 2);
		for (int l = 1; l <= 7; l++) Assert.Equal(l + 2, Level.getLivesHigh(l));
		// Level 12 is stored as level 7, and level 0 as level 1; both overwrite the values set in
		// the loop.
		Level.setLivesHigh(12, 1);
		Level.setLivesHigh(0, 5);
		Assert.Equal(1, Level.getLivesHigh(7));
		Assert.Equal(5, Level.getLivesHigh(1));
	}

	[Fact]
	public void CryptoRoundTripsAndDoesNotStorePlainText()
	{
		string enc = xsCrypto.EncryptStringAES("1234");
		Assert.NotEqual("1234", enc);
		Assert.Equal("1234", xsCrypto.DecryptStringAES(enc));
	}
}
