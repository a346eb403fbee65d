using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the two tutorial messages, one per tap, then fades out and reports that it has finished.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    #region 定数
    /// <summary>フェードアウト時間(秒).</summary>
    const float FADE_TIME = 0.2f;
    #endregion

    enum STEP
    {
        First,
        Second,
        Finish,
    }

    #region フィールド
    /// <summary>m_Text チュートリアルのメッセージ.</summary>
    [SerializeField]
    Text m_Text;

    /// <summary>m_Step 現在の段階.</summary>
    STEP m_Step;

    /// <summary>m_Finished 終了時のコールバック.</summary>
    System.Action m_Finished;
    #endregion

    #region セットアップ
    public void Setup(System.Action finished)
    {
        m_Finished = finished;
        m_Step = STEP.First;
        m_Text.text = Singleton<MessageManager>.I.GetMessage(Message.TUTORIAL_1);
    }
    #endregion

    #region UnityEventMethod
    private void Update()
    {
        if (!IsTaped())
        {
            return;
        }

        switch (m_Step)
        {
            case STEP.First:
                m_Text.text = Singleton<MessageManager>.I.GetMessage(Message.TUTORIAL_2);
                m_Step = STEP.Second;
                break;

            case STEP.Second:
                // Finishing after the fade, on a later frame, keeps the character from launching
                // on this same tap.
                m_Step = STEP.Finish;
                m_Text.DOFade(0f, FADE_TIME).SetEase(Ease.InOutQuint).OnComplete(OnFadeComplete);
                break;
        }
    }
    #endregion

    private bool IsTaped()
    {
        return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
    }

    private void OnFadeComplete()
    {
        m_Finished.InvokeNotNull();
        Destroy(gameObject);
    }
}
