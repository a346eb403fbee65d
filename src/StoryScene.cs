/*
 * Shows a story as a series of atlas pictures named from story00 upward, one per tap, starting at
 * index 0. Each tap before the last cross-fades to the next picture, with touch blocked from the
 * start of the fade-out until the fade-in ends. The tap after the last picture, or the skip
 * button, sets PlayerStatus's skip-story flag and opens the shop.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// ストーリーシーンクラス
/// </summary>
public class StoryScene : SceneBase
{
    /// <summary>
    /// スプライトPath
    /// </summary>
    private const string STORY_SPRITE_PREFIX = "story0{0}";

    /// <summary>
    /// ストーリー用画像が入ってるアトラス
    /// </summary>
    [SerializeField]
    private SpriteAtlas m_StoryAtlas;

    /// <summary>
    /// ストーリー表示
    /// </summary>
    [SerializeField]
    private Image m_StoryImage;

    /// <summary>
    /// クリックでスキップ
    /// </summary>
    [SerializeField]
    private Text m_Text;

    /// <summary>
    /// 何回目か
    /// </summary>
    private int m_CurrentIdx;

    /// <summary>
    /// 総数
    /// </summary>
    private int m_MaxCount;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init()
    {
        Singleton<SoundManager>.I.PlayBGM(BGM.Story);

        // Every sprite in the atlas counts as a page.
        m_MaxCount = m_StoryAtlas.spriteCount;

        // クリックでスキップ点滅
        m_Text.DOFade(0, 1.5f).SetLoops(-1, LoopType.Yoyo);

        // 最初の画像セット
        SetImage();
    }

    /// <summary>
    /// 画面が押された
    /// </summary>
    public void OnButtonTouched()
    {
        // With three sprites, taps move the index to 1 and 2 with a fade each; the third tap makes
        // it 3, equal to the count, and leaves for the shop.
        ++m_CurrentIdx;

        if (m_CurrentIdx < m_MaxCount)
        {
            PrePageFadeOutAnimation();
            return;
        }

        // もうスキップする
        Singleton<PlayerStatus>.I.SetSkipStory();
        Singleton<SceneManager>.I.ChangeScene(SceneManager.SceneType.ShopScene, SceneManager.ParentType.Canvas);
    }

    /// <summary>
    /// 前ページをフェードアウト開始
    /// </summary>
    private void PrePageFadeOutAnimation()
    {
        // タッチ止める
        Singleton<TouchManager>.I.SetOnFlag(TouchManager.TOUCH_FLAG_IN_ANIMATION);

        // Fades out over 0.2 s; the picture is swapped only once the image is invisible.
        m_StoryImage.DOFade(0f, 0.2f).OnComplete(PrePageFadeOutFinished);
    }

    /// <summary>
    /// 前ページのフェードアウト終了
    /// </summary>
    public void PrePageFadeOutFinished()
    {
        // ここで中を入れ替えて
        SetImage();

        // 次のページをフェードイン
        m_StoryImage.DOFade(1f, 0.2f).OnComplete(NextPageFadeInFinished);
    }

    /// <summary>
    /// 次ページフェードイン終了
    /// </summary>
    public void NextPageFadeInFinished()
    {
        // アニメーション終了したならタッチ可能に
        Singleton<TouchManager>.I.SetOffFlag(TouchManager.TOUCH_FLAG_IN_ANIMATION);
    }

    /// <summary>
    /// スキップボタンが押された
    /// </summary>
    public void OnSkipButtonTouched()
    {
        // もうスキップする
        Singleton<PlayerStatus>.I.SetSkipStory();
        Singleton<SceneManager>.I.ChangeScene(SceneManager.SceneType.ShopScene, SceneManager.ParentType.Canvas);
    }

    /// <summary>
    /// 画像セット
    /// </summary>
    private void SetImage()
    {
        // story00のように名前を作る
        string name = string.Format(STORY_SPRITE_PREFIX, m_CurrentIdx);

        // The index is not padded, so index 10 gives story010.
        Sprite sprite = m_StoryAtlas.GetSprite(name);
        m_StoryImage.sprite = sprite;
    }
}
