/*
 * Tracks every frame which item slot the content is nearest to and, when asked, tweens the content
 * to that slot with DOTween, then reports completion through the callback given to Setup.
 */
using UnityEngine;
using DG.Tweening;

public class CustomScrollContent : MonoBehaviour
{
    [SerializeField]
    private float m_ItemSize;
    [SerializeField]
    private float m_ContentHeight;
    private int m_CurrentIdx;
    private RectTransform cachedRect;

    private System.Action m_OnFinishedAdjust;

    // Use this for initialization
    void Start()
    {
        cachedRect = gameObject.GetComponent<RectTransform>();
    }

    public void Setup(System.Action OnFinishedAdjust)
    {
        m_OnFinishedAdjust = OnFinishedAdjust;
    }
    // Update is called once per frame
    void Update()
    {
        Vector2 pos = cachedRect.anchoredPosition;
        // Math.Round uses banker's rounding: with item size 100 and height 500, y 260 gives slot 3
        // while y 250 gives 2, and the result is clamped to 0..4.
        m_CurrentIdx =
            Mathf.Clamp(
                (int)System.Math.Round(pos.y / m_ItemSize),
                0,
                (int)(m_ContentHeight / m_ItemSize) - 1
            );
    }

    public void AdjustPosition()
    {
        float y = m_CurrentIdx * m_ItemSize;
        // Slot 3 with item size 100 targets y 300, reached in 0.2 seconds.
        cachedRect.DOAnchorPosY(y, 0.2f).OnComplete(OnAnimationFinished);
    }

    public void OnAnimationFinished()
    {
        m_OnFinishedAdjust.InvokeNotNull();
    }
}
