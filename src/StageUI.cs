using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stage HUD: speed, distance and attack gauge, and the "+ N Coin" popups shown one at a time.
/// </summary>
public class StageUI : MonoBehaviour
{
    #region 定数
    const string GET_COIN_PREFAB_PATH = "Prefabs/Stage/UI/StageGetCoin";
    const string DISTANCE_FORMAT = "{0:0.0} m";
    const string GAUGE_FORMAT = "{0}/{1}";

    /// <summary>コイン獲得表示の間隔(秒).</summary>
    const float GET_COIN_INTERVAL = 0.1f;
    #endregion

    #region フィールド
    /// <summary>m_SpeedText スピード表示.</summary>
    [SerializeField]
    Text m_SpeedText;

    /// <summary>m_DistanceText 移動距離表示.</summary>
    [SerializeField]
    Text m_DistanceText;

    /// <summary>m_GaugeText パワーゲージ表示.</summary>
    [SerializeField]
    Text m_GaugeText;

    /// <summary>m_GetCoinRoot コイン獲得表示の親.</summary>
    [SerializeField]
    RectTransform m_GetCoinRoot;

    /// <summary>m_RectTransform 自身のRectTransform.</summary>
    RectTransform m_RectTransform;

    /// <summary>m_GaugeMax パワーゲージの最大値.</summary>
    int m_GaugeMax;

    /// <summary>m_GetCoinQueue 表示待ちのコイン数.</summary>
    Queue<int> m_GetCoinQueue = new Queue<int>();

    /// <summary>m_GetCoinDelayTime 次のコイン獲得表示までの残り時間.</summary>
    float m_GetCoinDelayTime;
    #endregion

    #region セットアップ
    public void Init(int power, int gaugeMax)
    {
        m_RectTransform = GetComponent<RectTransform>();
        m_GaugeMax = gaugeMax;

        SetSpeed(power);
    }
    #endregion

    #region UnityEventMethod
    /// <summary>
    /// Shows the next queued coin amount once the previous popup is GET_COIN_INTERVAL old.
    /// </summary>
    private void Update()
    {
        if (m_GetCoinDelayTime > 0f)
        {
            m_GetCoinDelayTime -= Time.deltaTime;
        }

        if (m_GetCoinDelayTime > 0f || m_GetCoinQueue.Count <= 0)
        {
            return;
        }

        ShowGetCoin(m_GetCoinQueue.Dequeue());
        m_GetCoinDelayTime = GET_COIN_INTERVAL;
    }
    #endregion

    #region 表示
    public void SetSpeed(int speed)
    {
        m_SpeedText.text = speed.ToString();
    }

    public void SetPowerGauge(int current)
    {
        m_GaugeText.text = string.Format(GAUGE_FORMAT, current, m_GaugeMax);
    }

    public void SetDistance(double distance)
    {
        m_DistanceText.text = string.Format(DISTANCE_FORMAT, distance);
    }

    public void EnqueueGetCoin(int coin)
    {
        m_GetCoinQueue.Enqueue(coin);
    }

    private void ShowGetCoin(int coin)
    {
        // The popup fades, rises and destroys itself.
        var getCoin = Utils.CreateGO(GET_COIN_PREFAB_PATH, m_GetCoinRoot, Vector3.zero).GetComponent<StageGetCoin>();
        getCoin.Setup(coin);
    }
    #endregion

    /// <summary>
    /// Coins still waiting are not shown after the game is over.
    /// </summary>
    public void ShowGameOver()
    {
        m_GetCoinQueue.Clear();
    }

    public void Reset()
    {
        m_GetCoinQueue.Clear();
        m_GetCoinDelayTime = 0f;
        SetDistance(0);
        SetPowerGauge(0);
    }

    public RectTransform GetRectTransform()
    {
        return m_RectTransform;
    }
}
