/*
 * Drives one level icon on the map screen. Init caches the scene's star count, treasure and
 * purchase flags from GameApplication, rescales the icon for the screen, spawns a row of three or
 * six stars, and picks the icon material. InitSpecial, InitTreasure and InitText each add one
 * child object after Init; ShowLevelDescText only acts once InitText has made its text. Unlock and
 * UnHideSecretLevel write progress back to GameApplication without refreshing the cached fields or
 * the spawned stars. LockedLevelMaterial has to be assigned before Init, because Init reads it
 * when the level starts locked.
 */
using UnityEngine;

public class MapScreenLevel : MonoBehaviour 
{
    public Transform m_Icon = null;

    Material m_LockedLevelMaterial = null;
    public Material LockedLevelMaterial { get { return m_LockedLevelMaterial; } set { m_LockedLevelMaterial = value; } }
    string m_SceneName = string.Empty;
    public string SceneName { get { return m_SceneName; } }
    /// <summary>
    /// Read once in Init. A value of -1 means no play is recorded: the star rows show it with the
    /// not-played texture, and Unlock turns it into 0.
    /// </summary>
    int m_StarCount = 0;
    public int StarCount { get { return m_StarCount; } }
    bool m_Locked = true;
    public bool Locked { get { return m_Locked; } set { m_Locked = value; } }
    bool m_Secret = false;
    public bool Secret { get { return m_Secret; } set { m_Secret = value; } }
    bool m_TreasureFound = false;
    public bool TreasureFound { get { return m_TreasureFound; } }
    bool m_Purchased = false;
    public bool Purchased { get { return m_Purchased; } }

    /// <summary>
    /// Stays null until InitText runs.
    /// </summary>
    GameObject m_LevelDescTextInst = null;

	// Use this for initialization
    public void Init(
        string a_SceneName,
        float aspectRatio,
        GameObject a_StarsPrefab,
        Texture2D m_StarSuccessTexture,
        Texture2D m_StarFailTexture,
        Texture2D m_StarNotPlayedYetTexture,
        Material defaultIcon,
        Vector2 iconScale,
        bool lockedAtInit,
        bool capitolLevel,
        Vector3 starGameObjectOffset)
	{
        m_SceneName = a_SceneName;
	    
	    // Counters horizontal stretch, for example at a 1.6 aspect ratio an x scale of 1 becomes
	    // 0.625.
	    Vector3 s = transform.localScale;
	    transform.localScale = new Vector3(s.x / aspectRatio, s.y, s.z);
        
        // These three values are cached here, so later changes in GameApplication do not show
        // until Init runs again.
        m_StarCount = GameApplication.GetStarCountOnLevel(m_SceneName);
        m_TreasureFound = GameApplication.HasTreasureBeenCollected(m_SceneName);
        m_Purchased = GameApplication.HasLevelBeenPurchased(m_SceneName);

        if(a_StarsPrefab != null) {
            GameObject go = (GameObject)Instantiate(a_StarsPrefab, transform.position, Quaternion.identity);
            go.transform.parent = transform;
            
            // Set after parenting, so the offset is measured from this level rather than from the
            // world origin.
            go.transform.localPosition = starGameObjectOffset;

            // The star prefab must contain children named star1 up to star6 for capitol levels, or
            // star1 up to star3 otherwise.
            if(capitolLevel) {
                InitStars6(go, m_StarSuccessTexture, m_StarFailTexture, m_StarNotPlayedYetTexture);
            } else {
                InitStars3(go, m_StarSuccessTexture, m_StarFailTexture, m_StarNotPlayedYetTexture);
            }
        }

        // A locked level always uses the locked material; an unlocked one keeps the prefab's
        // material when defaultIcon is null.
        if(lockedAtInit) {
            m_Icon.renderer.material = m_LockedLevelMaterial;
        } else {
            if(defaultIcon != null) {
                m_Icon.renderer.material = defaultIcon;
            }
        }

        m_Icon.transform.localScale = new Vector3(iconScale.x, iconScale.y, 1);
	}

    /// <summary>
    /// Adds a badge that shows how many stars are needed, written into the first TextMesh found
    /// among the badge's children.
    /// </summary>
    public void InitSpecial(     
        GameObject cityLevelLockStar,
        Vector3 cityLevelLockStarOffset,
        int starCountNeeded)
    {
        GameObject go = (GameObject)Instantiate(cityLevelLockStar, transform.position, Quaternion.identity);
        go.transform.parent = transform;
        go.transform.localPosition = cityLevelLockStarOffset;
        TextMesh tm = go.GetComponentInChildren<TextMesh>();
        tm.text = starCountNeeded.ToString();
    }

    public void InitTreasure(GameObject treasurePrefab1, GameObject treasurePrefab2)
    {
        GameObject go = treasurePrefab1;
        // The choice depends on the material set by Init, so this must run after Init; Contains
        // still matches when Unity appends " (Instance)" to the name.
        if (m_Icon.renderer.material.name.Contains("city_2"))
        {
            go = treasurePrefab2;
        }
        GameObject tmp = (GameObject)Instantiate(go, transform.position, Quaternion.identity);
        tmp.transform.parent = transform;
    }

    public void ShowLevelDescText(bool b)
    {
        if (null != m_LevelDescTextInst)
        {
            m_LevelDescTextInst.SetActive(b);
        }
    }

    public void InitText(GameObject a_LevelDescTextPrefab, Vector3 a_LevelDescOffset, string sceneDesc)
    {
        // Unlike the star offset, this offset is added in world space before parenting.
        m_LevelDescTextInst = (GameObject)Instantiate(a_LevelDescTextPrefab, transform.position + a_LevelDescOffset, Quaternion.identity);
        m_LevelDescTextInst.transform.parent = transform;
        TextMesh tm = m_LevelDescTextInst.GetComponent<TextMesh>();
        tm.text = sceneDesc;
    }

    /// <summary>
    /// Works in two passes. First every star is reset to the not-played texture (count -1) or to
    /// the fail texture. Then the first N stars are overwritten with the success texture. With a
    /// count of 2, stars 1 and 2 succeed and star 3 fails; any count above 3 fills all three.
    /// </summary>
    private void InitStars3(GameObject go, Texture2D m_StarSuccessTexture, Texture2D m_StarFailTexture, Texture2D m_StarNotPlayedYetTexture)
    {
        GameObject star1 = go.transform.FindChild("star1").gameObject;
        GameObject star2 = go.transform.FindChild("star2").gameObject;
        GameObject star3 = go.transform.FindChild("star3").gameObject;

        //default
        if (m_StarCount == -1)
        {
            star1.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
            star2.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
            star3.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
        }
        else
        {
            star1.renderer.material.mainTexture = m_StarFailTexture;
            star2.renderer.material.mainTexture = m_StarFailTexture;
            star3.renderer.material.mainTexture = m_StarFailTexture;
        }

        if (m_StarCount >= 1)
        {
            star1.renderer.material.mainTexture = m_StarSuccessTexture;

            if (m_StarCount >= 2)
            {
                star2.renderer.material.mainTexture = m_StarSuccessTexture;

                if (m_StarCount >= 3)
                {
                    star3.renderer.material.mainTexture = m_StarSuccessTexture;
                }
            }
        }
    }

    /// <summary>
    /// Same two passes for six stars; a count of 4 gives success on stars 1 to 4 and fail on stars
    /// 5 and 6.
    /// </summary>
    private void InitStars6(GameObject go, Texture2D m_StarSuccessTexture, Texture2D m_StarFailTexture, Texture2D m_StarNotPlayedYetTexture)
    {
        GameObject star1 = go.transform.FindChild("star1").gameObject;
        GameObject star2 = go.transform.FindChild("star2").gameObject;
        GameObject star3 = go.transform.FindChild("star3").gameObject;
        GameObject star4 = go.transform.FindChild("star4").gameObject;
        GameObject star5 = go.transform.FindChild("star5").gameObject;
        GameObject star6 = go.transform.FindChild("star6").gameObject;

        //default
        if (m_StarCount == -1)
        {
            star1.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
            star2.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
            star3.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
            star4.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
            star5.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
            star6.renderer.material.mainTexture = m_StarNotPlayedYetTexture;
        }
        else
        {
            star1.renderer.material.mainTexture = m_StarFailTexture;
            star2.renderer.material.mainTexture = m_StarFailTexture;
            star3.renderer.material.mainTexture = m_StarFailTexture;
            star4.renderer.material.mainTexture = m_StarFailTexture;
            star5.renderer.material.mainTexture = m_StarFailTexture;
            star6.renderer.material.mainTexture = m_StarFailTexture;
        }

        if (m_StarCount >= 1)
        {
            star1.renderer.material.mainTexture = m_StarSuccessTexture;

            if (m_StarCount >= 2)
            {
                star2.renderer.material.mainTexture = m_StarSuccessTexture;

                if (m_StarCount >= 3)
                {
                    star3.renderer.material.mainTexture = m_StarSuccessTexture;

                    if (m_StarCount >= 4)
                    {
                        star4.renderer.material.mainTexture = m_StarSuccessTexture;

                        if (m_StarCount >= 5)
                        {
                            star5.renderer.material.mainTexture = m_StarSuccessTexture;

                            if (m_StarCount >= 6)
                            {
                                star6.renderer.material.mainTexture = m_StarSuccessTexture;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes only when no record exists, so stars that were already earned are never reset to 0.
    /// </summary>
    public void Unlock()
    {
        if(GameApplication.GetStarCountOnLevel(m_SceneName) == -1) {
            GameApplication.SetStarCountOnLevel(m_SceneName, 0);
        }
    }

    /// <summary>
    /// Records the secret as found once; it leaves m_Secret unchanged.
    /// </summary>
    public void UnHideSecretLevel()
    {
        if(!GameApplication.HasSecretLevelBeenFound(m_SceneName)) {
            GameApplication.SetSecretLevelFound(m_SceneName);
        }
    }
}
