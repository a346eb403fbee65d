/*
 * Shop cell that shows a product's coins, bonus, icon and localized price, and hands its
 * PurchaseData to the click callback.
 */
using UnityEngine;
using UnityEngine.UI;


public class PurchaseItem : MonoBehaviour {

	[SerializeField]
	private Text m_Coin;
	[SerializeField]
	private Text m_Bounes;
	[SerializeField]
	private Text m_Price;
	[SerializeField]
	private Image m_IconImage;

	private System.Action<PurchaseData> m_OnClicked;
	private PurchaseData m_Data;

	public void Setup(PurchaseData purchaseData, Sprite iconSprite, System.Action<PurchaseData> onClicked)
	{
		m_Data = purchaseData;
		m_OnClicked = onClicked;
		m_Coin.text = purchaseData.Coin.ToString();
		m_IconImage.sprite = iconSprite;

		int bounes = purchaseData.Bounes;
		// A zero bonus hides its label; a bonus of 20 displays as "+20".
		if (bounes == 0)
		{
			m_Bounes.gameObject.SetActive(false);	
		}
		else
		{
			m_Bounes.text = string.Format("+{0}", bounes);
		}
		
		// Chinese and Japanese get their own price strings; every other language uses the US
		// price.
		switch (Singleton<PlayerStatus>.I.GetCurrentLanguage())
        {
            case PlayerStatus.Language.Chinese:
                m_Price.text = purchaseData.Price_CN;                
                break;
            case PlayerStatus.Language.Japanese:
                m_Price.text = purchaseData.Price_JP;
                break;
            default:
                m_Price.text = purchaseData.Price_US;
                break;
        }
	}


	public void OnClicked()
	{		
		// Passes the data given to Setup, so one handler serves every cell.
		m_OnClicked.InvokeNotNull(m_Data);
	}
}
