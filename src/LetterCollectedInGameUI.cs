/*
 * Fills GUI letter slots as letters are collected, then slides them into a centred row under
 * another transform. InitCount hides the slots past the word length, AddLetter fills the next slot
 * in order, and MoveLettersTo tweens the slots one after another to their places in the row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


public class LetterCollectedInGameUI : MonoBehaviour
{
    public List<GUITexture> m_LettersGuiTextures;
    public List<GUIText> m_LettersGuiTexts;
    public Texture2D m_LetterSlotTexture = null;
    int puzzleWordLength;
    int currentLetter;

    public void Show(bool b)
    {
        // Besides toggling visibility, Show empties every slot text whether showing or hiding, and
        // leaves the next-slot index unchanged.
        foreach (GUITexture letterGuitexture in m_LettersGuiTextures)
        {
            letterGuitexture.enabled = b;
        }

        foreach (GUIText letterGuitext in m_LettersGuiTexts)
        {
            letterGuitext.text = string.Empty;
        }
    }

    public void InitCount(int count)
    {
        puzzleWordLength = count;
        for (int i = count; i < m_LettersGuiTextures.Count; i++)
        {
            m_LettersGuiTextures[i].enabled = false;
        }
    }

    public void AddLetter(string str)
    {
        // Once every text slot is used, further letters are dropped.
        if (currentLetter == m_LettersGuiTexts.Count)
            return;
        m_LettersGuiTextures[currentLetter].texture = m_LetterSlotTexture;
        m_LettersGuiTexts[currentLetter++].text = str;
    }

    public void MoveLettersTo(Transform newParentXfo, Vector2 a_PuzzleLettersPosition, float a_PuzzleLettersSpaceBetweenEachLetter)
    {
        StartCoroutine(MoveLettersToCo(newParentXfo, a_PuzzleLettersPosition, a_PuzzleLettersSpaceBetweenEachLetter));
    }

    public IEnumerator MoveLettersToCo(Transform newParentXfo, Vector2 a_PuzzleLettersPosition, float a_PuzzleLettersSpaceBetweenEachLetter)
    {
        // Odd lengths put the middle letter on the given x; e.g. length 5 gives m 2, so letter 0
        // lands at x − 2·space and letter 2 at x.
        if (puzzleWordLength % 2 == 1)
        {
            int m = puzzleWordLength / 2;
            for (int i = 0; i < puzzleWordLength; i++)
            {
                // Reparenting before reading localPosition means the kept z is in the new parent's
                // space.
                m_LettersGuiTextures[i].transform.parent = newParentXfo;
                Vector3 p = m_LettersGuiTextures[i].transform.localPosition;
                Vector3 newP = new Vector3(a_PuzzleLettersPosition.x - (m - i) * a_PuzzleLettersSpaceBetweenEachLetter, a_PuzzleLettersPosition.y, p.z);
                HOTween.To(m_LettersGuiTextures[i].transform, 0.5f, new TweenParms().Prop("localPosition", newP).Ease(EaseType.EaseOutSine));
                // Each tween lasts 0.5 s but the next one starts after 0.15 s, so they overlap in
                // a cascade.
                yield return new WaitForSeconds(0.15f);
            }
        }
        else
        {
            // Even lengths sit on either side of x; e.g. length 4 gives m 2, so letter 0 lands at
            // x − 1.5·space and letter 3 at x + 1.5·space.
            float m = puzzleWordLength / 2.0f;
            for (int i = 0; i < puzzleWordLength; i++)
            {
                float fi = i;
                m_LettersGuiTextures[i].transform.parent = newParentXfo;
                Vector3 p = m_LettersGuiTextures[i].transform.localPosition;
                Vector3 newP = new Vector3(a_PuzzleLettersPosition.x - (m - fi - 0.5f) * a_PuzzleLettersSpaceBetweenEachLetter, a_PuzzleLettersPosition.y, p.z);
                HOTween.To(m_LettersGuiTextures[i].transform, 0.5f, new TweenParms().Prop("localPosition", newP).Ease(EaseType.EaseOutSine));
                yield return new WaitForSeconds(0.15f);
            }
        }
    }
}
