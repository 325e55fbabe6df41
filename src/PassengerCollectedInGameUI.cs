/*
 * Shows a row of passenger icons. SetCount limits how many slots ShowMe may enable. UpdateText
 * fills a slot by its 1-based number, and RemovePassengerUI hides a slot by its 0-based index.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassengerCollectedInGameUI : MonoBehaviour {
    public List<GUITexture> m_GuiTextures = null;
    int m_Count = 0;

    void Awake() {
    }

    public void UpdateText(int i, Passenger passenger) {
        // Passenger number i goes into slot i-1.
        m_GuiTextures[i - 1].texture = passenger.GetTextureForGUI();
    }

    public void ShowMe(bool b){
        int i = 0;
        // With a count of 2 and four textures, slots 0 and 1 are shown and the rest hidden;
        // ShowMe(false) hides every slot.
        foreach(GUITexture tex in m_GuiTextures) {
            tex.enabled = b && i < m_Count;

            ++i;
            if(b && i == m_Count) {
                b = false;
            }
        }
    }

    public void SetCount(int totalPassCount) {
        m_Count = totalPassCount;
    }

    public void RemovePassengerUI(int passCount)
    {
        m_GuiTextures[passCount].enabled = false;
    }
}
