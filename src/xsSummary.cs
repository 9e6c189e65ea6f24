/*
 * Fills the summary screen's labels once at start from the counters saved by Level. Unassigned
 * labels are skipped, and the values don't refresh while the screen stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsSummary : MonoBehaviour {
	public Text txtTimesPlayed;
	public Text txtWin;
	public Text txtFailed;
	public Text txtKilled;
	public Text txtLastKilled;
	public Text txtLastLives;
	
	// Use this for initialization
	void Start () {
		
		// start
		int time_play = Level.getTimesPlayed ();
		int time_win = Level.getTimesWin ();
		
		int killed = Level.getEnemyKilled ();
		int last_killed = Level.getLastKilled ();
		int last_lives = Level.getLastLives ();
		
		if (txtTimesPlayed != null) {
			txtTimesPlayed.text = "Played: " + time_play;
		}
		
		if (txtWin != null) {
			txtWin.text = "Win: " + time_win;
		}
		
		if (txtFailed != null) {
			// Losses are not saved on their own but derived as plays minus wins, e.g. 12 played
			// and 5 won shows Lose: 7.
			txtFailed.text = "Lose: " + (time_play - time_win);
		}
		
		if (txtKilled != null) {
			txtKilled.text = "Killed: " + killed;
		}
		
		if (txtLastKilled != null) {
			txtLastKilled.text = "Last Killed: " + last_killed;
		}
		
		if (txtLastLives != null) {
			txtLastLives.text = "Last Lives: " + last_lives;
		}
	}
}
