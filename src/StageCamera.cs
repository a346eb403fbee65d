/*
 * Orthographic stage camera fixed in x and z that follows the character vertically only, clamped
 * between 0 and a maximum height. It also reports viewport corners as world points.
 */
using UnityEngine;

public class StageCamera : MonoBehaviour
{
    private Camera m_Camera;
    private Transform m_CachedTransform;
    private float m_MaxHeight;
    private Vector3 m_TargetPos;
    private Vector3 m_DefaultPos;

    void Awake()
    {
        m_Camera = GetComponent<Camera>();
        m_CachedTransform = gameObject.transform;

        m_DefaultPos = m_TargetPos = new Vector3(0, 0, -200);
    }

    public void SetupMaxHeight(float bgHeight)
    {
        // For example, a background 20 units tall with a target height of 10 gives a maximum of
        // 10, so the view never rises above the background.
        m_MaxHeight = bgHeight - GetComponent<CameraAspect>().GetTargetHeight();
    }

    public float GetSize()
    {
        return m_Camera.orthographicSize;
    }

    public Vector3 GetLeftBottomPos()
    {
        return m_Camera.ViewportToWorldPoint(Vector3.zero);
    }

    public Vector3 GetMidBottomPos()
    {
        return m_Camera.ViewportToWorldPoint(new Vector3(0.5f, 0, 0));
    }

    public Vector3 GetLeftTopPos()
    {
        return m_Camera.ViewportToWorldPoint(Vector3.up);
    }

    public float GetLeftBottomPosX()
    {
        return GetLeftBottomPos().x;
    }

    public Vector3 GetRightBottomPos()
    {
        return m_Camera.ViewportToWorldPoint(Vector3.right);
    }

    public float GetRightBottomPosX()
    {
        return GetRightBottomPos().x;
    }

    public Vector3 GetCurrentPos()
    {
        return m_CachedTransform.position;
    }

    public void FollowCharacter(Vector3 charaPos)
    {
        // Only y follows the character; x stays 0 and z stays -200 from the target position.
        m_TargetPos.y = Mathf.Clamp(charaPos.y, 0, m_MaxHeight);
        m_CachedTransform.position = m_TargetPos;
    }

    public void Reset()
    {
        // Only the target is reset; the transform moves on the next FollowCharacter call.
        m_TargetPos = m_DefaultPos;
    }
}
