using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns enemies past the camera's right edge at a fixed time interval, chosen by Prob weight,
/// and removes those that have left on the left.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    #region 定数
    const string ENEMY_PREFAB_PATH = "Prefabs/Stage/Enemy/";

    /// <summary>カメラ右端からこの距離だけ右に生成する.</summary>
    const float GEN_OFFSET_X = 1f;

    /// <summary>敵のZ座標.</summary>
    const float ENEMY_Z_ORDER = -20f;
    #endregion

    #region フィールド
    /// <summary>m_Interval 生成間隔(秒).</summary>
    [SerializeField]
    float m_Interval = 1.2f;

    /// <summary>m_CurrentDelayTime 前回の生成からの経過時間.</summary>
    float m_CurrentDelayTime;

    /// <summary>m_CachedTransform</summary>
    Transform m_CachedTransform;

    /// <summary>m_EnemyDataList 現在のステージの敵データ.</summary>
    List<EnemyData> m_EnemyDataList;

    /// <summary>m_CurrentEnemyList 表示中の敵.</summary>
    List<Enemy> m_CurrentEnemyList;

    /// <summary>m_IsStopGenerate 生成停止フラグ.</summary>
    bool m_IsStopGenerate;

    /// <summary>m_EnableBlur blurフラグ.</summary>
    bool m_EnableBlur;
    #endregion

    #region セットアップ
    public void Init()
    {
        m_CachedTransform = GetComponent<Transform>();
        m_CurrentEnemyList = new List<Enemy>();
        m_EnemyDataList = new List<EnemyData>();
    }

    /// <summary>
    /// Replaces the enemy list for the next stage; enemies already placed stay.
    /// </summary>
    public void Setup(List<EnemyData> enemyDataList)
    {
        m_EnemyDataList = enemyDataList;
    }
    #endregion

    #region 敵生成
    // 毎回move時に呼ばれる
    public void CheckEnemy(float cameraLeftX, float cameraRightX, float charaSpeed, float charaX)
    {
        // Off-screen enemies are removed before a new one is generated in the same call.
        CheckDestroy(cameraLeftX, cameraRightX);
        CheckGenerate(cameraRightX);
    }

    private void CheckGenerate(float cameraRightX)
    {
        if (m_IsStopGenerate)
        {
            return;
        }

        // デリータイム待ち
        m_CurrentDelayTime += Time.deltaTime;
        if (m_CurrentDelayTime < m_Interval)
        {
            return;
        }
        m_CurrentDelayTime = 0f;

        // No data, or only zero weights, generates nothing.
        var data = ChooseEnemyData();
        if (data == null)
        {
            return;
        }

        CreateEnemy(cameraRightX, data);
    }

    /// <summary>
    /// Picks one entry with a chance of Prob / sum of Probs; for example Probs 1 and 3 give 25% and
    /// 75%.
    /// </summary>
    private EnemyData ChooseEnemyData()
    {
        int totalProb = 0;
        for (int i = 0; i < m_EnemyDataList.Count; i++)
        {
            totalProb += m_EnemyDataList[i].Prob;
        }
        if (totalProb <= 0)
        {
            return null;
        }

        int random = Random.Range(0, totalProb);
        for (int i = 0; i < m_EnemyDataList.Count; i++)
        {
            if (random < m_EnemyDataList[i].Prob)
            {
                return m_EnemyDataList[i];
            }
            random -= m_EnemyDataList[i].Prob;
        }
        return null;
    }

    private void CreateEnemy(float cameraRightX, EnemyData data)
    {
        // カメラ右端をこのレイヤーのローカル座標に変換
        var instantiatePos = transform.InverseTransformPoint(new Vector3(cameraRightX, 0f, 0f));
        float randomY = Random.Range(Consts.ITEM_Y_POS_MIN, Consts.ITEM_Y_POS_MAX);
        var pos = new Vector3(instantiatePos.x + GEN_OFFSET_X, randomY, ENEMY_Z_ORDER);

        var enemy = Utils.CreateGoWithLocalPosAndGetCompnent<Enemy>(ENEMY_PREFAB_PATH + data.PrefabName, m_CachedTransform, pos);
        enemy.Setup(data, OnKilled);

        // EnableBlur only reaches enemies that already exist, so a new one picks it up here.
        if (m_EnableBlur)
        {
            enemy.EnableBlur(m_EnableBlur);
        }

        m_CurrentEnemyList.Add(enemy);
    }
    #endregion

    #region 破棄処理
    private void CheckDestroy(float cameraLeftX, float cameraRightX)
    {
        // Goes through the list backwards so removing items does not skip any.
        for (int i = m_CurrentEnemyList.Count - 1; i >= 0; i--)
        {
            var enemy = m_CurrentEnemyList[i];
            if (enemy.CheckDestroy(cameraLeftX, cameraRightX))
            {
                m_CurrentEnemyList.RemoveAndDestory(enemy);
            }
        }
    }

    private void OnKilled(Enemy enemy)
    {
        m_CurrentEnemyList.RemoveAndDestory(enemy);
    }

    private void DestroyAll()
    {
        for (int i = m_CurrentEnemyList.Count - 1; i >= 0; i--)
        {
            m_CurrentEnemyList.RemoveAndDestory(m_CurrentEnemyList[i]);
        }
        m_CurrentEnemyList.Clear();
    }
    #endregion

    public void EnableBlur(bool flag)
    {
        m_EnableBlur = flag;

        for (int i = 0; i < m_CurrentEnemyList.Count; i++)
        {
            m_CurrentEnemyList[i].EnableBlur(flag);
        }
    }

    public void SetStopGenerateFlag(bool flag)
    {
        m_IsStopGenerate = flag;
    }

    /// <summary>
    /// No enemy is generated after the game is over.
    /// </summary>
    public void ShowGameOver()
    {
        m_IsStopGenerate = true;
    }

    /// <summary>
    /// Clears the enemies and the timer, and lets generation start again.
    /// </summary>
    public void Reset()
    {
        DestroyAll();
        m_CurrentDelayTime = 0f;
        m_IsStopGenerate = false;
        m_EnableBlur = false;
    }
}
