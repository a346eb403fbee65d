/*
 * Recycles a fixed set of item views so the content scrolls without end: each frame, when the
 * content moves past the top or bottom bound, the edge item is moved to the other end and both
 * bounds shift by one item height.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InfiniteScrollContent : MonoBehaviour
{
    [SerializeField]
    private List<RectTransform> m_ItemList;
    [SerializeField]
    private float m_ItemHeight;

    /// <summary>
    /// Top starts at 0 and bottom at minus the total height.
    /// </summary>
    private float m_CurrentTopY;
    private float m_CurrentBottomY;
    private float m_ContentsHeight;

    private enum ShiftType
    {
        Up,
        Down,
    }

    private RectTransform m_CachedRect;
    // Use this for initialization
    void Start()
    {
        m_CachedRect = gameObject.GetComponent<RectTransform>();
        m_ContentsHeight = m_ItemHeight * m_ItemList.Count;
        m_CurrentBottomY = -m_ContentsHeight;
    }

    // Update is called once per frame
    void Update()
    {
        // Each shift moves the bound by m_ItemHeight, so these loops end only with a positive item
        // height.
        while (m_CachedRect.anchoredPosition.y <= -m_CurrentTopY)
        {
            ShiftCell(ShiftType.Up);
        }

        while (m_CachedRect.anchoredPosition.y >= -(m_CurrentBottomY + m_ItemHeight))
        {
            ShiftCell(ShiftType.Down);
        }
    }

    public void OnTapTopBottom()
    {
        ShiftCell(ShiftType.Down);
    }

    public void OnTapBottomTop()
    {
        ShiftCell(ShiftType.Up);
    }

    /// <summary>
    /// With height 100 and five items, an Up shift from top 0 puts the last item at y 100, then top
    /// becomes 100 and bottom -400; a Down shift puts the first item at the old bottom and lowers
    /// both bounds by 100.
    /// </summary>
    private void ShiftCell(ShiftType type)
    {
        RectTransform target;
        float toUpdateY;
        float reverse = 1.0f;
        if (type == ShiftType.Down)
        {
            target = m_ItemList.First();
            m_ItemList.RemoveAt(0);
            m_ItemList.Add(target);
            toUpdateY = m_CurrentBottomY;
            reverse = -1.0f;
        }
        else
        {
            target = m_ItemList.Last();
            m_ItemList.RemoveAt(m_ItemList.Count - 1);
            m_ItemList.Insert(0, target);
            toUpdateY = m_CurrentTopY + m_ItemHeight;
        }

        Vector2 pos = target.anchoredPosition;
        pos.y = toUpdateY;
        target.anchoredPosition = pos;
        m_CurrentTopY += m_ItemHeight * reverse;
        m_CurrentBottomY += m_ItemHeight * reverse;
    }
}
