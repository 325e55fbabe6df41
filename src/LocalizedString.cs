/*
 * Stores one string per language and picks one by system language: index 1 for French and index 0
 * for anything else. The list order, not the m_Language tags, therefore decides what Get returns.
 * UpdateGuiText writes the text and shrinks the GUIText's scale when the chosen text is longer
 * than the default entry.
 */
using UnityEngine;
using System.Collections.Generic;


public class LocalizedString : MonoBehaviour 
{
    [System.Serializable]
    public class LocalizedStringItem
    {
        public SystemLanguage m_Language;
        public string m_Text;

        public LocalizedStringItem(SystemLanguage sl)
        {
            m_Language = sl;
        }
    };

    public List<LocalizedStringItem> m_LocalizedStringItemList;
	
    int GetIdx()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;

        switch (systemLanguage)
        {
            case SystemLanguage.French:
                return 1;
            default:
                return 0;
        }
    }

    public int  GetDefaultTextLength()
    {
        return m_LocalizedStringItemList[0].m_Text.Length;
    }
	
    public string   Get()
    {
        int idx = GetIdx();

        // Returns empty when the list has no entry at the chosen index, e.g. French with a single
        // item.
        if (idx >= m_LocalizedStringItemList.Count)
            return string.Empty;

        return m_LocalizedStringItemList[idx].m_Text;
    }

    string  GetWithScale(ref float sc)
    {
        string txt = Get();
        float l = (float) GetDefaultTextLength();
        float c = (float) txt.Length;
        // The scale is default length over chosen length, kept within 0.5 to 1; e.g. 10 against 20
        // characters gives 0.5, while 10 against 8 gives 1, so text is never enlarged.
        sc = Mathf.Clamp(l / c, 0.5f, 1.0f);
        return txt;
    }

    public string UpdateGuiText(ref    GUIText guiText)
    {
        float sc = 0f;

        guiText.text = GetWithScale(ref sc);

        Vector3 scal = guiText.transform.localScale;
        // Multiplies the current scale, so repeated calls compound.
        guiText.transform.localScale = scal * sc;
        return guiText.text;
    }

    /// <summary>
    /// Returns the index of the first item tagged with the language, or -1.
    /// </summary>
    public    int FindItemListIndexForLanguage(SystemLanguage sysLanguage)
    {
        int index = 0;
        foreach (LocalizedStringItem item in m_LocalizedStringItemList)
        {
            if (item.m_Language == sysLanguage)
            {
                return index;
            }
            index++;
        }   

        return -1;
    }
}
