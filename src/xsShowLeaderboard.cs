/*
 * Shows the Google Play Games leaderboard on request. It activates the platform and signs the user
 * in if needed. It then reports the highest level minus one as the score and opens the leaderboard
 * UI. The processing flag ignores repeated calls until sign-in fails or the leaderboard step ends.
 */
using GooglePlayGames;
using UnityEngine;

public class xsShowLeaderboard : MonoBehaviour
{
    private const string LEADER_BOARD_ID = "YOUR_LEADERBOARD_ID";

    private bool processing;

    public void action()
    {
        /////// Cant show when authenticating
        if (processing)
            return;

        PlayGamesPlatform.Activate();
        processing = true;

        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                AuthCallback(success);
            });
        }
        else
        {
            showLeaderboard();
        }
    }

    private void AuthCallback(bool success)
    {
        if (success)
            showLeaderboard();
        else
            processing = false;
    }

    public void showLeaderboard()
    {
        if (Social.localUser.authenticated)
        {

            // A high level of 5 submits a score of 4.
            int highLevel = Level.getHighLevel() - 1;
            Social.ReportScore(highLevel, LEADER_BOARD_ID, (bool success) =>
            {
                ReportScoreCallback(success);
            });
            PlayGamesPlatform.Instance.ShowLeaderboardUI(LEADER_BOARD_ID);
        }

        // This is cleared even when the user is not signed in, so the next action can try again.
        processing = false;
    }

    private void ReportScoreCallback(bool success)
    {

    }
}
