/*
 * Left or right end of a stage wall; it keeps its data and sprite width, and kills any enemy whose
 * collider enters its trigger.
 */
using UnityEngine;

public class StagePointSideWall : MonoBehaviour
{
    #region 定数
    const string ENEMY_TAG = "Enemy";
    #endregion

    #region フィールド
    /// <summary>m_SideWallSprite 端っこ壁のスプライト.</summary>
    SpriteRenderer m_SideWallSprite;

    /// <summary>m_Data このクラスに与えられたデータ.</summary>
    SideWallData m_Data;
    #endregion

    #region セットアップ
    public void Setup(SideWallData data)
    {
        m_Data = data;
        m_SideWallSprite = GetComponent<SpriteRenderer>();
    }
    #endregion

    #region ゲッター
    public float GetWidth()
    {
        return Extension.GetRendererWidth(m_SideWallSprite);
    }

    public SideWallData GetData()
    {
        return m_Data;
    }
    #endregion

    #region 当たったとき
    private void OnTriggerEnter2D(Collider2D other)
    {
        var go = other.gameObject;

        switch (go.tag)
        {
            // Objects tagged Enemy are expected to carry an Enemy component, and HasBeenKilled is
            // called on it with true; other tags are ignored.
            case ENEMY_TAG:
                var enemy = go.GetComponent<Enemy>();
                enemy.HasBeenKilled(true);
                break;
        }
    }
    #endregion
}
