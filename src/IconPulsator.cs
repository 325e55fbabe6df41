/*
 * Makes a GUITexture's scale grow and shrink over and over. PulseIcon sets the pulsing flag and
 * starts a coroutine if none is running. Each coroutine run eases the scale from its current value
 * to amplitude times it when growing, or divided by it when shrinking, then starts the next half
 * in the opposite direction. After a shrink half the chain stops if pulsing has been cleared, and
 * the scale goes back to the rest value. pulsing records what was asked for; running records
 * whether a chain is still live.
 */
using UnityEngine;
using System.Collections;


public class IconPulsator : MonoBehaviour 
{
    public GUITexture m_Icon = null;
    public float m_PulsationDuration = 1.0f;
    public float m_PulsationAmplitude = 2.0f;
    public float m_PauseDuration;
    public bool m_PulseOnStart;

    /// <summary>
    /// Rest scale, read in both Awake and Start; Start's read replaces Awake's, so a scale change
    /// made between the two becomes the rest scale.
    /// </summary>
    private Vector3 m_DefaultLocalScale;
    private bool pulsing = false;
    private bool running = false;

    public void ResetDefaultLocalScale()
    {
        if (m_Icon)
        {
            m_Icon.transform.localScale = m_DefaultLocalScale;
        }
    }

    private void SetDefaultLocalScale()
    {
        if (m_Icon)
        {
            m_DefaultLocalScale = m_Icon.transform.localScale;
        }
    }

    void Awake()
    {
        SetDefaultLocalScale();
    }

    void Start () 
    {
        SetDefaultLocalScale();

        if (m_PulseOnStart)
        {
            PulseIcon();
        }
	}

    public void   PulseIcon()
    {
        if (pulsing)
            return;

        pulsing = true;
        // running keeps a second chain from starting while one is still finishing; that chain
        // reads the new pulsing value when its next shrink half ends.
        if (!running)
            StartCoroutine(PulseIcon(m_PulsationDuration,m_PulsationAmplitude, true));
    }

    public void PulseIcon(bool b)
    {
        // Passing false only clears the flag; the running cycle still ends after its next shrink
        // half and then restores the rest scale. Passing true before then lets that cycle go on.
        if (pulsing == b)
            return;
        pulsing = b;
        if(b && !running)
            StartCoroutine(PulseIcon(m_PulsationDuration, m_PulsationAmplitude, true));
    }

    IEnumerator PulseIcon(float duration, float amplitude, bool state)
    {
        running = true;
        Vector3 startScale = m_Icon.transform.localScale;

        // Example: amplitude 2 on scale 1 grows to 2, then the next half shrinks 2 back to 1, so
        // the halves alternate and end where they began.
        Vector3 finalScale = m_Icon.transform.localScale * (state ? amplitude : 1f / amplitude);

        float startTime = Time.time;
        float endTime = Time.time + duration;
        while (Time.time < endTime)
        {
            // K goes from 0 toward 1 over the duration; the loop exits before K reaches 1, so the
            // next step after the loop sets the exact end scale.
            float K = (Time.time - startTime) /duration;
            m_Icon.transform.localScale = ggMath.Lerp(startScale, finalScale, ggMath.EaseInOutQuad(0.0f, 1.0f, K));

            yield return new WaitForEndOfFrame();
        }

        m_Icon.transform.localScale = finalScale;

        yield return new WaitForEndOfFrame();

        // The pause comes only after a shrink half, while the icon sits at its smaller size.
        if (!state && m_PauseDuration > 0.0f)
        {
            yield return new WaitForSeconds(m_PauseDuration);
        }

        bool continuePulsing = true;

        if (!state && !pulsing)
        {
            continuePulsing = false;
        }

        if (continuePulsing)
        {
            StartCoroutine(PulseIcon(duration, amplitude, !state));
        }
        else
        {
            running = false;
            ResetDefaultLocalScale();
        }
    }

    public void Stop()
    {
        if (!pulsing)
            return;

        pulsing = false;
        running = false;
        // The scale is not reset here; call ResetDefaultLocalScale to restore it.
        StopAllCoroutines();
    }
}
