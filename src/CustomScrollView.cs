/*
 * ScrollRect that snaps its content to the nearest item: once a released scroll slows below 300 on
 * y, it stops inertia, asks the CustomScrollContent to tween into place, and ignores drags and its
 * own LateUpdate until the tween's completion callback clears the adjusting flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomScrollView : ScrollRect
{
    private bool m_IsDragging;
    private bool m_AdjustPosition;

    private CustomScrollContent customScrollContent;

    protected override void Start()
    {
        base.Start();
        if (this.content != null)
        {
            customScrollContent = this.content.GetComponent<CustomScrollContent>();
            customScrollContent.Setup(OnFinishedAdjust);
        }
    }

    protected override void LateUpdate()
    {
        if (m_AdjustPosition)
        {
            // Skipping base LateUpdate while snapping keeps ScrollRect's inertia and elasticity
            // from fighting the tween.
            return;
        }

        if (!m_IsDragging)
        {
            if (Mathf.Abs(velocity.y) < 300f)
            {
                // Zero velocity means the content is already at rest, so no snap starts and
                // settled content is not tweened again each frame.
                if (velocity.y != 0f)
                {
                    m_AdjustPosition = true;
                    StopMovement();
                    customScrollContent.AdjustPosition();
                    return;
                }
            }
        }
        base.LateUpdate();
    }

    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (m_AdjustPosition)
        {
            return;
        }
        base.OnBeginDrag(eventData);
        m_IsDragging = true;
    }

    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (m_AdjustPosition)
        {
            return;
        }
        base.OnEndDrag(eventData);
        m_IsDragging = false;
    }

    public void OnFinishedAdjust()
    {
        m_AdjustPosition = false;
    }
}
