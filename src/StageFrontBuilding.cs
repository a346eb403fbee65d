/*
 * One front-background building. Setup gives it a sprite and records the sprite's width, and
 * NeedBuild tells StageFrontBg when the gap after it has come into view.
 */
using UnityEngine;

public class StageFrontBuilding : LeftDestoryBase
{
    #region 定数
    /// <summary>建物同士の間.</summary>
    const float SPACE = 6f;
    #endregion

    #region フィールド
    [SerializeField]
    CustomUVScrollAndBlur m_CustomUVScrollAndBlur;

    /// <summary>m_BuildingSprite 建物スプライト.</summary>
    private SpriteRenderer m_BuildingSprite;
    #endregion

    #region セットアップ
    // spriteから幅を取得、キャッシュ
    public void Setup(Sprite buildingSprite)
    {
        // Must run before NeedBuild, which reads the transform and width cached here.
        m_CachedTransform = gameObject.transform;
        m_BuildingSprite = GetComponent<SpriteRenderer>();
        m_BuildingSprite.sprite = buildingSprite;
        SpriteWidth = Extension.GetRendererWidth(m_BuildingSprite);
    }
    #endregion

    #region 各種チェック
    #region 建物を作るかどうか
    // 建てる条件 -> この建物のX + 幅 + SPACE < cameraRightX
    public bool NeedBuild(float cameraRightX)
    {
        // Example: x = 10 and width 3 give 10 + 3 + 6 = 19, so with the camera's right edge at 20
        // a new building is needed.
        var createSpace = m_CachedTransform.position.x + SpriteWidth + SPACE;

        if (createSpace < cameraRightX)
        {
            return true;
        }

        return false;
    }
    #endregion
    #endregion

    public void EnableBlur(bool flag)
    {
        m_CustomUVScrollAndBlur.EnableBlur(flag);
    }
}
