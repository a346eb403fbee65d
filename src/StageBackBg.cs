/*
 * A scrolling background tile that jumps forward once it leaves the camera's left edge.
 */
using UnityEngine;
public class StageBackBg : StageBgBase {
    private const float ADJUST_X = 10.24f;
    private float m_SpriteSize = 0.0f;
    private int m_BgCount = 0;

    private Vector3 m_DefaultPos;

    public void Setup(int bgCount)
    {
        m_SpriteSize = GetComponent<SpriteRenderer>().bounds.size.x;
        m_BgCount = bgCount;
        m_DefaultPos = transform.localPosition;
    }

    public void MovePosition(float distance, float cameraLeftX)
    {
        // Wrapping is checked before moving, so a tile is repositioned based on last frame's
        // position.
        CheckPos(cameraLeftX);
        base.MovePosition(distance);
    }

    private void CheckPos(float cameraLeftX)
    {
        float x;
        Vector3 pos = transform.position;
        // Center plus half the sprite width gives the right edge, if the sprite's pivot is
        // centered.
        x = pos.x + m_SpriteSize / 2;
        if (x <= cameraLeftX)
        {
            Vector3 endPos = transform.position;
            // The jump is ADJUST_X times the tile count; with 3 tiles the tile moves 30.72 units
            // right.
            endPos.x = transform.position.x + ADJUST_X * m_BgCount;
            transform.position = endPos;
        }
    }

    public float GetSpriteSize()
    {
        return m_SpriteSize;
    }

    public void Reset()
    {
        transform.localPosition = m_DefaultPos;
    }
}
