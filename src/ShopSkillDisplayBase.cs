using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スキル表示の基底クラス
/// </summary>
public class ShopSkillDisplayBase : MonoBehaviour
{
    /// <summary>
    /// レベルテキスト表示
    /// </summary>
    protected const string LV = "Lv.{0}";

    /// <summary>
    /// 最大レベルテキスト表示
    /// </summary>
    protected const string LV_MAX = "Lv.Max";

    /// <summary>
    /// 名前
    /// </summary>
    [SerializeField]
    protected Text m_NameText;

    /// <summary>
    /// レベル
    /// </summary>
    [SerializeField]
    protected Text m_LevelText;

    /// <summary>
    /// 価格
    /// </summary>
    [SerializeField]
    protected Text m_Price;

    /// <summary>
    /// アイコン
    /// </summary>
    [SerializeField]
    protected Image m_IconImage;

    /// <summary>
    /// 通常色
    /// </summary>
    [SerializeField]
    protected Color m_NormalColor;

    /// <summary>
    /// 割引色
    /// </summary>
    [SerializeField]
    protected Color m_DiscountColor;

    /// <summary>
    /// 上限値なら
    /// </summary>
    protected const string CANT_LEVEL_UP = "---";

    /// <summary>
    /// 価格表示
    /// </summary>
    protected const string DOLL = "$ {0}";

    /// <summary>
    /// ショップごとの情報
    /// </summary>
    protected ShopSkillData m_Data;

    /// <summary>
    /// 価格を初期化
    /// </summary>
    protected void ReSetPrice()
    {
        // 最大レベルはそもそも数字いらない
        if (m_Data.CurrentLevel >= Consts.SKILL_MAX_LEVEL)
        {
            m_Price.text = CANT_LEVEL_UP;
            m_Price.color = Color.gray;
        }
        else
        {
            // Shows the final discounted price, for example "$ 30".
            m_Price.text = string.Format(DOLL, m_Data.FinialPrice.ToString());

            if (m_Data.IsDiscounted())
            {
                m_Price.color = m_DiscountColor;
            }
            else
            {
                m_Price.color = m_NormalColor;
            }
        }
    }

    /// <summary>
    /// 情報
    /// </summary>
    public virtual void Refresh(ShopSkillData shopSkillData)
    {
        // Keeps a reference, not a copy, so later changes to this data show after the next redraw.
        m_Data = shopSkillData;
        m_NameText.text = m_Data.Name;
        m_LevelText.text = m_Data.CurrentLevel < Consts.SKILL_MAX_LEVEL ? string.Format(LV, m_Data.CurrentLevel) : LV_MAX;
        ReSetPrice();
    }

    /// <summary>
    /// 基本情報
    /// </summary>
    protected void SetBaseData()
    {
        m_IconImage.sprite = m_Data.Sprite;
    }
}
