/*
 * Shows a "+ N Coin" label that fades out and rises over half a second, then destroys its own
 * GameObject; each Setup call starts this animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StageGetCoin : MonoBehaviour
{
    #region 定数
    const string TEXT = "+ {0} Coin";
    #endregion

    #region フィールド
    /// <summary>m_CachedTrans キャッシュ用 Transform.</summary>
    [SerializeField]
    RectTransform m_CachedTrans;

    /// <summary>m_Text 表示テキスト.</summary>
    [SerializeField]
    Text m_Text;

    #endregion

    #region セットアップ
    public void Setup(int coin)
    {
        m_Text.text = string.Format(TEXT, coin);

        StartAnimation();
    }
    #endregion

    #region アニメーション
    // フェードアウトしながら上に移動し、自身を破棄
    private void StartAnimation()
    {
        m_Text.DOFade(0f, 0.5f).SetEase(Ease.InOutQuint);
        // Both tweens last 0.5 seconds, and the object is destroyed when the movement tween
        // completes.
        m_CachedTrans.DOAnchorPosY(50, 0.5f).SetEase(Ease.InOutQuint).OnComplete(OnTweenComplete);
    }

    private void OnTweenComplete()
    {
        Destroy(gameObject);
    }
    #endregion
}
