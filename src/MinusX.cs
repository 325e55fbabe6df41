/*
 * Sets up a floating score popup: its colour and text, the mover's end offset, and one duration
 * shared by the mover and the fade-out.
 */
using UnityEngine;

public class MinusX : MonoBehaviour {
    public GUIText m_Text = null;
    public ggMoveGameObject m_MoveGO = null;
    public ggFadeGui m_FadeGui = null;

    public void Init(Color a_MinusTwoColor, float a_MinusTwoFadeDuration, Vector3 a_MinusTwoMoveOffset, string a_MinusTwoText, bool overrideText)
    {
        m_Text.color = a_MinusTwoColor;

        // Without override, every "X" in the prefab text is replaced, so "-X" with "2" gives "-2";
        // with override, the text becomes "+" plus the value.
        m_Text.text = (overrideText) ? ("+" + a_MinusTwoText) : m_Text.text.Replace("X", a_MinusTwoText);

        m_MoveGO.m_EndOffset = a_MinusTwoMoveOffset;
        m_MoveGO.m_Duration = a_MinusTwoFadeDuration;
        m_FadeGui.m_FadeOutDuration = a_MinusTwoFadeDuration;
    }
}
