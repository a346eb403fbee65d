using UnityEngine;

/// <summary>
/// Fixes the orthographic camera's view height in world units.
/// </summary>
public class CameraAspect : MonoBehaviour
{
    #region フィールド
    /// <summary>m_TargetHeight カメラに写す高さ(ワールド単位).</summary>
    [SerializeField]
    float m_TargetHeight = 6.4f;

    /// <summary>m_Camera</summary>
    Camera m_Camera;
    #endregion

    #region UnityEventMethod
    private void Awake()
    {
        m_Camera = GetComponent<Camera>();
        // orthographicSize is half the view height, so 6.4 gives 3.2.
        m_Camera.orthographicSize = m_TargetHeight / 2f;
    }
    #endregion

    public float GetTargetHeight()
    {
        return m_Camera.orthographicSize * 2f;
    }
}
