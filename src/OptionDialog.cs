using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Option dialog: language and BGM/SE volume. Volumes are previewed while the sliders move and
/// saved or reverted once the dialog has closed.
/// </summary>
public class OptionDialog : DialogBase
{
    [SerializeField]
    private Button m_EnglishButton;

    [SerializeField]
    private Button m_ChineseButton;

    [SerializeField]
    private Button m_JapaneseButton;

    [SerializeField]
    private Slider m_BgmSlider;

    [SerializeField]
    private Slider m_SeSlider;

    /// <summary>
    /// 選択中の言語
    /// </summary>
    private PlayerStatus.Language m_Language;

    private System.Action<PlayerStatus.Language, float, float> m_SaveAction;
    private System.Action m_CancelAction;

    /// <summary>
    /// True when closed with OK.
    /// </summary>
    private bool m_IsSave;

    public void Setup(System.Action<PlayerStatus.Language, float, float> save, System.Action cancel)
    {
        base.Setup();
        m_SaveAction = save;
        m_CancelAction = cancel;

        SelectLanguage(Singleton<PlayerStatus>.I.GetCurrentLanguage());

        // Values are set before the listeners, so setting up does not trigger the preview.
        m_BgmSlider.value = Singleton<PlayerStatus>.I.GetBGMVolume();
        m_SeSlider.value = Singleton<PlayerStatus>.I.GetSEVolume();
        m_BgmSlider.onValueChanged.AddListener(Singleton<SoundManager>.I.OnBgmVolumeChanged);
        m_SeSlider.onValueChanged.AddListener(Singleton<SoundManager>.I.OnSeVolumeChanged);
    }

    /// <summary>
    /// The chosen language's button is shown as chosen by not being pressable.
    /// </summary>
    private void SelectLanguage(PlayerStatus.Language language)
    {
        m_Language = language;
        m_EnglishButton.ButtonEnable(language != PlayerStatus.Language.Other);
        m_ChineseButton.ButtonEnable(language != PlayerStatus.Language.Chinese);
        m_JapaneseButton.ButtonEnable(language != PlayerStatus.Language.Japanese);
    }

    public void OnTapEnglishButton()
    {
        SelectLanguage(PlayerStatus.Language.Other);
    }

    public void OnTapChineseButton()
    {
        SelectLanguage(PlayerStatus.Language.Chinese);
    }

    public void OnTapJapaneseButton()
    {
        SelectLanguage(PlayerStatus.Language.Japanese);
    }

    public void OnTapOkButton()
    {
        m_IsSave = true;
        CloseDialog();
    }

    public void OnTapCancelButton()
    {
        CloseDialog();
    }

    protected override void OnClosedDialog()
    {
        if (m_IsSave)
        {
            if (m_SaveAction != null)
            {
                m_SaveAction(m_Language, m_BgmSlider.value, m_SeSlider.value);
            }
        }
        else
        {
            m_CancelAction.InvokeNotNull();
        }
        base.OnClosedDialog();
    }
}
