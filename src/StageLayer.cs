/*
 * A scrolling layer whose Init records its starting position and whose Reset restores it.
 */
using UnityEngine;

public class StageLayer : StageBgBase
{
    #region フィールド
    /// <summary>m_DefaultPos デフォルトの座標.</summary>
    private Vector3 m_DefaultPos;
    #endregion

    public void Init()
    {
        m_DefaultPos = transform.position;
    }

    public void Reset()
    {
        transform.position = m_DefaultPos;
    }
}
