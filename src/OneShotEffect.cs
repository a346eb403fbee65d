using UnityEngine;

/// <summary>
/// Destroys its effect object once the given lifetime has passed.
/// </summary>
public class OneShotEffect : MonoBehaviour
{
    #region フィールド
    /// <summary>m_LifeTime 残り時間(秒).</summary>
    float m_LifeTime;
    #endregion

    public void SetLifeTime(float seconds)
    {
        m_LifeTime = seconds;
    }

    #region UnityEventMethod
    private void Update()
    {
        m_LifeTime -= Time.deltaTime;
        if (m_LifeTime <= 0f)
        {
            Destroy(gameObject);
        }
    }
    #endregion
}
