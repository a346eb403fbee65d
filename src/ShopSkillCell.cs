using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ショップセルクラス
/// </summary>
public class ShopSkillCell : ShopSkillDisplayBase
{
    /// <summary>
    /// 画像
    /// </summary>
    [SerializeField]
    private Image m_BG; 

    /// <summary>
    /// 通常色
    /// </summary>
    [SerializeField]
    private Color m_DefaultColor;

    /// <summary>
    /// 選択中色
    /// </summary>
    [SerializeField]
    private Color m_SelectedColor;

    /// <summary>
    /// クリックで実行するコールバック
    /// </summary>
    private System.Action<ShopSkillCell> m_OnClicked;

    /// <summary>
    /// 外部から初期化
    /// </summary>
    /// <param name="shopSkillData">ShopSkillData.</param>
    /// <param name="onClicked">クリック時に実行するコールバック.</param>
    public void Setup(ShopSkillData shopSkillData, System.Action<ShopSkillCell> onClicked)
    {
        // Refresh stores the data first; SetBaseData reads it for the icon, so this order is
        // required.
        Refresh(shopSkillData);
        SetBaseData();

        m_OnClicked = onClicked;
    }

    /// <summary>
    /// クリック
    /// </summary>
    public void OnClicked()
    {
        // The callback is only set by Setup, so a click before Setup does nothing.
        m_OnClicked.InvokeNotNull(this);
    }

    /// <summary>
    /// データを取得
    /// </summary>
    public ShopSkillData GetData()
    {
        return m_Data;
    }

    /// <summary>
    /// 選択状態にする
    /// </summary>
    public void SetSelected(bool flag)
    {
        m_BG.color = flag ? m_SelectedColor : m_DefaultColor;
    }

    /// <summary>
    /// 割引する
    /// </summary>
    public void SetDiscount(int persent)
    {
        if (m_Data == null)
        {
            return;
        }

        // Changes the shared data object, so the detail window sees the same price once refreshed.
        m_Data.SetDiscount(persent);
        ReSetPrice();
    }

    /// <summary>
    /// 割引リセット
    /// </summary>
    public void ResetDiscount()
    {
        if (m_Data == null)
        {
            return;
        }

        m_Data.ResetDiscount();
        ReSetPrice();
    }

    /// <summary>
    /// 言語が変わったので詳細を更新する
    /// </summary>
    /// <param name="name"></param>
    /// <param name="description"></param>
    public void RefreshDescriptionData(string name, string description)
    {
        // The data is shared with the detail window, which shows the change when it next refreshes.
        m_Data.Name = name;
        m_Data.Description = description;
        m_NameText.text = name;
    }
}
