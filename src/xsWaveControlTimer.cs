/*
 * Counts down to the next wave and starts it automatically. The component begins disabled.
 * startTimer resets the count and enables Update, which shows the whole seconds left from the
 * level's time between waves for the board's current wave. At zero, Update clears the label,
 * starts the next-wave coroutine and disables itself. stopTimer cancels the countdown and clears
 * the label.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class xsWaveControlTimer : MonoBehaviour
{
    private static xsWaveControlTimer s_cache = null;

    private xsGameController gc = null;
    private xsSetupLevel level = null;
    private xsBoard board = null;

    public Text txtTimer = null;
    private float time_count = 0f;

    public AudioClip sound_startWave = null;

    void Start()
    {
        gc = xsGameController.GetController();
        level = xsSetupLevel.GetLevel();
        board = xsBoard.getBoard();

        this.enabled = false;
    }

    void Update()
    {
        if (gc != null && gc.isPause())
        {
            return;
        }

        time_count += Time.deltaTime;
        // The cast truncates toward zero. With 10 s between waves and 9.4 s elapsed, (int)0.6 is
        // 0, so the wave starts while up to a second remains.
        int time_display = (int)(level.GetTimeBetweenWave(board.CurrentWave) - time_count);
        txtTimer.text = time_display <= 0 ? string.Empty : Convert.ToString(time_display);
        if (time_display <= 0)
        {
            StartCoroutine(xsBtnSendNextWave.startWave());
            this.enabled = false;
        }
    }

    public void startTimer()
    {
        time_count = 0;
        this.enabled = true;
    }

    public void stopTimer()
    {
        time_count = 0;
        this.enabled = false;
        txtTimer.text = string.Empty;
    }

    /// <summary>
    /// Caches the first tagged instance found. While none is found, each call searches again.
    /// </summary>
    public static xsWaveControlTimer getCache()
    {
        if (s_cache == null)
        {
            GameObject control = GameObject.FindGameObjectWithTag(Tags.WAVE_CONTROL_TIMER);
            if (control != null)
            {
                s_cache = control.GetComponent<xsWaveControlTimer>();
            }
        }

        return s_cache;
    }
}
