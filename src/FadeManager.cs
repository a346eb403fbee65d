/*
 * Drives three overlays: a scaled image for scene changes, a shadow mask with an optional faded
 * message, and a plain shadow mask. Animations run through AnimationManager and report back
 * through the public Shown and Hidden methods. For the message mask, a hide requested while the
 * fade-in still runs is recorded and carried out once the fade-in finishes, and a second request
 * while hiding is ignored. The scene-change show and hide share one stored callback, so a later
 * call replaces an earlier pending one.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour
{
    public enum MASK_COLOR_TYPE
    {
        Gray,
        Transparent,
    }

    [SerializeField]
    private RectTransform m_ImageRectTransfrom;
    [SerializeField]
    private Image m_ShadowImage;
    [SerializeField]
    private Text m_Message;


    /// <summary>
    /// Callback of the scene-change mask, used by whichever show or hide was called last.
    /// </summary>
    private System.Action m_Callback;

    private bool m_IsShowing;

    /// <summary>
    /// Flags for the message mask: whether the current mask carries a message, its fade-in is
    /// running, a hide was requested, and its fade-out is running; HiddenMessageMask resets all of
    /// them.
    /// </summary>
    private bool m_IsMessageMask;
    private bool m_IsShowingMessageMask;
    private bool m_NeedHideMessageMask;
    private bool m_IsHiddingMessageMask;

    private MASK_COLOR_TYPE m_CurrentColorType;

    public void Init()
    {
        m_ImageRectTransfrom.SetScaleY(0.0f);
        m_ImageRectTransfrom.gameObject.SetActive(false);
        m_ShadowImage.gameObject.SetActive(false);
    }

    public void ShowMessageMask(string message)
    {
        // Any shown mask, with or without a message, blocks a new message mask.
        if (m_IsShowing)
        {
            return;
        }

        m_ShadowImage.gameObject.SetActive(true);
        m_CurrentColorType = MASK_COLOR_TYPE.Gray;
        Singleton<AnimationManager>.I.RunImageFade(AnimationManager.AnimationFadeType.FadeIn, m_ShadowImage, ShownMessageMask);

        m_Message.gameObject.SetActive(true);
        m_Message.text = message;
        Singleton<AnimationManager>.I.RunTextFade(AnimationManager.AnimationFadeType.FadeIn, m_Message, null);

        m_IsMessageMask = true;
        m_IsShowing = true;
        m_IsShowingMessageMask = true;
    }

    public void ShownMessageMask()
    {
        m_IsShowingMessageMask = false;
        // A hide requested during the fade-in runs here, once the fade-in ends.
        if (m_NeedHideMessageMask && !m_IsHiddingMessageMask)
        {
            HideMessageMask();
        }
    }

    public void PrepareHideMessaageMask()
    {
        m_NeedHideMessageMask = true;
        // Hides at once only if neither fade is running; otherwise the flag defers it to
        // ShownMessageMask.
        if (!m_IsShowingMessageMask && !m_IsHiddingMessageMask)
        {
            HideMessageMask();
        }
    }

    private void HideMessageMask()
    {
        if (!m_IsShowing)
        {
            return;
        }

        m_IsHiddingMessageMask = true;

        Singleton<AnimationManager>.I.RunImageFade(AnimationManager.AnimationFadeType.FadeOut, m_ShadowImage, HiddenMessageMask);
        Singleton<AnimationManager>.I.RunTextFade(AnimationManager.AnimationFadeType.FadeOut, m_Message, null);
    }

    public void HiddenMessageMask()
    {
        HidenMask();
        m_Message.text = string.Empty;
        m_Message.gameObject.SetActive(false);
        m_NeedHideMessageMask = false;
        m_IsShowingMessageMask = false;
        m_IsHiddingMessageMask = false;
        m_IsMessageMask = false;
    }


    public void ShowMask(MASK_COLOR_TYPE type)
    {
        // When a mask is already up, nothing is animated and its colour type is kept.
        if (!m_IsShowing)
        {
            m_ShadowImage.gameObject.SetActive(true);
            m_CurrentColorType = type;
            // Transparent masks appear and disappear without any fade.
            if (m_CurrentColorType == MASK_COLOR_TYPE.Transparent)
            {
                ShownMask();
            }
            else
            {
                Singleton<AnimationManager>.I.RunImageFade(AnimationManager.AnimationFadeType.FadeIn, m_ShadowImage, ShownMask);
            }
        }
        m_IsShowing = true;
    }

    public void ShownMask()
    {

    }

    public void HideMask()
    {
        if (!m_IsShowing)
        {
            return;
        }
        // A message mask is hidden through its own fade path so its text and flags are reset too.
        if (m_IsMessageMask)
        {
            HideMessageMask();
            return;
        }

        if (m_CurrentColorType == MASK_COLOR_TYPE.Transparent)
        {
            HidenMask();
        }
        else
        {
            Singleton<AnimationManager>.I.RunImageFade(AnimationManager.AnimationFadeType.FadeOut, m_ShadowImage, HidenMask);
        }
    }

    public void HidenMask()
    {
        m_IsShowing = false;
        m_ShadowImage.gameObject.SetActive(false);
    }

    public void ShowChangeSceneMask(System.Action callback = null)
    {
        m_ImageRectTransfrom.gameObject.SetActive(true);
        m_Callback = callback;
        Singleton<AnimationManager>.I.RunScale(AnimationManager.AnimationScleType.ExpansionXY, m_ImageRectTransfrom, ShownChangeSceneMask);
    }

    private void ShownChangeSceneMask()
    {
        m_Callback.InvokeNotNull();
    }

    public void HideChangeSceneMask(System.Action callback = null)
    {
        m_Callback = callback;
        Singleton<AnimationManager>.I.RunScale(AnimationManager.AnimationScleType.ShrinkingXY, m_ImageRectTransfrom, HidenChangeSceneMask);
    }

    private void HidenChangeSceneMask()
    {
        m_Callback.InvokeNotNull();
        m_Callback = null;
        m_ImageRectTransfrom.gameObject.SetActive(false);
    }
}
