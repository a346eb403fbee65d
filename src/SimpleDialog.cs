using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog with a title, a body and either an OK button or Yes and No buttons.
/// </summary>
public class SimpleDialog : DialogBase
{
    public enum DialogType
    {
        Ok,
        YesNo,
    }

    /// <summary>
    /// タイトル
    /// </summary>
    [SerializeField]
    private Text m_Title;

    /// <summary>
    /// 本文
    /// </summary>
    [SerializeField]
    private Text m_Body;

    [SerializeField]
    private GameObject m_YesButton;

    [SerializeField]
    private GameObject m_NoButton;

    [SerializeField]
    private GameObject m_OkButton;

    private System.Action m_YesAction;
    private System.Action m_NoAction;

    /// <summary>
    /// The callback of the tapped button, run once the dialog has closed.
    /// </summary>
    private System.Action m_OnClosedAction;

    public void Setup(DialogType type, string title, string body, System.Action yes, System.Action no)
    {
        base.Setup();
        m_Title.text = title;
        m_Body.text = Utils.ReplaceLineCode(body);

        m_OkButton.SetActive(type == DialogType.Ok);
        m_YesButton.SetActive(type == DialogType.YesNo);
        m_NoButton.SetActive(type == DialogType.YesNo);

        m_YesAction = yes;
        m_NoAction = no;
    }

    public void SetupWithoutTitle(DialogType type, string body, System.Action yes, System.Action no)
    {
        Setup(type, string.Empty, body, yes, no);
        m_Title.gameObject.SetActive(false);
    }

    public void OnTapYesButton()
    {
        m_OnClosedAction = m_YesAction;
        CloseDialog();
    }

    public void OnTapNoButton()
    {
        m_OnClosedAction = m_NoAction;
        CloseDialog();
    }

    /// <summary>
    /// OK counts as yes.
    /// </summary>
    public void OnTapOkButton()
    {
        m_OnClosedAction = m_YesAction;
        CloseDialog();
    }

    protected override void OnClosedDialog()
    {
        m_OnClosedAction.InvokeNotNull();
        base.OnClosedDialog();
    }
}
