/*
 * Title screen that plays the title music, blinks its prompt text and, on a tap, goes to the shop
 * if PlayerStatus says the story can be skipped, otherwise to the story.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// タイトルシーンクラス
/// </summary>
public class TitleScene : SceneBase
{
    [SerializeField]
    private Text m_Text;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init()
    {
        Singleton<SoundManager>.I.PlayBGM(BGM.Title);

        // クリックでスキップ点滅
        m_Text.DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// ボタンが押された
    /// </summary>
    public void OnButtonTouched()
    {
        // 2回目以降スキップできる要望
        if (Singleton<PlayerStatus>.I.NeedSkipStory())
        {
            // The return keeps the story scene change below from also running.
            Singleton<SceneManager>.I.ChangeScene(SceneManager.SceneType.ShopScene, SceneManager.ParentType.Canvas);

            return;
        }

        // 未スキップならストーリーへ
        Singleton<SceneManager>.I.ChangeScene(SceneManager.SceneType.StoryScene, SceneManager.ParentType.Canvas);
    }
}
