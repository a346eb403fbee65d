/*
 * Middle piece of a stage wall. Setup stores its data and sprite renderer, and that renderer's
 * width adds to the whole wall's width.
 */
using UnityEngine;

public class StagePointMidWall : MonoBehaviour
{
    #region フィールド
    /// <summary>m_MidWallSprite 中壁用のSpriteRrenderer.</summary>
    SpriteRenderer m_MidWallSprite;

    /// <summary>m_Data このクラスに与えられたデータ.</summary>
    MidWallData m_Data;
    #endregion

    #region セットアップ
    public void Setup(MidWallData data)
    {
        m_Data = data;
        m_MidWallSprite = GetComponent<SpriteRenderer>();
    }
    #endregion

    #region ゲッター
    // 幅を返す
    public float GetWidth()
    {
        // Setup must run first, because the renderer is cached there.
        return Extension.GetRendererWidth(m_MidWallSprite);
    }

    public MidWallData GetData()
    {
        return m_Data;
    }
    #endregion
}
