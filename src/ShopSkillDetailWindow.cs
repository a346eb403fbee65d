using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ショップ詳細情報クラス
/// </summary>
public class ShopSkillDetailWindow : ShopSkillDisplayBase
{
    /// <summary>
    /// 説明文
    /// </summary>
    [SerializeField]
    private Text m_Description;

    /// <summary>
    /// 現在の価格
    /// </summary>
    private int currentPrice;

    /// <summary>
    /// 情報更新
    /// </summary>
    /// <param name="data">ShopSkillData.</param>
    public override void Refresh(ShopSkillData data)
    {
        base.Refresh(data);
        // The icon is set on every refresh because the window shows whichever cell is selected.
        SetBaseData();
        m_Description.text = Utils.ReplaceLineCode(data.Description);

        // 最大レベルなら表示を変える
        m_LevelText.text = m_Data.CurrentLevel < Consts.SKILL_MAX_LEVEL ? string.Format(LV, m_Data.CurrentLevel) : LV_MAX;
    }
}
