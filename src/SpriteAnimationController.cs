/*
 * Polls an Animator until the current layer-0 state has played past one full cycle, then marks
 * itself finished and calls the stored callback once.
 */
using UnityEngine;

public class SpriteAnimationController : MonoBehaviour
{

    private bool m_IsFinish;
    private System.Action m_FinishCallback;
    private Animator animator;

    public void SetCallback(System.Action finishCallback)
    {
        m_FinishCallback = finishCallback;
    }

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        if (animator == null)
        {
            // Without an Animator it counts as finished at once and the callback never runs.
            m_IsFinish = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IsFinish)
        {
            return;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
        {
            m_IsFinish = true;
            m_FinishCallback.InvokeNotNull();
        }
    }

    public bool GetIsFinish()
    {
        return m_IsFinish;
    }
}
