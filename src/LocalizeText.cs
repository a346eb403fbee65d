/*
 * Shows a localized message in the player's font on the attached Text, refreshing on Start and
 * whenever the message changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeText : MonoBehaviour
{
    [SerializeField]
    private Message message;
    private Text m_Text;

    // Use this for initialization
    void Start()
    {
        m_Text = GetComponent<Text>();
        RefreshText();
    }

    public void ChangeText(Message _message)
    {
        message = _message;
        RefreshText();
    }

    public void RefreshText()
    {
        // Before Start the Text is not cached, so ChangeText only stores the message and Start
        // applies it.
        if (m_Text != null)
        {
            m_Text.text = Singleton<MessageManager>.I.GetMessage(message);
            m_Text.font = Singleton<PlayerStatus>.I.GetFont();
        }
    }
}
