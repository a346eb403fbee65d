using UnityEngine;

/// <summary>
/// A supporter (bomb, rocket, missile and so on) that the character picks up, removed once its
/// right edge goes past the left edge of the camera.
/// </summary>
public class Supporter : LeftDestoryBase
{
    #region フィールド
    /// <summary>m_Data このサポーターのデータ.</summary>
    SupporterData m_Data;

    /// <summary>m_OnKilled マネージャーに死亡を通知するコールバック.</summary>
    System.Action<Supporter> m_OnKilled;
    #endregion

    #region セットアップ
    public void Setup(SupporterData data, System.Action<Supporter> onKilled)
    {
        m_Data = data;
        m_OnKilled = onKilled;

        m_CachedTransform = gameObject.transform;

        // The width is used to find the supporter's right edge, so Setup must run before any
        // destroy check.
        SpriteWidth = GetComponent<SpriteRenderer>().GetRendererWidth();
    }
    #endregion

    #region ゲッター
    public SupporterData GetData()
    {
        return m_Data;
    }
    #endregion

    /// <summary>
    /// 死亡を通知. The manager takes the supporter out of its list and destroys it.
    /// </summary>
    public void HasBeenKilled()
    {
        m_OnKilled.InvokeNotNull(this);
    }
}
