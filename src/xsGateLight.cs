/*
 * Pulses the attached sprite's alpha between 0.5 and 1 at 0.5 per second, so each half cycle lasts
 * one second; it starts opaque and fades down first.
 */
using UnityEngine;

public class xsGateLight : MonoBehaviour {
    private bool fadeForward = false;
    SpriteRenderer sp;
    float fadeCount;
    float fadeSpeed = 0.5f;
    float minFade = 0.5f, maxFade = 1;

    // Use this for initialization
    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        fadeCount = fadeForward ? minFade : maxFade;
    }

    // Update is called once per frame
    void Update()
    {
        if (sp != null)
        {
            fadeCount += (fadeForward ? 1 : -1) * fadeSpeed * Time.deltaTime;
            Color c = sp.color;
            c.a = fadeCount;
            sp.color = c;
            // The direction flips only after a bound is crossed, so alpha can overshoot it by one
            // frame's step.
            if (fadeForward)
            {
                if (fadeCount > maxFade)
                {
                    fadeForward = false;
                }
            }
            else
            {
                if (fadeCount < minFade)
                {
                    fadeForward = true;
                }
            }
        }
    }
}
