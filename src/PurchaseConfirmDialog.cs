/*
 * Purchase confirmation dialog that fills its texts from MessageManager and, only if closed
 * through Yes, passes the stored PurchaseData to the given action after closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseConfirmDialog : DialogBase
{
    [SerializeField]
    private Text m_Title;
    [SerializeField]
    private Text m_Description;
    [SerializeField]
    private Text m_Confirm;

    private PurchaseData m_Data;

    private bool m_PurchaseItem;
    private System.Action<PurchaseData> m_OnClosedYesAction;

    public void Setup(PurchaseData data, System.Action<PurchaseData> yesAction)
    {
        base.Setup();
        m_Title.text = Singleton<MessageManager>.I.GetMessage(Message.CONFIRM_PURCHASE_TITLE);
        // Coin and bonus are format arguments 0 and 1 of the localized template.
        m_Description.text = string.Format(Singleton<MessageManager>.I.GetMessage(Message.PURCHASE_CONFIRM), data.Coin, data.Bounes);
        m_Confirm.text = Singleton<MessageManager>.I.GetMessage(Message.PURCHASE_CONFIRM_END);

        m_Data = data;
        m_OnClosedYesAction = yesAction;
    }

    public void OnTapYesButton()
    {
        m_PurchaseItem = true;
        CloseDialog();
    }

    public void OnTapNoButton()
    {
        CloseDialog();
    }

    protected override void OnClosedDialog()
    {
        // The action runs in the close callback, so the dialog is already closing when the
        // purchase starts; closing through No skips it.
        if (m_PurchaseItem)
        {
            m_OnClosedYesAction.InvokeNotNull(m_Data);
        }
        base.OnClosedDialog();
    }
}
