using UnityEngine;

/// <summary>
/// Base of the dialogs DialogManager shows: opens by growing in Y, closes by shrinking, then
/// reports to DialogManager and destroys itself.
/// </summary>
public class DialogBase : MonoBehaviour
{
    /// <summary>
    /// True when shown through DialogManager.ForceShow, outside the queue.
    /// </summary>
    private bool m_IsForce;

    /// <summary>
    /// Common setup; a new dialog is a queued one until SetIsForce.
    /// </summary>
    public void Setup()
    {
        m_IsForce = false;
    }

    public void SetIsForce()
    {
        m_IsForce = true;
    }

    public bool GetIsForce()
    {
        return m_IsForce;
    }

    /// <summary>
    /// Grows the dialog from zero height.
    /// </summary>
    public void Show()
    {
        Singleton<AnimationManager>.I.RunScale(AnimationManager.AnimationScleType.ExpansionY, transform);
    }

    /// <summary>
    /// Shrinks the dialog; OnClosedDialog runs once it is closed.
    /// </summary>
    public void CloseDialog()
    {
        Singleton<AnimationManager>.I.RunScale(AnimationManager.AnimationScleType.ShrinkingY, transform, OnClosedDialog);
    }

    /// <summary>
    /// Called when the close animation has finished.
    /// </summary>
    protected virtual void OnClosedDialog()
    {
        Singleton<DialogManager>.I.OnClosedDialog(m_IsForce);
        Destroy(gameObject);
    }
}
