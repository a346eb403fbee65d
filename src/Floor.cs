using UnityEngine;

/// <summary>
/// The ground the character bounces on; it holds the current stage's FloorData.
/// </summary>
public class Floor : MonoBehaviour
{
    #region フィールド
    /// <summary>m_Data 現在のステージの床データ.</summary>
    FloorData m_Data;
    #endregion

    #region セットアップ
    /// <summary>
    /// Called for every stage, so the next stage's floor replaces the previous one.
    /// </summary>
    public void Setup(FloorData data)
    {
        m_Data = data;
    }
    #endregion

    #region ゲッター
    public FloorData GetInfo()
    {
        return m_Data;
    }
    #endregion
}
