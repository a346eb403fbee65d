using UnityEngine;

/// <summary>
/// An enemy the character bounces on, removed once its right edge goes past the left edge of the
/// camera.
/// </summary>
public class Enemy : LeftDestoryBase
{
    #region フィールド
    /// <summary>m_CustomUVScrollAndBlur ブラー用.</summary>
    [SerializeField]
    CustomUVScrollAndBlur m_CustomUVScrollAndBlur;

    /// <summary>m_EnemySprite 敵スプライト.</summary>
    SpriteRenderer m_EnemySprite;

    /// <summary>m_Data この敵のデータ.</summary>
    EnemyData m_Data;

    /// <summary>m_OnKilled マネージャーに死亡を通知するコールバック.</summary>
    System.Action<Enemy> m_OnKilled;
    #endregion

    #region セットアップ
    public void Setup(EnemyData data, System.Action<Enemy> onKilled)
    {
        m_Data = data;
        m_OnKilled = onKilled;

        m_CachedTransform = gameObject.transform;
        m_EnemySprite = GetComponent<SpriteRenderer>();
        m_EnemySprite.color = data.EnemyColor;

        // The width is used to find the enemy's right edge, so Setup must run before any destroy
        // check.
        SpriteWidth = m_EnemySprite.GetRendererWidth();
    }
    #endregion

    #region ゲッター
    public EnemyData GetData()
    {
        return m_Data;
    }
    #endregion

    /// <summary>
    /// 死亡を通知. Both callers (the character and a side wall) pass true; the manager removes
    /// and destroys the enemy either way.
    /// </summary>
    public void HasBeenKilled(bool isKilled)
    {
        m_OnKilled.InvokeNotNull(this);
    }

    public void EnableBlur(bool flag)
    {
        m_CustomUVScrollAndBlur.EnableBlur(flag);
    }
}
