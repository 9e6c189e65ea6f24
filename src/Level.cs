/*
 * Saves the player's progress and statistics in PlayerPrefs through static accessors. Counters
 * such as wins, plays, kills and each level's best lives are stored as decimal text encrypted with
 * xsCrypto. They read back as 0 when the key is missing or decrypts to blank. The highest, passed
 * and current level are not stored as numbers but as the matching entry of the _level table, and
 * findLevel translates in both directions. The add methods read the current value and write it
 * back changed, so they rely on their get and set pair using the same key.
 */
using System;
using UnityEngine;

public class Level {
	
	/// <summary>
	/// Equals the seven entries of _level and _lives_high. The lookups below use the table lengths
	/// instead, so adding a level means extending both tables as well.
	/// </summary>
	static int MAX_LEVEL = 7;
	/// <summary>
	/// PlayerPrefs keys for the single-valued records; each is read and written only through its
	/// paired get and set methods below.
	/// </summary>
	static string HIGH_LEVEL = "HLdbaADGVCADYldankhakdhhoe";				// 0
	static string CURRENT_LEVEL = "AAPPDQQERDaklbnaldfGHG";				// 1
	static string PASSED_LEVEL = "QEREPEPQERUDNADNFKADKQWEK";				// 2
	static string TIMES_PLAYED = "OopeurolakagiqeqlrlaRRdq";				// 3
	static string ENEMY_KILLED = "a3qlnxckahiqerlandfnbxqe";				// 4
	static string TIMES_WIN = "eoqerohaknkchvlapqpejrlahdfl";				// 5
	static string LAST_ENEMY_KILLED = "45234dfghsdcvxvadfwerqwer";		// 6
	static string LAST_LIVES = "89uyjkfgscvqw4tjgn,tykui463yrfgsdacvxcvadf";				// 7
	
	
	/// <summary>
	/// Each entry is the saved value for one level number, with entry i standing for level i+1.
	/// Changing or reordering an entry makes saved progress read back as 0 or as another level.
	/// </summary>
	static string[] _level = {
		"falshdfqopepqwenlasdnvlaheofhasoedaldf",						// level 1
		"2ald,ncvkaghieqpdfglahgaiouyiqbnkdak;w",						// level 2
		"asdhfashdfkas;cxvjqoeyqirngpadkanc;qae",						// level 3
		"faskdhfperoqweyhroqywalncv,bakdfiqeriq",						// level 4
		"faoeqoqueoqwerkl,abvbxlqpepqp203434d34",						// level 5
		"fkahqoerqwkfsaxcknakldfnqlwerhqwuiykdg",						// level 6
		"24opadcvp1934bkv4357890dksajfnckvn6524"						// level 7
	};
	
	/// <summary>
	/// PlayerPrefs keys, one per level, each holding that level's encrypted best lives count; the
	/// index is the level minus 1, clamped into range by the accessors.
	/// </summary>
	static string[] _lives_high = {
		"ldhfasncankldashfoqe;qrjlfdasnsaxeqer",			// level 1
		"2aldqoeuroqwuerjhdf,ancvlahqerklahdfo",			// level 2
		"asdhfashdfkas;esdnrtyueqcvafadsf;qaer",			// level 3
		"qertqdfvasvhtuyetyqfqwerqwerqwerqwerr",			// level 4
		"qqetuyiuymfgbsdaefeqwqrewrqwerqwerqwr",			// level 5
		"fikluiopyuerrqwefdavfadfgarfqwerqwerq",			// level 6
		"402549037162384-vslbndknvkadhfkc,mxcn"			// level 7
	};
	
	// Player's summary
	
	public static void setLastLives(int lives) {
		// Stored as the encrypted decimal text of the value, e.g. 3 is saved as the encryption of
		// "3".
		string enc = xsCrypto.EncryptStringAES (lives + string.Empty);
		PlayerPrefs.SetString (LAST_LIVES, enc);
	}
	
	public static int getLastLives() {
		string getString = PlayerPrefs.GetString (LAST_LIVES);
		// GetString returns an empty string for a missing key, so a player with nothing saved gets
		// 0 without any decryption.
		if (getString == null || getString.Trim ().Length == 0) {
			return 0;
		}
		
		string v = xsCrypto.DecryptStringAES (PlayerPrefs.GetString (LAST_LIVES));
		// A blank decryption result counts as 0; int.Parse still throws on any other non-numeric
		// text.
		if (v == null || v.Trim().Length == 0) {
			v = "0";
		}
		return int.Parse (v);
	}
	
	public static void setLastKilled(int kills) {
		string enc = xsCrypto.EncryptStringAES (kills + string.Empty);
		PlayerPrefs.SetString (LAST_ENEMY_KILLED, enc);
	}
	
	public static int getLastKilled() {
		string getString = PlayerPrefs.GetString (LAST_ENEMY_KILLED);
		if (getString == null || getString.Trim ().Length == 0) {
			return 0;
		}
		
		string v = xsCrypto.DecryptStringAES (PlayerPrefs.GetString (LAST_ENEMY_KILLED));
		if (v == null || v.Trim().Length == 0) {
			v = "0";
		}
		return int.Parse (v);
	}
	
	public static void setLivesHigh(int level, int lives) {
		string enc = xsCrypto.EncryptStringAES (lives + string.Empty);
		// Clamps the level into the table: level 0 or below uses slot 0, and level 9 uses slot 6,
		// the seventh level's key. Out-of-range levels therefore overwrite the first or last
		// record.
		int _level = level - 1;
		if (_level < 0) {
			_level = 0;
		}
		
		if (_level > _lives_high.Length - 1) {
			_level = _lives_high.Length - 1;
		}
		
		PlayerPrefs.SetString (_lives_high [_level], enc);
	}
	
	/// <summary>
	/// Uses the same clamping as setLivesHigh, so the read and the write for a given level hit the
	/// same key.
	/// </summary>
	public static int getLivesHigh(int level) {
		int _level = level - 1;
		if (_level < 0) {
			_level = 0;
		}
		
		if (_level > _lives_high.Length - 1) {
			_level = _lives_high.Length - 1;
		}
		
		string getString = PlayerPrefs.GetString (_lives_high [_level]);
		if (getString == null || getString.Trim ().Length == 0) {
			return 0;
		}
		
		string v = xsCrypto.DecryptStringAES (PlayerPrefs.GetString (_lives_high [_level]));
		if (v == null || v.Trim().Length == 0) {
			v = "0";
		}
		return int.Parse (v);
	}
	
	public static void setTimesWin(int times) {
		string enc = xsCrypto.EncryptStringAES (times + string.Empty);
		PlayerPrefs.SetString (TIMES_WIN, enc);
	}
	
	public static int getTimesWin() {
		string getString = PlayerPrefs.GetString (TIMES_WIN);
		if (getString == null || getString.Trim ().Length == 0) {
			return 0;
		}
		
		string v = xsCrypto.DecryptStringAES (PlayerPrefs.GetString (TIMES_WIN));
		if (v == null || v.Trim().Length == 0) {
			v = "0";
		}
		return int.Parse (v);
	}
	
	public static void addTimesWin () {
		// Read-modify-write: a missing record reads as 0, so the first win stores 1.
		int times = getTimesWin ();
		setTimesWin (times + 1);
	}
	
	public static void setTimesPlayed(int times) {
		string enc = xsCrypto.EncryptStringAES (times + string.Empty);
		PlayerPrefs.SetString (TIMES_PLAYED, enc);
	}
	
	public static int getTimesPlayed() {
		string getString = PlayerPrefs.GetString (TIMES_PLAYED);
		if (getString == null || getString.Trim ().Length == 0) {
			return 0;
		}
		
		string v = xsCrypto.DecryptStringAES (PlayerPrefs.GetString (TIMES_PLAYED));
		if (v == null || v.Trim().Length == 0) {
			v = "0";
		}
		return int.Parse (v);
	}
	
	public static void addTimesPlayed() {
		int times = getTimesPlayed ();
		setTimesPlayed (times + 1);
	}
	
	public static void setEnemyKilled (int killed) {
		string enc = xsCrypto.EncryptStringAES (killed + string.Empty);
		PlayerPrefs.SetString (ENEMY_KILLED, enc);
	}
	
	public static int getEnemyKilled () {
		string getString = PlayerPrefs.GetString (ENEMY_KILLED);
		if (getString == null || getString.Trim ().Length == 0) {
			return 0;
		}
		
		string v = xsCrypto.DecryptStringAES (PlayerPrefs.GetString (ENEMY_KILLED));
		if (v == null || v.Trim().Length == 0) {
			v = "0";
		}
		return int.Parse (v);
	}
	
	public static void addEnemyKilled (int killed) {
		// Adds to the running total instead of replacing it, e.g. a stored 40 plus killed 5 saves
		// 45.
		int _killed = getEnemyKilled () + killed;
		setEnemyKilled (_killed);
	}
	
	// method operation
	
	public static int getHighLevel() {
		// Returns 0 when nothing is saved or the stored text matches no table entry; the menu
		// scripts treat 0 as level 1.
		string level = PlayerPrefs.GetString (HIGH_LEVEL);
		return findLevel (level);
	}
	
	public static void setHightLevel(int level) {
		// The number is written as its _level entry, not as digits, so it comes back only if
		// findLevel(string) recognises the value.
		PlayerPrefs.SetString (HIGH_LEVEL, findLevel (level));
	}
	
	public static int getPassedLevel() {
		string level = PlayerPrefs.GetString (PASSED_LEVEL);
		return findLevel (level);
	}
	
	public static void setPassedLevel(int level) {
		PlayerPrefs.SetString (PASSED_LEVEL, findLevel (level));
	}
	
	public static int getMaxLevel() {
		return MAX_LEVEL;
	}
	
	public static int getCurrentLevel() {
		string level = PlayerPrefs.GetString (CURRENT_LEVEL);
		return findLevel (level);
	}
	
	public static void setCurrentLevel(int level) {
		PlayerPrefs.SetString (CURRENT_LEVEL, findLevel (level));
	}
	
	/// <summary>
	/// Matches the table exactly: entry i returns level i+1. Anything else returns 0, including the
	/// empty string saved for level 0.
	/// </summary>
	public static int findLevel(string value) {
		for(int i = 0; i < _level.Length; ++i) {
			if(value == _level[i]) {
				return i + 1;
			}
		}
		
		return 0;
	}
	
	public static string findLevel(int index) {
		// Levels above the table size clamp to the last entry, so 9 is saved as level 7. Level 0
		// maps to the empty string, which reads back as 0.
		if(index > _level.Length) {
			return _level[_level.Length - 1];
		} else if(index == 0) {
			return string.Empty;
		}
		
		return _level [index - 1];
	}
}
