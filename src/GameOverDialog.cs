using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result dialog at the end of a run: distance, coins, and retry, shop and watch-video buttons.
/// </summary>
public class GameOverDialog : DialogBase
{
    /// <summary>
    /// 距離表示
    /// </summary>
    private const string DISTANCE_FORMAT = "{0:0.0} m";

    [SerializeField]
    private Text m_DistanceText;

    [SerializeField]
    private Text m_CoinText;

    /// <summary>
    /// ゲームオーバー時のタイトル
    /// </summary>
    [SerializeField]
    private GameObject m_GameOverTitle;

    /// <summary>
    /// クリア時のタイトル
    /// </summary>
    [SerializeField]
    private GameObject m_ClearTitle;

    [SerializeField]
    private Button m_WatchVideoButton;

    /// <summary>
    /// ボーナス適用後のコイン色
    /// </summary>
    [SerializeField]
    private Color m_BonusColor;

    private System.Action m_RetryAction;
    private System.Action m_ShopAction;
    private System.Action m_WatchAction;

    /// <summary>
    /// The action of the tapped button, run once the dialog has closed.
    /// </summary>
    private System.Action m_OnClosedAction;

    public void Setup(double distance, int coin, System.Action retry, System.Action shop, System.Action watch, bool isClear)
    {
        base.Setup();
        m_RetryAction = retry;
        m_ShopAction = shop;
        m_WatchAction = watch;

        m_DistanceText.text = string.Format(DISTANCE_FORMAT, distance);
        SetCoin(coin, false);

        m_GameOverTitle.SetActive(!isClear);
        m_ClearTitle.SetActive(isClear);
    }

    /// <summary>
    /// Shows the coin count; with the video bonus it is drawn in the bonus colour.
    /// </summary>
    public void SetCoin(int coin, bool isBonus)
    {
        m_CoinText.text = coin.ToString();
        if (isBonus)
        {
            m_CoinText.color = m_BonusColor;
        }
    }

    public void SetEnableWatchVideoBtn(bool flag)
    {
        m_WatchVideoButton.ButtonEnable(flag);
    }

    public void OnTapRetryButton()
    {
        m_OnClosedAction = m_RetryAction;
        CloseDialog();
    }

    public void OnTapShopButton()
    {
        m_OnClosedAction = m_ShopAction;
        CloseDialog();
    }

    /// <summary>
    /// The dialog stays open while the video plays.
    /// </summary>
    public void OnTapWatchButton()
    {
        m_WatchAction.InvokeNotNull();
    }

    protected override void OnClosedDialog()
    {
        m_OnClosedAction.InvokeNotNull();
        base.OnClosedDialog();
    }
}
