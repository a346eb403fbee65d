/*
 * Toggles a menu's horizontal scale from a root button and opens Yes/No dialogs from the second
 * button; the third and fourth buttons only log.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    [SerializeField]
    private Transform m_Menu;
    private bool m_IsOpened;

    void SwitchMenuState()
    {
        // After the toggle, an opened menu runs ShrinkingX and a closed one ExpansionX, with no
        // completion callback.
        AnimationManager.AnimationScleType type = AnimationManager.AnimationScleType.ExpansionX;
        if (!m_IsOpened)
        {
            type = AnimationManager.AnimationScleType.ShrinkingX;
        }
        Singleton<AnimationManager>.I.RunScale(type, m_Menu, null, true);
    }

    public void OnTapRootButton()
    {
        m_IsOpened = !m_IsOpened;
        SwitchMenuState();
    }

    public void OnTapFirstButton()
    {

    }

    public void OnTapSecondButton()
    {
        Utils.ShowSimpleDialog(
            SimpleDialog.DialogType.YesNo,
            "Dialog Title",
            "Dialog Body",
            OnTapYesButton,
            OnTapNoButton
        );
    }

    public void OnTapYesButton()
    {
        // Yes opens another dialog wired to the same handlers, so each Yes tap shows a fresh one,
        // while No does nothing.
        Utils.ShowSimpleDialog(SimpleDialog.DialogType.YesNo,
            "Dialog Title2",
            "Dialog Body2",
            OnTapYesButton,
            OnTapNoButton
        );
    }

    public void OnTapNoButton()
    {

    }

    public void OnTapThirdButton()
    {
        Debug.LogError("3");
    }

    public void OnTapFourthButton()
    {
        Debug.LogError("4");
    }

}
