/*
 * Applies the player's current font from PlayerStatus to the attached Text on Start and whenever
 * RefreshText is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontChanger : MonoBehaviour
{
    private Text m_Text;

    // Use this for initialization
    void Start()
    {
        m_Text = GetComponent<Text>();
        RefreshText();
    }

    public void RefreshText()
    {
        m_Text.font = Singleton<PlayerStatus>.I.GetFont();
    }
}
