/*
 * A collectable coin that caches its sprite width for off-screen checks and sends its two
 * outcomes, collected or forced off, to callbacks from its owner. Setup must run first, since it
 * caches the transform the inherited bounds read.
 */
using UnityEngine;

public class Coin : LeftDestoryBase
{
    private SpriteRenderer m_CoinSprite;
    private System.Action<Coin> m_OnGetCoin;
    private System.Action<Coin> m_OnForceDesotry;

    // Use this for initialization
    public void Setup(System.Action<Coin> onGetCoin, System.Action<Coin> onForceDestory)
    {
        m_CachedTransform = gameObject.transform;
        m_CoinSprite = GetComponent<SpriteRenderer>();

        SpriteWidth = m_CoinSprite.GetRendererWidth();

        m_OnGetCoin = onGetCoin;
        m_OnForceDesotry = onForceDestory;
    }

    /// <summary>
    /// 死亡を通知
    /// </summary>
    public void HasBeenKilled()
    {
        m_OnGetCoin.InvokeNotNull(this);
    }

    public void ForceDistory()
    {
        m_OnForceDesotry.InvokeNotNull(this);
    }
}
