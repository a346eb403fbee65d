/*
 * Runs one play session of the side-scrolling stage. Start wires the camera, backgrounds,
 * character, enemy, supporter, coin and wall managers together, loads the wall list, and then
 * loads the first stage's data. Each character move goes to OnCharaMoved, which scrolls the
 * background layers and lets the managers spawn or drop objects between the camera edges. The wall
 * manager reports status changes back here; these pause or resume spawning and move on to the next
 * stage's data. When the character reports game over or clear, a result dialog offers a retry that
 * resets everything, a trip to the shop, or a video for a coin bonus.
 */
using DG.Tweening;
using UnityEngine;

public class StageController : MonoBehaviour
{
    /// <summary>
    /// The {0} in these three paths is filled with the current stage index, so stage 0 reads its
    /// assets from paths starting "Data/0/".
    /// </summary>
    const string ENEMY_DATA_PATH = "Data/{0}/EnemyList";
    const string STAGE_DATA_PATH = "Data/{0}/StageData";
    const string SUPPORTER_DATA_PATH = "Data/{0}/SupporterList";
    /// <summary>
    /// The wall list is shared by all stages, and its entry count is used as the number of stages.
    /// </summary>
    const string WALL_DATA_PATH = "Data/WallData";
    const string GAME_OVER_DIALOG = "Prefabs/Dialog/GameOverDialog";
    const string TUTORIAL_MANGER = "Prefabs/Tutorial/TutorialManager";

    /// <summary>m_StageBgRoot ステージ背景のルート. </summary>
    [SerializeField]
    Transform m_StageBgRoot;

    /// <summary>m_StageCamera ステージカメラ. </summary>
    [SerializeField]
    StageCamera m_StageCamera;

    /// <summary>m_Floor カーソルの通る地面. </summary>
    [SerializeField]
    Floor m_Floor;

    /// <summary>m_StageFrontBg 一番手前の背景.</summary>
    [SerializeField]
    StageFrontBg m_StageFrontBg;

    /// <summary>m_CustomUVScrollAndBlur 全体背景.</summary>
    [SerializeField]
    CustomUVScrollAndBlur m_CustomUVScrollAndBlur;

    /// <summary>m_Character キャラクター.</summary>
    [SerializeField]
    Character m_Character;

    /// <summary>m_EnemyManager 敵マネージャー.</summary>
    [SerializeField]
    EnemyManager m_EnemyManager;

    /// <summary>m_StageLayer キラー.</summary>
    [SerializeField]
    StageLayer m_StageLayer;

    /// <summary>m_SupporterManager サポーターマネージャー.</summary>
    [SerializeField]
    SupporterManager m_SupporterManager;

    /// <summary>m_StagePointManager 壁マネージャー.</summary>
    [SerializeField]
    StagePointManager m_StagePointManager;

    /// <summary>m_CoinManager コインマネージャー.</summary>
    [SerializeField]
    CoinManager m_CoinManager;

    #region フィールド
    /// <summary>m_CameraLeftX カメラ左X座標.</summary>
    float m_CameraLeftX;

    /// <summary>m_LayerSpeed キラーの移動率調整用.</summary>
    float m_LayerSpeed = 2f;

    /// <summary>m_BackBgSpeed 全体背景の移動率調整用.</summary>
    float m_BackBgSpeed = 3f;

    /// <summary>m_FrontBgSpeed 最前方背景の移動率.</summary>
    float m_FrontBgSpeed = 6f;

    /// <summary>m_CameraRightX カメラ右X座標.</summary>
    float m_CameraRightX;

    /// <summary>m_CurrentMaxX 現在生成された壁の最大X座標.</summary>
    float m_CurrentMaxX;

    /// <summary>移動距離.</summary>
    double MovedDistance { get { return m_Character.MovedDistance; } }

    /// <summary>m_CharaTransform キャラのtransform.</summary>
    Transform m_CharaTransform;

    /// <summary>現在のステージのIdx.</summary>
    int m_CurrentStageIdx;

    /// <summary>m_MaxStageCount 最大ステージ数.</summary>
    int m_MaxStageCount;

    /// <summary>m_BaseCoins 今回のプレイで取得した総コイン数.</summary>
    int m_BaseCoins;

    /// <summary>合計コイン数.</summary>
    int m_TotalCoins { get { return (int)(m_BaseCoins + (float)m_BaseCoins * m_CurrentBounes / Consts.PRESENT_FLOAT); } }

    /// <summary>m_CurrentBounes 現在のコインのボーナス率.</summary>
    int m_CurrentBounes;

    /// <summary>m_DefaultPos タイトルにいるときのステージ背景の座標.</summary>
    Vector3 m_DefaultPos;

    /// <summary>m_GameoverDialog ゲームオーバーダイアログ.</summary>
    GameOverDialog m_GameoverDialog;

    /// <summary>特殊演出の種類.</summary>
    public enum SpecialEffect
    {
        /// <summary>
        /// Missile is the only kind that ShowSpecialEffect acts on.
        /// </summary>
        Missile,
    }
    #endregion

    #region UnityEventMethod
    void Start()
    {
        Singleton<SoundManager>.I.PlayBGM(BGM.Stage);

        // The stage background is aligned to the camera's bottom edge.
        var leftBottom = m_StageCamera.GetLeftBottomPos();
        var pos = m_StageBgRoot.position;
        pos.y = leftBottom.y;

        // 背景の幅
        float bgWidth = 20.48f / 2f;

        // x座標はカメラ左端に
        pos.x = leftBottom.x + (bgWidth / 2f);
        // With bgWidth = 20.48 / 2 = 10.24, the centre x ends up 10.24 / 2 = 5.12 units right of
        // the camera's left edge.
        m_StageBgRoot.position = pos;

        // Reset copies this back into m_StageBgRoot so a retry starts from the same place.
        m_DefaultPos = pos;

        // The camera's height limit comes from the same background width.
        m_StageCamera.SetupMaxHeight(bgWidth);
        // Cached once; Update and OnCharaMoved read the character position through it.
        m_CharaTransform = m_Character.transform;

        // ステージIdx
        m_CurrentStageIdx = 0;

        // Must come before Setup, which hands building data to the front background and clears its
        // building list.
        m_StageFrontBg.Init();

        // キャラクターのセットアップ
        m_Character.Init(OnCharaMoved, ShowGameOver, m_StageCamera.GetMidBottomPos(), leftBottom.y, m_StageLayer.transform, ShowSpecialEffect);

        // エネミーマネージャーのセットアップ
        m_EnemyManager.Init();

        // サポーターマネージャーのセットアップ
        m_SupporterManager.Init(Generated);

        // 壁マネージャーのセットアップ
        m_StagePointManager.Init(OnStagePointStatusChanged);

        // Records the layer's current position as the one Reset returns it to.
        m_StageLayer.Init();

        // The coin and supporter managers report their furthest generated x through Generated, and
        // OnCharaMoved passes that value back to both of them.
        m_CoinManager.Init(Generated);

        // Loaded before the first Setup so that the wall manager has its conditions and
        // m_MaxStageCount is known when PreNextStage compares stage indices.
        var wallDataCreator = Resources.Load<WallDataCreator>(WALL_DATA_PATH);
        m_StagePointManager.Setup(wallDataCreator.wallData);

        // Example: three wall entries give stages 0, 1 and 2, and PreNextStage stops loading once
        // the index reaches 3.
        m_MaxStageCount = wallDataCreator.wallData.Count;

        // 1stageのセットアップ。マネージャー達のセットアップが終わったあとに行う
        Setup();

        // The tutorial is created only when the player status does not ask to skip it, and the
        // character stays flagged as in tutorial until OnTutorialFinished clears the flag.
        if(!Singleton<PlayerStatus>.I.NeedSkipTutorial())
        {
            // The tutorial is parented under the stage UI RectTransform that the character
            // exposes.
            var tutorialManager = Utils.CreateGO(TUTORIAL_MANGER, GetStageUIRectTransform(), new Vector3()).GetComponent<TutorialManager>();
            tutorialManager.Setup(OnTutorialFinished);

            m_Character.SetInTutorial(true);
        }
    }

    private void Update()
    {
        // The camera tracks the character every frame, separately from the move callback.
        m_StageCamera.FollowCharacter(m_CharaTransform.position);
    }
    #endregion

    #region SetUp
    /// <summary>
    /// Loads the three per-stage assets for m_CurrentStageIdx and hands them to the floor, front
    /// background, enemy and supporter managers; Start, Reset and PreNextStage all call it.
    /// </summary>
    public void Setup()
    {
        // 設定を外部ファイルから取得しセットアップする
        var enemyDataPath = string.Format(ENEMY_DATA_PATH, m_CurrentStageIdx);
        EnemyDataCreator enemyDataCreator = Resources.Load<EnemyDataCreator>(enemyDataPath);

        var stageDataPath = string.Format(STAGE_DATA_PATH, m_CurrentStageIdx);
        StageDataCreator stageDataCreator = Resources.Load<StageDataCreator>(stageDataPath);

        var supporterDataPath = string.Format(SUPPORTER_DATA_PATH, m_CurrentStageIdx);
        SupporterDataCreator supporterDataCreator = Resources.Load<SupporterDataCreator>(supporterDataPath);

        // If any asset is missing, only the first missing one in the order enemy, stage, supporter
        // is logged by name. The run is then ended through ForceGameOver instead of being set up
        // part-way.
        if (enemyDataCreator == null || stageDataCreator == null || supporterDataCreator == null)
        {
            if (enemyDataCreator == null)
            {
                Debug.LogError("enemyList null");
            }
            else if (stageDataCreator == null)
            {
                Debug.LogError("stageData null");
            }
            else if (supporterDataCreator == null)
            {
                Debug.LogError("supporterData null");
            }

            Debug.LogError("data error");
            m_Character.ForceGameOver();
            return;
        }

        // 与えられた設定を元に各クラスにセットアップし、プレイ可能状態にする
        m_Floor.Setup(stageDataCreator.floorData);
        m_StageFrontBg.Setup(stageDataCreator.buildingData);
        m_EnemyManager.Setup(enemyDataCreator.EnemyList);
        m_SupporterManager.Setup(supporterDataCreator.SupporterItemList, supporterDataCreator.SupporterCharaList);
    }
    #endregion

    #region StageEvent
    /// <summary>
    /// Puts the stage back to its first-play state for a retry. Counters and the bonus go to zero,
    /// scrolled objects return to their stored positions and each manager clears what it spawned,
    /// then stage 0 is loaded again through Setup.
    /// </summary>
    void Reset()
    {
        Singleton<SoundManager>.I.PlayBGM(BGM.Stage);

        m_BaseCoins = 0;
        m_CurrentStageIdx = 0;
        m_CurrentBounes = 0;
        // Cleared so that the supporter and coin checks do not receive the previous run's furthest
        // generated x.
        m_CurrentMaxX = 0f;

        // 背景を元の位置に戻す
        m_StageBgRoot.position = m_DefaultPos;

        m_CustomUVScrollAndBlur.Reset();
        m_StageLayer.Reset();

        // 初組み込みのもの以外を削除する
        m_StagePointManager.Reset();
        m_SupporterManager.Reset();
        m_EnemyManager.Reset();
        m_StageFrontBg.Reset();
        m_Character.Reset();
        m_StageCamera.Reset();
        m_CoinManager.Reset();

        // ステージのセットアップ
        Setup();
    }

    /// <summary>
    /// Advances to the next stage's data while play continues. When the index reaches the wall
    /// count, the index stays incremented and no new data is loaded.
    /// </summary>
    public void PreNextStage()
    {
        // 次のステージのセットアップ
        m_CurrentStageIdx++;

        if (m_CurrentStageIdx >= m_MaxStageCount)
        {
            return;
        }

        Setup();

        //  アンロードしてないリソースもゴミに出す
        Resources.UnloadUnusedAssets();
    }
    #endregion

    #region StageObjectEvent
    /// <summary>
    /// The character calls this on every move with its position and speed. The x is scaled
    /// differently per layer to give parallax; for pos.x = 6 the back background gets 6 / 3 = 2,
    /// the front background 6 × 6 = 36 and the layer 6 × 2 = 12.
    /// </summary>
    public void OnCharaMoved(Vector3 pos, float charaSpeed)
    {
        // キャラが移動するたびに背景をスクロールする
        m_CameraLeftX = m_StageCamera.GetLeftBottomPosX();
        m_CustomUVScrollAndBlur.Move(pos.x / m_BackBgSpeed);

        // 最前方背景クラスの座標を更新
        m_CameraRightX = m_StageCamera.GetRightBottomPosX();

        float frontSpeed = pos.x * m_FrontBgSpeed;
        m_StageFrontBg.MovePosition(frontSpeed, m_CameraLeftX, m_CameraRightX);

        float layeSpeed = pos.x * m_LayerSpeed;
        m_StageLayer.MovePosition(layeSpeed);

        // The wall manager measures progress by the character's travelled distance rather than by
        // x, and it may call OnStagePointStatusChanged from inside this call.
        m_StagePointManager.CheckPoint(MovedDistance, m_CameraLeftX, m_CameraRightX);

        // 敵とサポーターを生成、削除
        m_EnemyManager.CheckEnemy(m_CameraLeftX, m_CameraRightX, charaSpeed, m_CharaTransform.position.x);
        // Supporters and coins also receive m_CurrentMaxX, the last value reported through
        // Generated.
        m_SupporterManager.CheckSupporter(m_CameraLeftX, m_CameraRightX, charaSpeed, m_CharaTransform.position, m_CurrentMaxX);
        m_CoinManager.CheckCoin(m_CameraLeftX, m_CameraRightX, m_CharaTransform.position, m_CurrentMaxX);
    }

    /// <summary>
    /// Callback shared by the supporter and coin managers; whichever reported last sets the value
    /// that both receive on the next move.
    /// </summary>
    public void Generated(float maxX)
    {
        m_CurrentMaxX = maxX;
    }
    #endregion

    #region Wall&StageEvent
    /// <summary>
    /// Turns wall events into spawn control. Enemies, supporters and coins stop while a wall is
    /// about to appear or has appeared, and after the last wall is cleared. They resume after a
    /// wall's right side is passed with more walls still to come, and on Idle or Destroy through
    /// the final branch. PreNextStage loads the next stage's data and leaves the flag unchanged.
    /// </summary>
    public void OnStagePointStatusChanged(StagePointManager.STATUS status)
    {
        if (status == StagePointManager.STATUS.PastLastRightSide)
        {
            SetStopGenerateFlag(true);
            // The character is notified once the last wall's right side has been passed, with
            // spawning already stopped.
            m_Character.PreClear();
        }
        else if (status == StagePointManager.STATUS.PastRightSide)
        {
            SetStopGenerateFlag(false);
        }
        else if (status == StagePointManager.STATUS.PreNextStage)
        {
            PreNextStage();
        }
        else if (status == StagePointManager.STATUS.Clear)
        {
            SetStopGenerateFlag(true);
        }
        else if (status == StagePointManager.STATUS.LastCreated || status == StagePointManager.STATUS.Created || status == StagePointManager.STATUS.PreCreate)
        {
            SetStopGenerateFlag(true);
        }
        else
        {
            SetStopGenerateFlag(false);
        }
    }

    /// <summary>
    /// The character calls this for both failure and clear; isClear picks the music and is passed
    /// on to the dialog. The coin count received becomes m_BaseCoins, and the total with any video
    /// bonus is computed from it.
    /// </summary>
    public void ShowGameOver(int getCoinCount, bool isClear)
    {
        Singleton<SoundManager>.I.StopSESource();

        if(isClear)
        {
            Singleton<SoundManager>.I.PlayBGM(BGM.Clear);
        }
        else
        {
            Singleton<SoundManager>.I.PlayBGM(BGM.GameOver);
        }

        m_BaseCoins = getCoinCount;

        m_EnemyManager.ShowGameOver();
        m_SupporterManager.ShowGameOver();

        // 既にあるゲームオーバーは念の為消しておく
        if (m_GameoverDialog != null)
        {
            Destroy(m_GameoverDialog.gameObject);
        }

        m_GameoverDialog = Utils.CreateGoAndGetCompnent<GameOverDialog>(GAME_OVER_DIALOG);

        // ゲームオーバーイベント登録
        m_GameoverDialog.Setup(MovedDistance, m_BaseCoins, OnTapRetryBtn, OnTapShopBtn, OnTapWatchBtn, isClear);
        // The dialog's buttons lead to OnTapRetryBtn, OnTapShopBtn and OnTapWatchBtn.
        Singleton<DialogManager>.I.AddDialog(m_GameoverDialog);
    }

    /// <summary>
    /// Coins are credited before Reset, because Reset zeroes m_BaseCoins and m_CurrentBounes, which
    /// m_TotalCoins is computed from. The bonus part is truncated by the int cast, and with a bonus
    /// of 0 the total equals the base coins. The reset happens behind the scene-change mask.
    /// </summary>
    public void OnTapRetryBtn()
    {
        Singleton<PlayerStatus>.I.AddCoin(m_TotalCoins);
        Singleton<SceneManager>.I.ShowChangeSceneMask();
        Reset();
        Utils.ReleaseResource();
        Singleton<SceneManager>.I.HideChangeSceneMask();
    }

    /// <summary>
    /// Credits the same total as a retry, then leaves for the shop scene without resetting the
    /// stage.
    /// </summary>
    public void OnTapShopBtn()
    {
        Singleton<PlayerStatus>.I.AddCoin(m_TotalCoins);
        Singleton<SceneManager>.I.ChangeScene(SceneManager.SceneType.ShopScene, SceneManager.ParentType.Canvas);
    }

    public void OnTapWatchBtn()
    {
        Singleton<VideoController>.I.PlayVideo(OnWatchedVideo);
    }

    /// <summary>
    /// Each successful video adds 10 to the bonus, which m_TotalCoins scales by
    /// Consts.PRESENT_FLOAT. The dialog's coin display is refreshed even after a failed video. Once
    /// the bonus reaches 30, which takes three successes, the watch button is disabled.
    /// </summary>
    public void OnWatchedVideo(bool isSuccess)
    {
        if (isSuccess)
        {
            m_CurrentBounes += 10;
        }

        m_GameoverDialog.SetCoin(m_TotalCoins, true);

        if (m_CurrentBounes >= 30)
        {
            m_GameoverDialog.SetEnableWatchVideoBtn(false);
        }
    }
    #endregion

    /// <summary>
    /// 特定の条件下で呼ばれるやつ.
    /// </summary>
    /// <param name="st">特殊演出の種類.</param>
    /// <param name="flag">有効にするかどうか.</param>
    public void ShowSpecialEffect(SpecialEffect st, bool flag)
    {
        // Only the missile effect is handled; it switches blur together on the whole background,
        // the enemies and the front buildings.
        if (st == SpecialEffect.Missile)
        {
            m_CustomUVScrollAndBlur.EnableBlur(flag);
            m_EnemyManager.EnableBlur(flag);
            m_StageFrontBg.EnableBlur(flag);
        }
    }

    /// <summary>
    /// Applies the same pause or resume to all three spawners.
    /// </summary>
    private void SetStopGenerateFlag(bool flag)
    {
        m_EnemyManager.SetStopGenerateFlag(flag);
        m_SupporterManager.SetStopGenerateFlag(flag);
        m_CoinManager.SetStopGenerateFlag(flag);
    }

    private RectTransform GetStageUIRectTransform()
    {
        return m_Character.GetStageUIRectTransform();
    }

    /// <summary>
    /// Records the tutorial as skipped for later runs and lets the character leave tutorial mode.
    /// </summary>
    public void OnTutorialFinished()
    {
        Singleton<PlayerStatus>.I.SetSkipTutoral();

        m_Character.SetInTutorial(false);
    }
}
