/*
 * Spawns coin formations at the camera's right edge and removes coins once they scroll past the
 * left. Init must run first to create the list, set the interval and store the callback. CheckCoin
 * then runs removal before generation on each call, and Reset clears coins and timers. Each coin
 * gets OnGetCoin and OnForceDestory as its callbacks, so collecting or forcing a coin off removes
 * it from the list, and m_OnGenerated receives the largest local x reached after each formation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    /// <summary>
    /// The order must match Consts.DISPLAY_TYPE_COUNT, which is the exclusive upper bound of the
    /// random pick in GenerateCoin.
    /// </summary>
    private enum DISPLAY_TYPE
    {
        Horizontal = 0,
        Vertical,
        Circle,
        RightUp
    }

    private float m_Interval;

    private float m_CurrentDelayTime = 0f;

    [SerializeField]
    private UnityEngine.Object m_CoinObj;

    private Transform m_CachedTransform;

    /// <summary>
    /// Largest local x of any coin created since the last Reset; it only grows until Reset sets it
    /// back to 0.
    /// </summary>
    private float m_CurrentMaxX;

    private List<Coin> m_CurrentCoinList;

    private bool m_IsStopGenerate;

    private System.Action<float> m_OnGenerated;

    private float m_LocalBottom;
    private float m_LocalTop;

    // Use this for initialization
    public void Init(System.Action<float> onGenerated)
    {
        m_CachedTransform = GetComponent<Transform>();

        m_CurrentCoinList = new List<Coin>();

        m_Interval = Consts.GEN_COIN_INTERVAL;

        m_OnGenerated = onGenerated;
    }

    protected void DestroyAll()
    {
        if (m_CurrentCoinList == null)
        {
            return;
        }
        if (m_CurrentCoinList.Count <= 0)
        {
            return;
        }
        // Walks backward so that indices not yet visited stay valid when an entry is removed;
        // Clear then empties whatever remains.
        for (int i = m_CurrentCoinList.Count - 1; i >= 0; i--)
        {
            m_CurrentCoinList.RemoveAndDestory(m_CurrentCoinList[i]);
        }
        m_CurrentCoinList.Clear();
    }

    public void CheckCoin(float cameraLeftX, float cameraRightX, Vector3 chraWorldPos, float currentMaxX)
    {
        CheckDestroy(cameraLeftX, cameraRightX);
        CheckGenerate(cameraRightX, chraWorldPos, currentMaxX);
    }

    private void CheckDestroy(float cameraLeftX, float cameraRightX)
    {
        if (m_CurrentCoinList != null
            && m_CurrentCoinList.Count > 0)
        {
            for (int i = m_CurrentCoinList.Count - 1; i >= 0; i--)
            {
                var coin = m_CurrentCoinList[i];
                // Coins use LeftDestoryBase's check, so they are dropped only once their right
                // edge is left of the camera, never for being ahead on the right.
                if (coin.CheckDestroy(cameraLeftX, cameraRightX))
                {
                    m_CurrentCoinList.RemoveAndDestory(coin);
                }
            }
        }
    }

    public void OnForceDestory(Coin coin)
    {
        m_CurrentCoinList.RemoveAndDestory(coin);
    }

    public void OnGetCoin(Coin coin)
    {
        m_CurrentCoinList.RemoveAndDestory(coin);
    }

    private void CheckGenerate(float cameraRightX, Vector3 chraWorldPos, float currentMaxX)
    {
        if (!AllowGen(cameraRightX, currentMaxX))
        {
            return;
        }
        GenerateCoin(cameraRightX, chraWorldPos.y);
    }

    private bool AllowGen(float cameraRightX, float currentMaxX)
    {
        if (m_IsStopGenerate)
        {
            return false;
        }
        // デリータイム待ち
        m_CurrentDelayTime += Time.deltaTime;
        // Converted into this manager's local space so it is compared on the same x axis as the
        // coins' local positions.
        float cameraRightLocalX = transform.InverseTransformPoint(new Vector3(cameraRightX, 0f, 0f)).x;
        // The timer grows on every call, even while this check fails, so a formation is built no
        // sooner than GEN_COIN_INTERVAL (5 s) after the last one.
        if (m_CurrentDelayTime < m_Interval)
        {
            return false;
        }
        if (cameraRightLocalX < currentMaxX)
        {
            // If the camera has not yet passed currentMaxX, the timer is set back to 1.5 s, so the
            // next attempt comes after another 3.5 s rather than a full 5 s.
            m_CurrentDelayTime = 1.5f;
            return false;
        }
        return true;
    }

    private void CreateCoin(Vector3 pos)
    {
        var obj = (GameObject)Instantiate(m_CoinObj);
        var cachedTransform = obj.transform;
        // Parented to the manager and placed by localPosition, so pattern coordinates are local to
        // this transform.
        cachedTransform.SetParent(m_CachedTransform);
        cachedTransform.localPosition = pos;
        cachedTransform.localScale = Vector3.one;
        var coin = obj.GetComponent<Coin>();
        coin.Setup(OnGetCoin, OnForceDestory);
        m_CurrentCoinList.Add(coin);

        // Keeps the furthest x so far; e.g. a horizontal row starting at 10 raises it to 13.6 by
        // its fifth coin.
        if(pos.x > m_CurrentMaxX)
        {
            m_CurrentMaxX = pos.x;
        }
    }

    private void GenerateCoin(float startX, float startY)
    {

        // Zeroes the interval timer so the next formation waits a full interval.
        m_CurrentDelayTime = 0f;
        // The camera's right edge in local space becomes the formation's left anchor; firstPos is
        // reused as the position of each coin created.
        Vector3 gridPos = transform.InverseTransformPoint(new Vector3(startX, 0f, 0f));

        Vector3 firstPos = new Vector3(0f, 0f, Consts.COIN_Z_ORDER);

        float randomY = 0f;
        Vector3 secondPos = new Vector3(gridPos.x, randomY, Consts.COIN_Z_ORDER);

        // 表示タイプ決定
        DISPLAY_TYPE type = (DISPLAY_TYPE)Random.Range((int)DISPLAY_TYPE.Horizontal, Consts.DISPLAY_TYPE_COUNT);
        // Random.Range with int bounds excludes the maximum, so 0 to 3 are drawn and each of the
        // four patterns can appear.
        switch (type)
        {

            case DISPLAY_TYPE.Horizontal:
                {
                    // Three rows of five coins spaced 0.9 both ways, 15 coins; the top row sits
                    // 1.8 above the random base height.
                    randomY = Random.Range(Consts.ITEM_Y_POS_MIN, Consts.COIN_Y_POS_MAX_NORMAL);
                    secondPos.y = randomY;

                    for (int lineCount = 0; lineCount < Consts.COIN_LINE_COUNT; lineCount++)
                    {
                        firstPos.y = secondPos.y + lineCount * Consts.COIN_SIZE;
                        for (int preCount = 0; preCount < Consts.COIN_PRE_LINE_COUNT; preCount++)
                        {
                            firstPos.x = secondPos.x + preCount * Consts.COIN_SIZE;
                            CreateCoin(firstPos);
                        }
                    }
                    break;
                }

            case DISPLAY_TYPE.Vertical:
                {
                    // The counts are swapped to five rows of three, 15 coins; the base height is
                    // capped lower at 5 because the stack rises 3.6.
                    randomY = Random.Range(Consts.ITEM_Y_POS_MIN, Consts.COIN_Y_POS_MAX_TALLER);
                    secondPos.y = randomY;

                    for (int lineCount = 0; lineCount < Consts.COIN_PRE_LINE_COUNT; lineCount++)
                    {
                        firstPos.y = secondPos.y + lineCount * Consts.COIN_SIZE;
                        for (int columCount = 0; columCount < Consts.COIN_LINE_COUNT; columCount++)
                        {
                            firstPos.x = secondPos.x + columCount * Consts.COIN_SIZE;
                            CreateCoin(firstPos);
                        }
                    }
                    break;
                }

            case DISPLAY_TYPE.Circle:
                {
                    randomY = Random.Range(Consts.COIN_Y_POS_MIN_CIRCLE, Consts.COIN_Y_POS_MAX_NORMAL);
                    secondPos.y = randomY;
                    // The center coin sits COIN_X_ADJUST (2) right of the camera edge, and every
                    // ring coin gets the same shift.
                    Vector3 centerPos = new Vector3(secondPos.x + Consts.COIN_X_ADJUST, secondPos.y, secondPos.z);
                    CreateCoin(centerPos);

                    float radius = Consts.COIN_CIRCLE_RADIUS;

                    for (int lineCount = 0; lineCount < Consts.COIN_CIRCLE_LINE_COUNT; lineCount++)
                    {
                        // The radius grows by itself times the ring index: ring 0 keeps 1.1 and
                        // ring 1 becomes 2.2, since the value already includes earlier growth.
                        radius += radius * lineCount;
                        // Ring n holds (n + 1) * 10 coins, so 10 and then 20; with the center coin
                        // the circle has 31 coins.
                        for (int magniCount = 0; magniCount < (lineCount + 1) * Consts.COIN_CIRCLE_PRE_ANG; magniCount++)
                        {
                            // 円状に生成
                            float ang = (((Consts.CIRCLE_ANG) / ((lineCount + 1) * Consts.COIN_CIRCLE_PRE_ANG)) * magniCount) * Mathf.Deg2Rad;
                            // The step angle is 360 divided by the ring's coin count, 36 degrees
                            // on ring 0 and 18 on ring 1, starting at angle 0, to the right of the
                            // center.
                            float radCos = Mathf.Cos(ang);
                            float radSin = Mathf.Sin(ang);
                            firstPos.x = radCos * radius + secondPos.x + Consts.COIN_X_ADJUST;
                            firstPos.y = radSin * radius + secondPos.y;
                            CreateCoin(firstPos);
                        }
                    }
                    break;
                }
            case DISPLAY_TYPE.RightUp:
                {
                    // Uses the lower height cap because each diagonal line rises 3.6 over its five
                    // coins.
                    randomY = Random.Range(Consts.ITEM_Y_POS_MIN, Consts.COIN_Y_POS_MAX_TALLER);
                    secondPos.y = randomY;
                    float spaceExtra = 0f;

                    for (int lineCount = 0; lineCount < Consts.COIN_LINE_COUNT; lineCount++)
                    {
                        spaceExtra = lineCount * Consts.COIN_SIZE;

                        // Three diagonal lines of five coins, each going up 0.9 and right 0.4 per
                        // coin; every line is shifted 0.9 to the right of the one before.
                        for (int i = 0; i < Consts.COIN_PRE_LINE_COUNT; i++)
                        {
                            firstPos.x = secondPos.x + i * 0.4f + spaceExtra;
                            firstPos.y = secondPos.y + i * Consts.COIN_SIZE;
                            CreateCoin(firstPos);
                        }
                    }
                    break;
                }
        }

        // Reports the furthest coin x once per formation, after all coins are placed.
        m_OnGenerated.InvokeNotNull(m_CurrentMaxX);

    }

    /// <summary>
    /// While set, AllowGen returns before touching the timer, so no delay builds up during the
    /// stop.
    /// </summary>
    public void SetStopGenerateFlag(bool flag)
    {
        m_IsStopGenerate = flag;
    }

    /// <summary>
    /// Also clears the stop flag, so generation resumes once the interval has passed again.
    /// </summary>
    public void Reset()
    {
        DestroyAll();
        m_CurrentDelayTime = 0f;
        m_CurrentMaxX = 0f;
        m_IsStopGenerate = false;
    }
}
