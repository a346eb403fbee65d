/*
 * Places the stage-boundary walls and reports progress as STATUS events. Setup queues the wall
 * list. On each move, CheckPoint creates the next wall at the camera's right edge once the
 * travelled distance reaches its condition, then watches the wall pass the camera and removes it
 * when it leaves on the left. Events go through RunCreateWallCallback to the callback given to
 * Init, and repeats of the last status are dropped. Reset rebuilds the queue from the original
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StagePointManager : MonoBehaviour
{
    #region 定数
    const string STAGE_WALL_PREFAB_PATH = "Prefabs/Stage/Wall/Wall";

    /// <summary>カメラからこの距離離れたら作成指示を出す.</summary>
    const float PRE_CREATE_DISTANCE = 2f;
    #endregion

    /// <summary>
    /// Events sent to the owner; PastLastRightSide and Clear also make CheckPoint stop working
    /// until the status changes.
    /// </summary>
    public enum STATUS
    {
        Idle,

        PreCreate,
        Created,

        PreNextStage,

        PastRightSide,
        PastLastRightSide,

        Destroy,

        LastCreated,
        Clear, 
    }

    #region フィールド
    /// <summary>条件と対応するステージデータ.</summary>
    Queue<WallData> m_Conditions;

    /// <summary>m_CurrentWallData 現在の条件.</summary>
    WallData m_CurrentWallData;

    /// <summary>m_CurrentWall 現在設置されている壁.</summary>
    StagePointWall m_CurrentWall;

    /// <summary>m_CachedTransform</summary>
    Transform m_CachedTransform;

    /// <summary>m_CreateWall 壁生成を指示するためのコールバック.</summary>
    System.Action<STATUS> m_CreateWall;

    /// <summary>一つ前のイベント.</summary>
    STATUS m_CurrentStatus;

    /// <summary>m_DefaultWallDataList 元データ.</summary>
    List<WallData> m_DefaultWallDataList;

    /// <summary>m_StagePointWallList ベースで使っている壁.</summary>
    List<StagePointWall> m_StagePointWallList = new List<StagePointWall>();

    #endregion

    #region セットアップ
    public void Init(System.Action<STATUS> createWall)
    {
        m_CreateWall = createWall;
        m_CachedTransform = GetComponent<Transform>();
    }

    /// <summary>
    /// The list needs at least one entry, because the first one is taken as the current condition
    /// and Dequeue on an empty queue throws.
    /// </summary>
    public void Setup(List<WallData> wallDataList)
    {
        m_DefaultWallDataList = wallDataList;

        // 条件と対応するステージデータのセットアップ
        m_Conditions = new Queue<WallData>(wallDataList);

        // 現在の条件を取り出す。
        m_CurrentWallData = m_Conditions.Dequeue();
    }
    #endregion

    #region 壁生成
    // 毎回move時に呼ばれる
    public void CheckPoint(double distance, float cameraLeftX, float cameraRightX)
    {
        // After PastLastRightSide or Clear, no checks run until the status changes, as Reset does.
        if (IsFinished())
        {
            return;
        }

        // もし生成すルールがあったら
        if (m_CurrentWallData != null)
        {
            // 距離が与えられた壁生成距離以上になったら生成
            if (distance >= m_CurrentWallData.Condition)
            {
                // 壁を作る
                CreateWall(cameraRightX, m_CurrentWallData);

                // まだルールがあったら壁を作った旨を伝える
                if (m_Conditions.Count > 0)
                {
                    // The next condition becomes current right away, so later calls measure
                    // against it while the new wall is still in view.
                    m_CurrentWallData = m_Conditions.Dequeue();
                    RunCreateWallCallback(STATUS.Created);
                }
                else
                {
                    // 次の条件がなかったらやることないー
                    m_CurrentWallData = null;
                    // With the queue empty, m_CurrentWallData stays null, so the later removal
                    // reports Clear instead of Destroy.
                    RunCreateWallCallback(STATUS.LastCreated);
                }
                return;
            }
            else
            {
                // 条件よりカメラ(そのため右)が近づいたらアラートを出す
                if (m_CurrentWallData.Condition - distance < PRE_CREATE_DISTANCE)
                {
                    // Example: condition 100 and distance 98.5 leave 1.5, which is under 2, so
                    // PreCreate is sent; this return also skips the wall checks below while the
                    // alert stands.
                    RunCreateWallCallback(STATUS.PreCreate);
                    return;
                }
            }
        }

        // 壁がなかったら終了
        if (m_CurrentWall == null)
        {
            RunCreateWallCallback(STATUS.Idle);
            return;
        }

        // These checks run in order and only the first one that holds reports: leaving on the
        // left, then the one-time left-edge notice, then passing the right side.
        if (m_CurrentWall.CheckDestroy(cameraLeftX, cameraRightX))
        {
            // 左にはみ出ていたら消す
            m_StagePointWallList.RemoveAndDestory(m_CurrentWall);
            m_CurrentWall = null;

            // まだあったら破棄した旨を報告
            if (m_CurrentWallData != null)
            {
                RunCreateWallCallback(STATUS.Destroy);
            }
            else
            {
                // 潜り抜けたら
                RunCreateWallCallback(STATUS.Clear);
            }
        }
        else if (m_CurrentWall.IsAllowPreSetup(cameraLeftX))
        {
            // IsAllowPreSetup is true only once per wall, the first time its x is left of the
            // camera's left edge.
            RunCreateWallCallback(STATUS.PreNextStage);
        }
        else if (m_CurrentWall.IsPastRightSide(cameraRightX))
        {
            // 右を潜り抜けたら
            if (m_CurrentWallData == null)
            {
                RunCreateWallCallback(STATUS.PastLastRightSide);
            }
            else
            {
                // まだ次の壁がある旨を報告
                RunCreateWallCallback(STATUS.PastRightSide);
            }
        }
        else
        {
            // Set directly without a callback, so a later Idle from the no-wall branch is not
            // reported, while any other status still is.
            m_CurrentStatus = STATUS.Idle;
        }
    }

    /// <summary>一時的に終わっている判定.</summary>
    private bool IsFinished()
    {
        return m_CurrentStatus == STATUS.PastLastRightSide || m_CurrentStatus == STATUS.Clear;
    }

    /// <summary>StagePointManagerの状態遷移通知.</summary>
    public void RunCreateWallCallback(STATUS status)
    {
        // 状況の確認
        if (m_CurrentStatus == status)
        {
            // Repeated statuses are dropped so the owner hears each change once; for example,
            // PreCreate is sent only on the first move that comes close.
            return;
        }

        // 状態の更新
        m_CurrentStatus = status;

        // 変更を通知
        m_CreateWall(status);
    }

    // 壁の作成
    private void CreateWall(float cameraRightX, WallData data)
    {
        // 壁を作る位置を計算
        var instantiatePos = transform.InverseTransformPoint(new Vector3(cameraRightX, 0f, 0f));

        // 壁を作成し、セットアップを行う
        m_CurrentWall = Utils.CreateGoWithLocalPosAndGetCompnent<StagePointWall>(STAGE_WALL_PREFAB_PATH, m_CachedTransform, new Vector3(instantiatePos.x, 0f, -15f));
        // m_CurrentWall is replaced by the newest wall, while the list keeps every wall for Reset.
        m_CurrentWall.Setup(data);

        // リストに突っ込む
        m_StagePointWallList.Add(m_CurrentWall);
    }
    #endregion

    #region 破棄処理
    /// <summary>
    /// Goes from the end of the list so that removal does not skip entries.
    /// </summary>
    private void DestroyAllBuild()
    {
        if (m_StagePointWallList == null || m_StagePointWallList.Count <= 0)
        {
            return;
        }

        for (int i = (m_StagePointWallList.Count - 1); i >= 0; i--)
        {
            m_StagePointWallList.RemoveAndDestory(m_StagePointWallList[i]);
        }
    }
    #endregion

    /// <summary>
    /// Uses the list stored by Setup, so Setup must have run; goes back to the first condition and
    /// to Idle.
    /// </summary>
    public void Reset()
    {
        DestroyAllBuild();
        m_StagePointWallList.Clear();
        m_CurrentWall = null;

        // 条件と対応するステージデータのセットアップ
        m_Conditions = new Queue<WallData>(m_DefaultWallDataList);

        // 現在の条件を取り出す。
        m_CurrentWallData = m_Conditions.Dequeue();

        m_CurrentStatus = STATUS.Idle;
    }
}
