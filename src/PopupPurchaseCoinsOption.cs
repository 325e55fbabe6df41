/*
 * Represents one selectable coin pack. Init fills its coin and price labels from a settings entry
 * and looks up the store product by its key to show the store's currency and price. It also hooks
 * its touch delegate to the popup's handler. GreyMeOut swaps the background between the texture
 * captured in Start and the selected texture.
 */
using UnityEngine;

public class PopupPurchaseCoinsOption : MonoBehaviour
{
    private string					m_OptionName;
	public GUITexture					m_Icon;
	public GUIDelegate					m_Delegate;
	public GUITexture					m_Background;
	
	public Texture					m_SelectedTexture;
	/// <summary>
	/// Taken from the background in Start; GreyMeOut(true) restores it.
	/// </summary>
	private Texture					m_NotSelectedTexture;

	public GUIText					m_CoinQtyText;
	public GUIText					m_RealCostText;
    private string m_IapKey;
    private Prime31.IAPProduct m_IapProduct;

    private int m_HowManyCoins;

	public string GetIapKey()
    {
        return m_IapKey;
    }
	
	public int GetHowManyCoins()
	{
		return m_HowManyCoins;
	}
	
	public string GetOptionName()
	{
		return m_OptionName;
	}

    public string GetRealCostText()
    {
	    return m_RealCostText.text;
    }

	void Start()
	{		
		m_NotSelectedTexture = m_Background.texture;
	}

    /// <summary>
    /// Joins currency and price, breaking onto two lines when the result is longer than seven
    /// characters: "USD" + "12.99" is 8 characters, so it becomes "USD\n12.99", while "$" + "0.99"
    /// stays "$0.99".
    /// </summary>
    private string InitCostText(string currencyCode, string price)
    {
        string ret = currencyCode + price;
        if ( ret.Length > 7 )
            return currencyCode + "\n" + price;
        else
            return ret;
    }

	public void Init(GameLogicGlobalSettings.CoinsGenContent CGC, GUIDelegate.OnTouchedGUIDelegate dlg)
	{
	    m_OptionName = CGC.m_Desc;
		
		m_CoinQtyText.text = CGC.m_HowManyCoins.ToString();
		m_RealCostText.text = CGC.m_HowMuchRealMoney.ToString();
		
		m_IapKey = CGC.m_ITunesProductId;
		m_IapProduct = GameApplication.FindIapProduct(m_IapKey);
		if ( m_IapProduct != null )
		{
			Debug.Log( m_IapProduct.currencyCode );
			Debug.Log( m_IapProduct.price );
		    m_RealCostText.text = InitCostText(m_IapProduct.currencyCode, m_IapProduct.price);
		}
		else
		{
            // With no store product found, the configured real-money amount written above is shown
            // with the fixed prefix "AUD$".
            m_RealCostText.text = InitCostText("AUD$", m_RealCostText.text);
		}
		
		m_Delegate.m_OnTouchedGUIDelegate = dlg;
		m_Delegate.m_CanUpdate = true;
		
		m_HowManyCoins = CGC.m_HowManyCoins;
	}
	
	
	public void GreyMeOut(bool b)
	{
		// true means not selected and restores the background captured in Start.
		m_Background.texture = b ? m_NotSelectedTexture : m_SelectedTexture;
	}
}
