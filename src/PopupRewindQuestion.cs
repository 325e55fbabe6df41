/*
 * Asks whether to spend a rewind, showing the current count and disabling Yes when none are left.
 * The add button hides this popup and opens a buy-rewinds popup. When a consumable purchase
 * through Prime31 IAP succeeds, the chosen rewinds are added to the local and global counts and
 * recorded. In either outcome the buy popup is destroyed and this one is shown again. While a
 * purchase tutorial is attached, Yes, No and add stay blocked until
 * UnSetSelfDisabledWhileTutorialIsUp.
 */
using UnityEngine;

public class PopupRewindQuestion : PopupYesOrNo
{
	public Texture		m_GreyedOutYesIcon;
	public GUIText		m_RewindCountText;
	public GUIDelegate	m_AddRewindDlg;
	public Texture		m_GreyedOutAddIcon;
	public PopupBuyRewinds m_PopupBuyRewindsPrefab;
	
	private int 		m_RewindCount;
	private PopupBuyRewinds	m_InstancedPopupBuyRewinds;
	private Texture		m_DefaultYesIconTexture;
	private bool m_SelfDisabledWhileTutorialIsUp;
	private GameObject 	m_RewindPurchaseTutorialGameObject;

	/// <summary>
	/// Negative counts clamp to 0, so -2 shows "0". This method only disables Yes; re-enabling
	/// happens in OnBuyRewindYesTouchedGUIDelegate and UnSetSelfDisabledWhileTutorialIsUp.
	/// </summary>
	private void SetRewindCount(int rewindCount)
	{
		m_RewindCount = Mathf.Max(0, rewindCount);
		m_RewindCountText.text = m_RewindCount.ToString();
		
		if ( m_RewindCount > 0 )
		{
		}
		else
		{
			m_YesDelegate.m_CanUpdate = false;
			m_YesIcon.texture = m_GreyedOutYesIcon;
		}
	}

	public void Init(
                                GUIDelegate.OnTouchedGUIDelegate yesDlg, 
			                    GUIDelegate.OnTouchedGUIDelegate noDlg,
			                    int rewindCount)
	{
		// Captured before SetRewindCount may swap in the greyed icon.
		m_DefaultYesIconTexture = m_YesIcon.texture;
		
		m_YesDelegate.m_OnTouchedGUIDelegate = yesDlg;	
		m_NoDelegate.m_OnTouchedGUIDelegate = noDlg;	
        m_AddRewindDlg.m_OnTouchedGUIDelegate = OnAddRewindTouchedGUIDelegate;
		
		SetRewindCount(rewindCount);
	}
	
	void OnBuyRewindYesTouchedGUIDelegate(int idx, GameObject go)
	{
		// Yes is restored before the purchase result arrives; if the count is still 0, ShowSelf
		// later calls SetRewindCount, which greys it again.
		m_YesIcon.texture = m_DefaultYesIconTexture;
		m_YesDelegate.m_CanUpdate = true;


           string iapKey = m_InstancedPopupBuyRewinds.GetIapKey();

        // The callback runs when the store answers and still reads m_InstancedPopupBuyRewinds,
        // which is destroyed only at its end.
        Prime31.IAP.purchaseConsumableProduct(iapKey, (didSucceed, error) =>
          {
              Debug.Log("purchasing product " + iapKey + " result: " + didSucceed);

 			  // the purchase failed
			  if(!didSucceed)
                Debug.Log("purchase error: " + error);
			  else
			  {
				// For example, a count of 0 and a chosen pack of 5 give 5, which is then written
				// to GameApplication.RewindCount.
				SetRewindCount( m_RewindCount + m_InstancedPopupBuyRewinds.GetChosenRewinds() );
					
				GameApplication.RewindCount = m_RewindCount;
                GameApplication.AddPurchasedRewindsPack(m_InstancedPopupBuyRewinds.GetChoiceAsString(), m_InstancedPopupBuyRewinds.GetChosenRewinds(), "popupRewind");
			  }
            // Both success and failure close the buy popup and return to this one.
            OnBuyRewindNoTouchedGUIDelegate(idx, go);
          });
	}

	void OnBuyRewindNoTouchedGUIDelegate(int idx, GameObject go)
	{
		ShowSelf(true);
		Destroy(m_InstancedPopupBuyRewinds.gameObject);
		m_InstancedPopupBuyRewinds = null;
	}

	void OnAddRewindTouchedGUIDelegate(int idx, GameObject a)
	{
		// The add button does nothing while the purchase tutorial is up.
		if (m_SelfDisabledWhileTutorialIsUp)
		{
			return;
		}
		m_InstancedPopupBuyRewinds = (PopupBuyRewinds)Instantiate(m_PopupBuyRewindsPrefab);
		m_InstancedPopupBuyRewinds.m_YesDelegate.m_OnTouchedGUIDelegate = OnBuyRewindYesTouchedGUIDelegate;
		m_InstancedPopupBuyRewinds.m_NoDelegate.m_OnTouchedGUIDelegate = OnBuyRewindNoTouchedGUIDelegate;
		
		ShowSelf(false);
	}
	
	public void UnSetSelfDisabledWhileTutorialIsUp()
	{
		m_SelfDisabledWhileTutorialIsUp = false;
		// Yes is allowed only when at least one rewind is left.
		m_YesDelegate.m_CanUpdate = m_RewindCount > 0;
		m_NoDelegate.m_CanUpdate = true;
	}

	public void SetRewindPurchaseTutorialGameObject(GameObject a_RewindPurchaseTutorialGameObject)
	{
		m_RewindPurchaseTutorialGameObject = a_RewindPurchaseTutorialGameObject;
		m_SelfDisabledWhileTutorialIsUp = true;
		m_YesDelegate.m_CanUpdate = false;
		m_NoDelegate.m_CanUpdate = false;
	}

	void ShowSelf(bool b)
	{
		m_YesDelegate.Show(b);
		m_NoDelegate.Show(b);
		m_AddRewindDlg.Show(b);
		
		// Toggles every child GUIText and GUITexture, including the count label and button
		// graphics.
		GUIText[] gt = gameObject.GetComponentsInChildren<GUIText>();
		foreach ( GUIText g in gt )
			g.enabled = b;
		
		GUITexture[] gtex = gameObject.GetComponentsInChildren<GUITexture>();
		foreach ( GUITexture g in gtex )
			g.enabled = b;
		
		// Re-applies the grey-out of Yes when the count is 0.
		SetRewindCount(m_RewindCount);
		// The tutorial overlay is destroyed the first time this popup is hidden or reshown.
		if (m_RewindPurchaseTutorialGameObject != null)
		{
			Destroy(m_RewindPurchaseTutorialGameObject);
			m_RewindPurchaseTutorialGameObject = null;
		}
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape behaves like touching No.
			m_NoDelegate.CallDelegate();
		}
	}
}
