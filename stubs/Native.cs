// Stand-in for the phone's native billing layer (billing stand-in). It answers as the phone's layer
// does, on the next frame, by a message to the GameObject named NativeReceiver. A purchase answers
// unpaid (an empty product id) unless a test's own call has set Pays.
using UnityEngine;

public static class Native
{
    const string RECEIVER = "NativeReceiver";

    /// <summary>Only a test's own call sets this; the stand-in never pays otherwise.</summary>
    public static bool Pays { get; set; }

    public static void PurchaseItem(string productID) => Answer("OnCompletePurchase", Pays ? productID : string.Empty);

    public static void Restore() => Answer("OnCheckFinished", string.Empty);

    static void Answer(string method, string value) =>
        Engine.NextFrame(() =>
        {
            GameObject receiver = GameObject.Find(RECEIVER);
            if (receiver != null) receiver.SendMessage(method, value);
        });
}
