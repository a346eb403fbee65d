using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns supporters past the camera's right edge, chosen by Prob weight from the item and chara
/// lists, and removes those that have left on the left. Like CoinManager it waits until the camera
/// has passed the last coin or supporter placed.
/// </summary>
public class SupporterManager : MonoBehaviour
{
    #region 定数
    const string SUPPORTER_PREFAB_PATH = "Prefabs/Stage/Supporter/";

    /// <summary>生成間隔(秒).</summary>
    const float GEN_SUPPORTER_INTERVAL = 3f;

    /// <summary>前に置いたものがまだカメラの先にあるときに戻す経過時間.</summary>
    const float RETRY_DELAY_TIME = 1.5f;

    /// <summary>カメラ右端からこの距離だけ右に生成する.</summary>
    const float GEN_OFFSET_X = 1f;

    /// <summary>サポーターのZ座標.</summary>
    const float SUPPORTER_Z_ORDER = -20f;
    #endregion

    #region フィールド
    /// <summary>m_CurrentDelayTime 前回の生成からの経過時間.</summary>
    float m_CurrentDelayTime;

    /// <summary>m_CachedTransform</summary>
    Transform m_CachedTransform;

    /// <summary>m_SupporterDataList 現在のステージのアイテムとキャラのデータ.</summary>
    List<SupporterData> m_SupporterDataList;

    /// <summary>m_CurrentSupporterList 表示中のサポーター.</summary>
    List<Supporter> m_CurrentSupporterList;

    /// <summary>m_CurrentMaxX 生成したサポーターの右端の最大ローカルX座標.</summary>
    float m_CurrentMaxX;

    /// <summary>m_IsStopGenerate 生成停止フラグ.</summary>
    bool m_IsStopGenerate;

    /// <summary>m_OnGenerated 生成時に最大X座標を通知するコールバック.</summary>
    System.Action<float> m_OnGenerated;
    #endregion

    #region セットアップ
    public void Init(System.Action<float> onGenerated)
    {
        m_CachedTransform = GetComponent<Transform>();
        m_CurrentSupporterList = new List<Supporter>();
        m_SupporterDataList = new List<SupporterData>();
        m_OnGenerated = onGenerated;
    }

    /// <summary>
    /// Items and charas are drawn from together; supporters already placed stay.
    /// </summary>
    public void Setup(List<SupporterData> items, List<SupporterData> charas)
    {
        m_SupporterDataList = new List<SupporterData>(items);
        m_SupporterDataList.AddRange(charas);
    }
    #endregion

    #region サポーター生成
    // 毎回move時に呼ばれる
    public void CheckSupporter(float cameraLeftX, float cameraRightX, float charaSpeed, Vector3 charaPos, float currentMaxX)
    {
        // Off-screen supporters are removed before a new one is generated in the same call.
        CheckDestroy(cameraLeftX, cameraRightX);
        CheckGenerate(cameraRightX, currentMaxX);
    }

    private void CheckGenerate(float cameraRightX, float currentMaxX)
    {
        if (!AllowGen(cameraRightX, currentMaxX))
        {
            return;
        }
        m_CurrentDelayTime = 0f;

        // No data, or only zero weights, generates nothing.
        var data = ChooseSupporterData();
        if (data == null)
        {
            return;
        }

        CreateSupporter(cameraRightX, data);
    }

    private bool AllowGen(float cameraRightX, float currentMaxX)
    {
        if (m_IsStopGenerate)
        {
            return false;
        }
        // デリータイム待ち
        m_CurrentDelayTime += Time.deltaTime;
        if (m_CurrentDelayTime < GEN_SUPPORTER_INTERVAL)
        {
            return false;
        }
        // While the last coin or supporter is still ahead of the camera, the timer is set back, so
        // the next try comes 1.5 s later.
        float cameraRightLocalX = transform.InverseTransformPoint(new Vector3(cameraRightX, 0f, 0f)).x;
        if (cameraRightLocalX < currentMaxX)
        {
            m_CurrentDelayTime = RETRY_DELAY_TIME;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Picks one entry with a chance of Prob / sum of Probs; for example Probs 1 and 3 give 25% and
    /// 75%.
    /// </summary>
    private SupporterData ChooseSupporterData()
    {
        int totalProb = 0;
        for (int i = 0; i < m_SupporterDataList.Count; i++)
        {
            totalProb += m_SupporterDataList[i].Prob;
        }
        if (totalProb <= 0)
        {
            return null;
        }

        int random = Random.Range(0, totalProb);
        for (int i = 0; i < m_SupporterDataList.Count; i++)
        {
            if (random < m_SupporterDataList[i].Prob)
            {
                return m_SupporterDataList[i];
            }
            random -= m_SupporterDataList[i].Prob;
        }
        return null;
    }

    private void CreateSupporter(float cameraRightX, SupporterData data)
    {
        // カメラ右端をこのレイヤーのローカル座標に変換
        var instantiatePos = transform.InverseTransformPoint(new Vector3(cameraRightX, 0f, 0f));
        float randomY = Random.Range(data.MinY, data.MaxY);
        var pos = new Vector3(instantiatePos.x + GEN_OFFSET_X, randomY, SUPPORTER_Z_ORDER);

        var supporter = Utils.CreateGoWithLocalPosAndGetCompnent<Supporter>(SUPPORTER_PREFAB_PATH + data.PrefabName, m_CachedTransform, pos);
        supporter.Setup(data, OnKilled);
        m_CurrentSupporterList.Add(supporter);

        // The supporter's right edge in local space, so coins do not start until the camera has
        // passed all of it.
        float rightX = transform.InverseTransformPoint(new Vector3(supporter.GetLimitRight(), 0f, 0f)).x;
        if (rightX > m_CurrentMaxX)
        {
            m_CurrentMaxX = rightX;
        }

        m_OnGenerated.InvokeNotNull(m_CurrentMaxX);
    }
    #endregion

    #region 破棄処理
    private void CheckDestroy(float cameraLeftX, float cameraRightX)
    {
        // Goes through the list backwards so removing items does not skip any.
        for (int i = m_CurrentSupporterList.Count - 1; i >= 0; i--)
        {
            var supporter = m_CurrentSupporterList[i];
            if (supporter.CheckDestroy(cameraLeftX, cameraRightX))
            {
                m_CurrentSupporterList.RemoveAndDestory(supporter);
            }
        }
    }

    private void OnKilled(Supporter supporter)
    {
        m_CurrentSupporterList.RemoveAndDestory(supporter);
    }

    private void DestroyAll()
    {
        for (int i = m_CurrentSupporterList.Count - 1; i >= 0; i--)
        {
            m_CurrentSupporterList.RemoveAndDestory(m_CurrentSupporterList[i]);
        }
        m_CurrentSupporterList.Clear();
    }
    #endregion

    public void SetStopGenerateFlag(bool flag)
    {
        m_IsStopGenerate = flag;
    }

    /// <summary>
    /// No supporter is generated after the game is over.
    /// </summary>
    public void ShowGameOver()
    {
        m_IsStopGenerate = true;
    }

    /// <summary>
    /// Clears the supporters and the tracking values, and lets generation start again.
    /// </summary>
    public void Reset()
    {
        DestroyAll();
        m_CurrentDelayTime = 0f;
        m_CurrentMaxX = 0f;
        m_IsStopGenerate = false;
    }
}
