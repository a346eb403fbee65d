/*
 * Forwards string messages to the callbacks set by SetOnPurchaseSceneCallback; each registration
 * replaces both earlier callbacks, so only one listener is held at a time.
 */
using UnityEngine;

public class NativeReceiver : Singleton<NativeReceiver>
{
    private System.Action<string> m_OnPurchaseComplete;
    private System.Action m_OnCheckFinished;

    public void SetOnPurchaseSceneCallback(System.Action onCheckFinished, System.Action<string> callback)
    {
        m_OnPurchaseComplete = callback;
        m_OnCheckFinished = onCheckFinished;
    }

    public void OnCheckFinished(string message)
    {
        // The message text is discarded; only the completion is signalled.
        m_OnCheckFinished.InvokeNotNull();
    }

    /// <summary>
    /// 購入完了
    /// </summary>
    /// <param name="productID"></param>
    public void OnCompletePurchase(string productID)
    {
        m_OnPurchaseComplete.InvokeNotNull(productID);
    }
}
