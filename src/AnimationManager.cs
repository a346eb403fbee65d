/*
 * Plays DOTween UI animations one at a time, in the order they are requested. Each Run method
 * builds a sequence, hooks ExeCallback to its completion and passes it to EnqueueAnimation, which
 * pauses it and queues it with the caller's callback. CheckAndRunNextAnimation starts the head of
 * the queue only when nothing is playing. ExeCallback fires when that sequence completes: it runs
 * the callback, clears the running flag and starts the next entry. The TouchManager animation flag
 * is switched on as each queued sequence starts and off once the queue is found empty, and
 * m_AnimationQue is created in Init, so Init must run before any Run call.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// アニメーションの再生と再生順の管理
/// </summary>
public class AnimationManager : Singleton<AnimationManager>
{
    /// <summary>
    /// 画面右端座標
    /// </summary>
    private const float RIGHT_SIDE = 960f;
    /// <summary>
    /// 画面左端座標
    /// </summary>
    private const float LEFT_SIDE = -960f;
    /// <summary>
    /// 画面下端座標
    /// </summary>
    private const float BOTTOM_SIDE = -640f;

    /// <summary>
    /// 現在アニメーションが再生中ならtrue.
    /// </summary>
    private bool m_IsRunning = false;
    /// <summary>
    /// 再生され終わったアニメーションの後に呼ばれるコールバック
    /// 現在再生してるものに依存する.
    /// </summary>
    private System.Action m_AnimationCallback;

    /// <summary>
    /// 再生するアニメーションを保持するキュー
    /// </summary>
    private Queue<AnimationStruct> m_AnimationQue;

    /// <summary>
    /// 現在アニメーションキューから取り出したもの
    /// </summary>
    private AnimationStruct m_currentAnimationStruct;


    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Init()
    {
        // Queueインスタンス取得
        m_AnimationQue = new Queue<AnimationStruct>();
    }

    /// <summary>
    /// アニメーション終了時に呼ばれるメソッド
    /// 次のアニメーションチェック
    /// </summary>
    private void ExeCallback()
    {
        // The callback runs while m_IsRunning is still true, so any animation it requests is only
        // queued and waits behind anything already queued; it is started by the
        // CheckAndRunNextAnimation call below.
        if (m_AnimationCallback != null)
        {
            m_AnimationCallback();
        }

        // Cleared after the call so the finished animation's callback cannot run twice; a callback
        // queued meanwhile cannot replace it, because nothing starts until the flag below is
        // cleared.
        m_AnimationCallback = null;
        m_IsRunning = false;

        //全てのアニメーション再生後はOFFにする
        CheckAndRunNextAnimation();
    }

    /// <summary>
    /// 画面を表示/非表示するアニメーションを再生
    /// </summary>
    /// <param name="animationType">表示するアニメーションタイプ.</param>
    /// <param name="current">次に表示するオブジェクトのtransform.</param>
    /// <param name="currentCanvasGroup">次に表示するオブジェクトのcanvasgroup.</param>
    /// <param name="pre">表示していたオブジェクトのtransform.</param>
    /// <param name="preCanvasGroup">表示していたオブジェクトのcanvasgroup.</param>
    /// <param name="callback">次のアニメーション再生時に呼ばれるコールバック</param>
    public void RunEnter(AnimationMoveType animationType, RectTransform current, CanvasGroup currentCanvasGroup,
        RectTransform pre, CanvasGroup preCanvasGroup, System.Action callback)
    {
        // アニメーション生成
        Sequence animation = DOTween.Sequence();

        // Start positions and alphas are set by hand before the tweens are appended, so each move
        // begins from a known place; the None value matches no case and leaves the sequence with
        // no tweens.
        switch (animationType)
        {
            case AnimationMoveType.LeftInOut:
                // LeftInOut: current starts at x = 960 and slides to 0 over 0.4 s while pre,
                // joined so both start together, slides to x = -960 over 0.5 s, making the
                // sequence 0.5 s long.
                current.localPosition = new Vector3(RIGHT_SIDE, 0f, 0f);

                animation.Append(current.DOAnchorPosX(0, 0.4f).SetEase(Ease.InOutQuint));
                animation.Join(pre.DOAnchorPosX(LEFT_SIDE, 0.5f).SetEase(Ease.InOutQuint));
                break;

            case AnimationMoveType.RightInOut:
                // RightInOut mirrors LeftInOut: current comes in from x = -960 and pre leaves
                // toward x = 960.
                current.localPosition = new Vector3(LEFT_SIDE, 0f, 0f);

                animation.Append(current.DOAnchorPosX(0, 0.4f).SetEase(Ease.InOutQuint));
                animation.Join(pre.DOAnchorPosX(RIGHT_SIDE, 0.5f).SetEase(Ease.InOutQuint));
                break;

            case AnimationMoveType.UpIn:
                // UpIn moves only current: it starts at y = -640 with alpha 0 and rises to y = 0
                // while fading to 1, both over 0.4 s; pre is left untouched.
                current.localPosition = new Vector3(0f, BOTTOM_SIDE, 0f);
                currentCanvasGroup.alpha = 0f;
                animation.Append(current.DOAnchorPosY(0, 0.4f).SetEase(Ease.InOutQuint));
                animation.Join(currentCanvasGroup.DOFade(1.0f, 0.4f).SetEase(Ease.InOutQuint));
                break;

            case AnimationMoveType.DownOut:
                // Giving pre the higher sibling index draws it after current and so on top of it,
                // so as pre drops to y = -640 and fades to 0 over 0.4 s it uncovers current
                // beneath.
                pre.SetSiblingIndex(1);
                current.SetSiblingIndex(0);
                preCanvasGroup.alpha = 1f;
                animation.Append(pre.DOAnchorPosY(BOTTOM_SIDE, 0.4f).SetEase(Ease.InOutQuint));
                animation.Join(preCanvasGroup.DOFade(0.0f, 0.4f).SetEase(Ease.InOutQuint));
                break;
        }

        //再生完了時にExeCallbackを呼ぶようにする
        animation.OnComplete(ExeCallback);

        // The callback is stored with this sequence and runs only after it finishes, which may
        // come after other animations already waiting.
        EnqueueAnimation(animation, callback);
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    /// <param name="type">再生するアニメーションのタイプ.</param>
    /// <param name="target">対象オブジェクトのtransform.</param>
    /// <param name="callback">次のアニメーション再生時に呼ばれるコールバック.</param>
    /// <param name="isSetOnFlag">アニメーション再生時はタッチを無効にする場合はフラグはtrue</param>
    public void RunScale(AnimationScleType type, Transform target,
        System.Action callback = null, bool isSetOnFlag = true)
    {
        // アニメーション生成
        Sequence animation = DOTween.Sequence();
        // Each case tweens one scale axis over 0.2 s, to 1 to expand or to 0 to shrink; the XY
        // values match no case here and are handled by the RectTransform overload.
        switch (type)
        {
            case AnimationScleType.ExpansionY: animation.Append(target.DOScaleY(1f, 0.2f).SetEase(Ease.InOutQuint)); break;
            case AnimationScleType.ShrinkingY: animation.Append(target.DOScaleY(0, 0.2f).SetEase(Ease.InOutQuint)); break;
            case AnimationScleType.ExpansionX: animation.Append(target.DOScaleX(1f, 0.2f).SetEase(Ease.InOutQuint)); break;
            case AnimationScleType.ShrinkingX: animation.Append(target.DOScaleX(0, 0.2f).SetEase(Ease.InOutQuint)); break;
        }

        animation.OnComplete(ExeCallback);
        EnqueueAnimation(animation, callback);
    }


    /// <summary>
    /// アニメーション再生
    /// </summary>
    /// <param name="type">再生するアニメーションのタイプ.</param>
    /// <param name="target">対象オブジェクトのtransform.</param>
    /// <param name="callback">次のアニメーション再生時に呼ばれるコールバック.</param>
    public void RunScale(AnimationScleType type, RectTransform target, System.Action callback = null)
    {
        // アニメーション生成
        Sequence animation = DOTween.Sequence();
        // Only the XY types are handled here. A RectTransform passed with at most three arguments
        // binds to this overload rather than the Transform one, because its parameter type is the
        // closer match, so an X or Y type sent that way matches no case.
        switch (type)
        {
            case AnimationScleType.ExpansionXY: animation.Append(target.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutQuint)); break;
            case AnimationScleType.ShrinkingXY: animation.Append(target.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InOutQuint)); break;
        }

        animation.OnComplete(ExeCallback);
        EnqueueAnimation(animation, callback);
    }

    /// <summary>
    /// Imageフェードアニメーション再生
    /// </summary>
    /// <param name="type">再生するアニメーションのタイプ.</param>
    /// <param name="target">対象オブジェクトのtransform.</param>
    /// <param name="callback">次のアニメーション再生時に呼ばれるコールバック.</param>
    public void RunImageFade(AnimationFadeType type, UnityEngine.UI.Image target, System.Action callback = null)
    {
        // アニメーション生成
        Sequence animation = DOTween.Sequence();
        switch (type)
        {
            case AnimationFadeType.FadeIn:
                // Fade-in stops at alpha 0.5, not full opacity; fade-out goes to 0. Both take 0.2
                // s.
                animation.Append(target.DOFade(0.5f, 0.2f).SetEase(Ease.InOutQuint));
                break;

            case AnimationFadeType.FadeOut:
                animation.Append(target.DOFade(0f, 0.2f).SetEase(Ease.InOutQuint));
                break;
        }

        animation.OnComplete(ExeCallback);
        EnqueueAnimation(animation, callback);
    }

    /// <summary>
    /// テキストフェードアニメーション再生
    /// </summary>
    /// <param name="type">再生するアニメーションのタイプ.</param>
    /// <param name="target">対象オブジェクトのtransform.</param>
    /// <param name="callback">次のアニメーション再生時に呼ばれるコールバック.</param>
    public void RunTextFade(AnimationFadeType type, UnityEngine.UI.Text target, System.Action callback = null)
    {
        // Animation作成
        Sequence animation = DOTween.Sequence();
        switch (type)
        {
            case AnimationFadeType.FadeIn:
                // Same targets as the Image fade: alpha 0.5 in, 0 out, 0.2 s each.
                animation.Append(target.DOFade(0.5f, 0.2f).SetEase(Ease.InOutQuint));
                break;

            case AnimationFadeType.FadeOut:
                animation.Append(target.DOFade(0f, 0.2f).SetEase(Ease.InOutQuint));
                break;
        }

        animation.OnComplete(ExeCallback);
        EnqueueAnimation(animation, callback);
    }

    /// <summary>
    /// 再生するアニメーションを格納するキューに値を入れる。
    /// </summary>
    /// <param name="animation">再生するアニメーション.</param>
    /// <param name="callback">次のアニメーション再生時に呼ばれるコールバック.</param>
    private void EnqueueAnimation(Sequence animation, System.Action callback)
    {
        // DOTween plays a new sequence at once, so it is held until its turn in the queue.
        animation.Pause();
        AnimationStruct animationStruct = new AnimationStruct(animation, callback);

        // First in, first out: this entry plays after every entry already waiting.
        m_AnimationQue.Enqueue(animationStruct);

        // Starts this animation at once only if nothing is playing; otherwise it waits for the
        // current sequence's ExeCallback.
        CheckAndRunNextAnimation();
    }

    /// <summary>
    /// 次に再生するアニメーションがあれば再生する。
    /// </summary>
    private void CheckAndRunNextAnimation()
    {
        // Only one sequence plays at a time; ExeCallback calls back in here once the current one
        // completes.
        if (m_IsRunning)
        {
            return;
        }

        // アニメーションがナシなら再生はしない
        if (m_AnimationQue == null || m_AnimationQue.Count <= 0)
        {
            // The queue is empty, so this is where this class lifts the touch block it set when
            // playback began.
            m_IsRunning = false;

            Singleton<TouchManager>.I.SetOffFlag(TouchManager.TOUCH_FLAG_IN_ANIMATION);
            return;
        }

        // 次のアニメーション取得
        m_currentAnimationStruct = m_AnimationQue.Dequeue();
        // An entry whose animation and callback are both null equals the default struct; it is
        // dropped and the next entry is tried recursively.
        if (m_currentAnimationStruct.Equals(default(AnimationStruct)))
        {
            CheckAndRunNextAnimation();
            return;
        }

        // ここまできた時点でアニメーションがあるなら再生
        m_IsRunning = true;
        // Touch stays blocked across a whole run of queued animations, because the flag is only
        // cleared when the queue runs dry.
        Singleton<TouchManager>.I.SetOnFlag(TouchManager.TOUCH_FLAG_IN_ANIMATION);

        // Held in a field so ExeCallback can invoke and clear it when this sequence completes.
        m_AnimationCallback = m_currentAnimationStruct.Callback;
        // Resumes the sequence that EnqueueAnimation paused.
        m_currentAnimationStruct.Animation.Play();
    }

    /// <summary>
    /// ステージ移動処理で使う構造体
    /// </summary>
    private struct AnimationStruct
    {
        /// <summary>
        /// 再生するアニメーション
        /// </summary>
        public Sequence Animation;

        /// <summary>
        /// 再生されたコールバック
        /// </summary>
        public System.Action Callback;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="animation">再生されるアニメーション.</param>
        /// <param name="callback">再生されるコールバック.</param>
        public AnimationStruct(Sequence animation, System.Action callback)
        {
            this.Animation = animation;
            this.Callback = callback;
        }
    }

    /// <summary>
    /// Chooses the fade direction for RunImageFade and RunTextFade.
    /// </summary>
    public enum AnimationFadeType
    {
        /// <summary>
        /// フェードイン
        /// </summary>
        FadeIn,

        /// <summary>
        /// フェードアウト
        /// </summary>
        FadeOut
    }

    /// <summary>
    /// 移動アニメーションタイプ
    /// 入場/退場のアニメーションをそれぞれ指定する。
    /// </summary>
    public enum AnimationMoveType
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,

        //#######//
        // Enter //
        //#######//
        /// <summary>
        /// 下から入場
        /// </summary>
        UpIn,
        //#########//
        // Outter  //
        //#########//
        /// <summary>
        /// 下に戻る
        /// </summary>
        DownOut,

        /// <summary>
        /// 左から入場して左へ戻る
        /// </summary>
        LeftInOut,
        /// <summary>
        /// 右から入場して右へ戻る
        /// </summary>
        RightInOut
    }

    /// <summary>
    /// 拡大縮小アニメーションタイプ
    /// 入場/退場のアニメーションをそれぞれ指定する。
    /// </summary>
    public enum AnimationScleType
    {
        /// <summary>
        /// 拡大Y
        /// </summary>
        ExpansionY,
        /// <summary>
        /// 縮小Y
        /// </summary>
        ShrinkingY,

        /// <summary>
        /// 拡大X
        /// </summary>
        ExpansionX,
        /// <summary>
        /// 縮小X
        /// </summary>
        ShrinkingX,

        /// <summary>
        /// 拡大XY
        /// </summary>
        ExpansionXY,
        /// <summary>
        /// 縮小XY
        /// </summary>
        ShrinkingXY
    }
}
