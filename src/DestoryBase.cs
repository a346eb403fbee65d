/*
 * Edge tests that decide when a stage object has left the camera's x range. CheckDestroy is true
 * when the object lies wholly left or wholly right of that range. LeftDestoryBase narrows the test
 * to the left side and measures the right edge as position plus sprite width.
 */
using UnityEngine;

public abstract class DestoryBase : MonoBehaviour {

    protected float RightPastBuff = 0f;

    public abstract float GetLimitLeft();

    public abstract float GetLimitRight();

    public virtual bool CheckDestroy(float cameraLeftX, float cameraRightX)
    {
        float limitRight = GetLimitRight();
        if (limitRight < cameraLeftX)
        {
            return true;
        }
        float limitLeft = GetLimitLeft();
        if (limitLeft > cameraRightX)
        {
            return true;
        }
        return false;
    }

    public virtual bool IsPastRightSide(float cameraRightX)
    {
        // RightPastBuff extends the right edge, so the camera must move that much further before
        // the object counts as passed.
        float limitRight = GetLimitRight() + RightPastBuff;
        if (cameraRightX > limitRight)
        {
            return true;
        }
        return false;
    }
}

public class LeftDestoryBase : DestoryBase
{
    protected Transform m_CachedTransform;
    protected float SpriteWidth;

    /// <summary>
    /// Coins are created at or near the camera's right edge, so only leaving past the left edge
    /// counts here.
    /// </summary>
    public override bool CheckDestroy(float cameraLeftX, float cameraRightX)
    {
        float limitRight = GetLimitRight();

        if (limitRight < cameraLeftX)
        {
            return true;
        }

        return false;
    }
    public override float GetLimitLeft()
    {
        return 0f;
    }

    public override float GetLimitRight()
    {
        return m_CachedTransform.position.x + SpriteWidth;
    }
}
