/*
 * Shop scene for coin purchases. Init registers native callbacks, loads the purchase data and icon
 * atlas, and builds one PurchaseItem cell per non-null entry. A tap opens a confirmation dialog;
 * confirming maps the data's Idx to a product ID, shows a gray mask and starts the native
 * purchase. The native completion callback hides the mask, maps the returned product ID back to a
 * list entry and credits coins plus bonus. Restore shows a connecting message mask that
 * OnCheckFinished later asks to hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class PurchaseScene : SceneBase {

	private readonly string[] PRODUCT_IDS = new string[] {
		"com.example.hopper_coin_1",
		"com.example.hopper_coin_2",
		"com.example.hopper_coin_3",
		"com.example.hopper_coin_4",
		"com.example.hopper_coin_5",
		"com.example.hopper_coin_6",
	};

    private const int CELL_COUNT = 6;

	private const string PURCHASE_DATA_PATH = "Data/PurchaseData";
	private const string CELL_PATH = "Prefabs/Purchase/PurchaseItem";
	private const string CONFIRM_DIALOG = "Prefabs/Purchase/PurchaseConfirmDialog";

	private const string ICON_PREFIX = "store_icon_{0}";
	private const string PURCHASE_ICON_ATLAS_PATH = "Atlas/Shop/Icon";

	private SpriteAtlas m_IconAtlas;

	[SerializeField]
	private RectTransform m_PurchaseItemList;
	[SerializeField]
	private Text m_CoinText;
	
	private List<PurchaseData> m_PurchaseDataList;

    private int Coin
    {
        get
        {
            return Singleton<PlayerStatus>.I.Coin;
        }
    }

	public override void Init()
	{
		// Registered first so native results reach this scene through OnCheckFinished and
		// OnPurchaseCompleted.
		Singleton<NativeReceiver>.I.SetOnPurchaseSceneCallback(OnCheckFinished, OnPurchaseCompleted);
		
		m_CoinText.text = this.Coin.ToString();			
		m_IconAtlas = Resources.Load<SpriteAtlas>(PURCHASE_ICON_ATLAS_PATH);
		PurchaseDataCreator purchaseData = Resources.Load<PurchaseDataCreator>(PURCHASE_DATA_PATH);
		m_PurchaseDataList = purchaseData.purchaseDataList;
		if (null == m_PurchaseDataList || m_PurchaseDataList.Count <= 0)
		{
			// An empty or missing list shows an OK dialog whose callback leaves for the shop
			// scene, and no cells are built.
			Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.CANT_GET_PURCHASE_ITEM), OnTapBackBtn);
			return;
		}

		for (int i = 0; i < m_PurchaseDataList.Count; i++)
		{
			PurchaseData data = m_PurchaseDataList[i];
			if (null == data)
			{
				continue;
			}

			// The icon name uses the list position, so a null entry at 2 leaves store_icon_2
			// unused while entry 3 still gets store_icon_3.
			Sprite icon = m_IconAtlas.GetSprite(string.Format(ICON_PREFIX, i));
			var cellItem = Utils.CreateGO(CELL_PATH, m_PurchaseItemList).GetComponent<PurchaseItem>();
			cellItem.Setup(data, icon, OnTapPurchase);
		}
	}

	public void OnTapRestorePurchasesBtn()
	{
        if (Utils.IsOffLine())
        {
            Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.CHECK_NETWORK));
            return;
        }

		Singleton<SceneManager>.I.ShowMessageMask(Singleton<MessageManager>.I.GetMessage(Message.CONNECTING));

		Native.Restore();
	}

	public void OnCheckFinished()
	{
		Singleton<SceneManager>.I.PrepareHideMessaageMask();
	}

	public void OnTapBackBtn()
	{
		Singleton<SceneManager>.I.ChangeScene(SceneManager.SceneType.ShopScene, SceneManager.ParentType.Canvas);
	}

	public void OnTapPurchase(PurchaseData currentData)
	{
        if (Utils.IsOffLine())
        {
            Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.CHECK_NETWORK));
            return;
        }

		// Guards the PRODUCT_IDS lookup in OnConfirmPurchase, which indexes by Idx without its own
		// bounds check.
		if (currentData == null || currentData.Idx < 0 || currentData.Idx >= PRODUCT_IDS.Length)
		{
			return;
		}

		var confirm = Utils.CreateGoAndGetCompnent<PurchaseConfirmDialog>(CONFIRM_DIALOG);
		confirm.Setup(currentData, OnConfirmPurchase);

		Singleton<DialogManager>.I.AddDialog(confirm);
	}

	public void OnConfirmPurchase(PurchaseData data)
	{
		string productID = PRODUCT_IDS[data.Idx];
		Debug.LogError("OnConfirmPurchase productID : " + productID);
		if (string.IsNullOrEmpty(productID))
		{
			return;
		}

		Singleton<SceneManager>.I.ShowMask(FadeManager.MASK_COLOR_TYPE.Gray);

		Native.PurchaseItem(productID);
	}

	public void OnPurchaseCompleted(string productID)
	{
		// Hides the purchase mask before any result check, so error dialogs also appear with it
		// gone.
		Singleton<SceneManager>.I.HideMask();

		if (string.IsNullOrEmpty(productID))
		{
			ShowErrorMessage();
			return;
		}
		// The product ID's position indexes m_PurchaseDataList directly, not by Idx, so the list
		// must follow PRODUCT_IDS order: the third ID maps to m_PurchaseDataList[2].
		int dataIdx = System.Array.IndexOf(PRODUCT_IDS, productID);
		if (dataIdx < 0 || dataIdx >= PRODUCT_IDS.Length)
		{
			ShowErrorMessage();
			return;
		}

		if (dataIdx >= m_PurchaseDataList.Count)
		{
			ShowErrorMessage();
			return;
		}

		PurchaseData currentData = m_PurchaseDataList[dataIdx];

		OnPurchaseScuccess(currentData);
	}

	private void ShowErrorMessage()
	{	
		Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.PURCHASE_FAILED));	
	}

	public void OnPurchaseScuccess(PurchaseData currentData)
	{
		// A pack of 100 coins with a 20 bonus adds 120, then the coin label is refreshed.
		int coinCount = currentData.Coin + currentData.Bounes;
		Singleton<PlayerStatus>.I.AddCoin(coinCount);
		m_CoinText.text = this.Coin.ToString();

		Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.THANK_PURCHASE));
	}
}
