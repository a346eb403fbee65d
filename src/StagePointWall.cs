/*
 * A whole stage wall made of a middle piece and two side pieces already in the prefab. Setup
 * configures the pieces and records their combined width. IsAllowPreSetup gives StagePointManager
 * a one-time signal when the wall passes the camera's left edge.
 */
using UnityEngine;

public class StagePointWall : LeftDestoryBase
{
    #region このクラスの生成方法について
    /// <summary>m_MidWall このクラス１つ分が使用する中央の壁 Instantiateはしない。</summary>
    [SerializeField]
    StagePointMidWall m_MidWall;

    /// <summary>m_LeftWall このクラス１つ分が使用する左壁 Instantiateはしない。</summary>
    [SerializeField]
    StagePointSideWall m_LeftWall;

    /// <summary>m_RightWall このクラス１つ分が使用する右壁 Instantiateはしない。</summary>
    [SerializeField]
    StagePointSideWall m_RightWall;
    #endregion

    #region フィールド
    /// <summary>通知したかどうか.</summary>
    bool m_IsNotificated;
    #endregion

    #region セットアップ
    public void Setup(WallData wallData)
    {
        // 壁のデータをそれぞれの設定
        m_MidWall.Setup(wallData.MidWallData);
        // Both side pieces receive the same side data.
        m_LeftWall.Setup(wallData.SideWallData);
        m_RightWall.Setup(wallData.SideWallData);

        m_CachedTransform = gameObject.transform;

        SpriteWidth = m_LeftWall.GetWidth() + m_RightWall.GetWidth() + m_MidWall.GetWidth();
        RightPastBuff = 4f;
    }

    public bool IsAllowPreSetup(float cameraLeftX)
    {
        if (m_IsNotificated)
        {
            return false;
        }

        // m_IsNotificated lets this return true only once, so PreNextStage is sent once per wall.
        if (m_CachedTransform.position.x < cameraLeftX)
        {
            m_IsNotificated = true;
            return true;
        }

        return false;
    }
    #endregion
}
