/*
 * Drives the player character. Init connects the collision callbacks from CharacterCollision to
 * handlers for each contact type, builds one CharacterState object per STATE value, and sets up
 * the attack gauge and the stage UI. Each frame, Update lets the current state object move the
 * character, re-arms the big-jump bonus once the character is high enough, and keeps the character
 * above a floor line. Collisions and outside callers switch states through ChangeState or
 * ChangeStateWithData, which exit the old state object and enter the one indexed by the new STATE
 * value. Power is changed on collisions and clamped to a skill-scaled maximum, and power of zero
 * forces GameOver; coins are totalled and reported through the game-over callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class Character : MonoBehaviour
{
	public  Transform CachedTransform {get{ return m_CachedTransform; }}

	public Vector3 GritySpeed{
		get{
			return m_GritySpeed;
		}
		set{
			m_GritySpeed = value;
		}
	}
	private Vector3 m_GritySpeed = Vector3.zero;

	public float DisplayPower{get{ return m_DisplayPower;}}
	/// <summary>
	/// Horizontal speed comes from displayed power: one tenth of it, but never below minJumpPower.
	/// For example, a display power of 50 gives 5 unless minJumpPower is larger.
	/// </summary>
	private float m_Power{get{return Mathf.Max(m_DisplayPower/10f,minJumpPower);}}
	public Vector3 MoveSpeed {get{return m_MoveSpeed;}}
	public double MovedDistance{get{return m_MovedDistance;}}
	public bool InTutorial {get{return m_InTutorial;}}

	/// <summary>
	/// ステージレイヤライン
	/// </summary>
	/// <value>The stage layer transform.</value>
	public Transform StageLayerTransform {get{ return m_StageLayerTransform; }}

	/// <summary>
	/// Each value's ordinal indexes CharaState, so this order must match the order in which Init
	/// adds the state objects.
	/// </summary>
	public enum STATE{
		//通常,吹っ飛びなど含む再動作できる状態
		Idle,
		Attack,
		Normal,
		CollideFloor,
		CollideEnemy,
		CollideSupporter,
		CollideSideWall,
		CollideMidWall,


		//サポーターと行動中の壁と予定穴ごと上書き重要
		Bind,
		Bomb,
		Rocket,
		Missile,
		BombFromOtherSupporter,

		//接触時
		GameOver,
		//壁貫通時
		WallGameOver,
		PastLastRightSide,
		Clear,
		ClearFinish,
	}

	[SerializeField]
	private StageUI m_StageUI;
	[SerializeField]
	private CharacterCollision m_CharacterCollision;

	/// <summary>
	/// Starts true. While it is true, the next bounce gets a 1.4x rebound and SetCollidedBounce
	/// clears it; CheckBigJump sets it again once the character reaches y &gt;= 3.
	/// </summary>
	private bool m_BigJump = true;

	/// <summary>
	/// Divisor that turns skill values, stored as percentages, into fractions.
	/// </summary>
	private const float PERSENT = 100f;
	/// <summary>
	/// キャラクターx位置(初期位置)
	/// </summary>
	private const float CHARA_POS_X = -2f;
	/// <summary>
	/// キャラクターy位置(カメラの位置に対する位置)
	/// </summary>
	private const float CHARA_ADJUST_POS_Y = 2f;

	private CharacterAnimationController m_CharacterAnimationController;
	/// <summary>
	/// 有効エネルギー数
	/// </summary>
	private int m_GetCoinCount = 0;
	/// <summary>
	/// State before the latest change, passed to the new state's EntryState.
	/// </summary>
	private STATE m_PreState;
	/// <summary>
	/// Enum twin of m_CurrentState; the collision handlers, AdjustPos and IsInAction branch on it.
	/// </summary>
	private STATE m_State;
	private CharacterState m_CurrentState;
	private SpriteRenderer m_Sprite;
	private Transform m_CachedTransform;
	/// <summary>
	/// Base rebound added to every bounce in SetCollidedBounce.
	/// </summary>
	private float m_CharaRebound;
	/// <summary>
	/// Skill-scaled starting power, restored by Reset.
	/// </summary>
	private float m_DefaultDisplayerPower;
	private float m_DisplayPower;
	/// <summary>
	/// Upper limit for m_DisplayPower in SetCollidedEffectX.
	/// </summary>
	private float m_MaxDisplayPower;
	//現在の再活性率
	private float m_Rebound;
	private Vector3 m_MoveSpeed;
	private double m_MovedDistance;
	/// <summary>
	/// State objects indexed by (int)STATE.
	/// </summary>
	private List<CharacterState> CharaState;
	private float minJumpPower;
	private CharacterAttackManager m_CharacterAttackManager;
	private Action<Vector3,float> m_OnCharaMoved = null;
	private Action<int,bool> m_GameOverCallback;
	private Action<StageController.SpecialEffect,bool> m_ShowSpecialEffect;
	/// <summary>
	/// スキル値
	/// </summary>
	private Dictionary<int,float> m_SkillValueDict;
	/// <summary>
	/// Launch components that StartJump scales by the DefaultPower skill.
	/// </summary>
	private float m_FirstJumpX;
	private float m_FirstJumpY;
	// ゲームオーバー時にキャラの位置が領域下側を丁度写さずはみだす対策でキャラクターの最低位置をずらす値（ゲームオーバーの場合）
	private float m_AdjustGameOverMinY;
	// 上記のを通常時
	private float m_AdjustNormalMinY;
	/// <summary>
	/// 通常座標
	/// </summary>
	private Vector3 m_DefaultPos;
	private Transform m_StageLayerTransform;
	/// <summary>
	/// チュートリアル中かどうか
	/// 操作をブロックのみしたい際に使用
	/// </summary>
	private bool m_InTutorial;


	/// <summary>
	/// Must run before Update, because m_CurrentState and CharaState are only assigned here. Power
	/// is read from ConstantParam, then scaled by the SpeedLimit skill and copied into the current,
	/// default and maximum values, so base 100 with skill 20 gives 120 for all three. The attack
	/// manager and the UI are set up after that scaling, so the UI starts from the scaled value.
	/// </summary>
	public void Init(Action<Vector3,float> onCharaMoved,
	                 Action<int,bool> gameoverCallback,
	                 Vector3 cameraMidBottom,
	                 float minY,
	                 Transform stageLayerTransform,
	                 Action<StageController.SpecialEffect,bool> showSpecialEffect)
	{
		// Skill values keyed by (int)SkillManager.SKILL_TYPE; a type with no entry makes the
		// indexers below throw.
		m_SkillValueDict = Singleton<PlayerStatus>.I.GetSkillValueDict();

		ConstantParam param = Singleton<ConstantParam>.GetInstance();
		//最低力を取得
		this.minJumpPower = param.DefaultMinJumpPower;

		//キャラクターライブラリの取得と保持
		m_CharaRebound = param.DefaultCharaRebound;

		//表示エネルギーの初期化
		m_DisplayPower = param.DefaultDisplayPower;

		//キャラ最初の移動値をステータスから取得
		this.m_FirstJumpX = param.DefaultFirstJumpX;
		this.m_FirstJumpY = param.DefaultFirstJumpY;

		//各設定登録
		this.m_OnCharaMoved  			  = onCharaMoved;
		this.m_GameOverCallback		      = gameoverCallback;
		this.m_ShowSpecialEffect		  = showSpecialEffect;
		// The normal floor sits slightly above the game-over floor (minY + 0.45 versus minY +
		// 0.4). AdjustPos clamps to the higher one during play, and the end-of-run tween targets
		// the lower one.
		this.m_AdjustNormalMinY = minY + 0.45f;
		this.m_AdjustGameOverMinY = minY + 0.4f;
		this.m_StageLayerTransform = stageLayerTransform;

		//キャラクター取得と保持
		m_Sprite       = gameObject.GetComponent<SpriteRenderer>();

		//衝突設定
		m_CharacterCollision.Init(
			CollideSupporterAction,
			CollideEnemyAction,
			CollideFloorAction,
			CollideSideWallAction,
			CollideMidWallAction,
			ExitSideWallAction,
			CollideCoinAction
		);

		m_CachedTransform = GetComponent<Transform>();

		//キャラの座標を設定
		Vector3 pos = m_CachedTransform.position;
		pos.x      = CHARA_POS_X;
		// The start height is measured from the camera's bottom edge: with cameraMidBottom.y = -5
		// the character starts at (-2, -3). Reset restores this pose from m_DefaultPos.
		pos.y      = cameraMidBottom.y + CHARA_ADJUST_POS_Y;
		m_CachedTransform.position = m_DefaultPos = pos;

		//アニメーション処理
		m_CharacterAnimationController = GetComponent<CharacterAnimationController>();
		m_CharacterAnimationController.Init();
		//状態インスタンス
		this.CharaState = new List<CharacterState>();
		this.CharaState.Add(new CharacterStateIdle(this));
		this.CharaState.Add(new CharacterStateAttack(this));
		this.CharaState.Add(new CharacterStateNormal(this));
		this.CharaState.Add(new CharacterStateCollideFloor(this));
		this.CharaState.Add(new CharacterStateCollideEnemy(this));
		this.CharaState.Add(new CharacterStateCollideSupporter(this));
		this.CharaState.Add(new CharacterStateSideWall(this));
		this.CharaState.Add(new CharacterStateMidWall(this));
		this.CharaState.Add(new CharacterStateBind(this));
		this.CharaState.Add(new CharacterStateBomb(this));
		this.CharaState.Add(new CharacterStateRocket(this));
		this.CharaState.Add(new CharacterStateMissile(this));
		this.CharaState.Add(new CharacterStateBombFromOtherSupporter(this));
		this.CharaState.Add(new CharacterStateGameOver(this));
		this.CharaState.Add(new CharacterStateWallGameOver(this));
		this.CharaState.Add(new CharacterStatePastLastRightSide(this));
		this.CharaState.Add(new CharacterStateClear(this));
		this.CharaState.Add(new CharacterStateClearFinish(this));
		//状態設定
		m_CurrentState = this.CharaState[(int)STATE.Idle];
		ChangeState(STATE.Idle);

		//加算エネルギー設定
		m_DefaultDisplayerPower = m_DisplayPower = m_MaxDisplayPower = this.ApplySkillPlusValue(this.m_DisplayPower, SkillManager.SKILL_TYPE.SpeedLimit);

		m_CharacterAttackManager = GetComponent<CharacterAttackManager>();
		// Gauge changes come back through OnPowerGaugeChanged, which forwards them to the stage
		// UI.
		m_CharacterAttackManager.Init(OnPowerGaugeChanged);

		//UIはサイズに影響さえなければここで作って問題ない
		m_StageUI.Init((int)m_DisplayPower, m_CharacterAttackManager.GetMaxValue());
		m_StageUI.SetSpeed((int)m_DisplayPower);
		m_StageUI.SetPowerGauge(0);
	}

	/// <summary>
	/// 次のステージへ行くため初期化
	/// </summary>
	public void Reset()
	{
		// Stops any running DOTween on the transform, such as the end-of-run slide, before
		// snapping back to m_DefaultPos, so the tween cannot move the character afterwards.
		CachedTransform.DOKill();
		m_MovedDistance = 0;
		m_GetCoinCount = 0;
		m_CachedTransform.position = m_DefaultPos;
		ChangeState(STATE.Idle);
		// Power and its maximum go back to the skill-scaled value captured in Init.
		m_DisplayPower = m_MaxDisplayPower = m_DefaultDisplayerPower;
		m_StageUI.SetSpeed((int)m_DisplayPower);
		m_StageUI.Reset();
		m_CharacterCollision.Reset();

		m_CharacterAttackManager.Reset();
	}

	public void StartJump()
	{
		// x is m_Power times the DefaultPower-scaled first jump X, and y is the scaled first jump
		// Y alone. For example, m_Power 5, first jump X 2 and skill 10 give x = 5 × 2.2 = 11.
		// Enabling the attack manager starts gauge recovery.
		m_MoveSpeed = new Vector3(m_Power * this.ApplySkillPlusValue(this.m_FirstJumpX, SkillManager.SKILL_TYPE.DefaultPower), this.ApplySkillPlusValue(this.m_FirstJumpY, SkillManager.SKILL_TYPE.DefaultPower), 0);
		m_CharacterAttackManager.SetActive(true);
	}

	/// <summary>
	/// 値にスキルプラス値を適用する
	/// パラメータ上とバーの見た目にも影響で使用
	/// </summary>
	/// <returns>The skill value.</returns>
	/// <param name="type">Skill type.</param>
	public float ApplySkillPlusValue(float baseValue, SkillManager.SKILL_TYPE type)
	{
		//対象スキルの値を取得
		float skillValue = m_SkillValueDict[(int)type];

		//値がなければそのまま
		if (skillValue == 0f) {
			// A skill value of zero leaves the base unchanged; otherwise the value is a
			// percentage, so base 10 with skill 25 returns 10 + 0.25 × 10 = 12.5.
			return baseValue;
		}

		//100％単位のスキル値を算出
		return baseValue + (skillValue / PERSENT) * baseValue;
	}

	/// <summary>
	/// 値にスキルマイナス値を適用する
	/// バーの見た目にも影響で使用
	/// パラメータ上はそのままにすべき値
	/// </summary>
	/// <returns>The skill value.</returns>
	/// <param name="type">Skill type.</param>
	public float ApplySkillMinusValue(float baseValue, SkillManager.SKILL_TYPE type)
	{
		//対象スキルの値を取得
		float skillValue = m_SkillValueDict[(int)type];

		//値がなければそのまま
		if (skillValue == 0f) {
			// Mirror of the plus version: base 10 with skill 25 returns 7.5, a skill of 100
			// returns 0, and a skill above 100 returns a negative value.
			return baseValue;
		}

		//100％単位のスキル値を算出
		return baseValue - (skillValue / PERSENT) * baseValue;
	}
	
	/// <summary>
	/// Per frame, the active state moves the character first, then the big-jump flag is re-armed,
	/// then the height is clamped. A state's move can therefore leave the character below the floor
	/// line only until the end of the same frame.
	/// </summary>
	private void Update()
	{
		m_CurrentState.CharaMove();

		//大ジャンプ判定を行う
		CheckBigJump();

		AdjustPos();
	}
	/// <summary>
	/// もぐったら通常の位置まで戻す
	/// (足場狙いの自由落下時)
	/// </summary>
	private void AdjustPos()
	{
		// The end-of-run slide goes down to the lower game-over floor and is not pulled back up.
		if (m_State == STATE.GameOver || m_State == STATE.WallGameOver || m_State == STATE.ClearFinish)
		{
			return;
		}
		//判定としてtransformを直接参照
		if (CachedTransform.position.y < m_AdjustNormalMinY)
		{
			// Only y is clamped; x and z keep what the state's move produced.
			Vector3 pos = CachedTransform.position;
			pos.y = m_AdjustNormalMinY;
			CachedTransform.position = pos;
		}
	}


	/// <summary>
	/// キャラクターが動いたときのコールバックを実行する
	/// </summary>
	public void InvokeCharaMovedCallback(Vector3 distance)
	{
		//飛行した距離を計算
		m_MovedDistance += distance.x;
		//UIに飛行距離を表示
		m_StageUI.SetDistance(m_MovedDistance);

		//移動コールバックを実行
		m_OnCharaMoved.InvokeNotNull(distance, m_Power);
	}

	/// <summary>
	/// 移動量を設定
	/// 引数は落下してきた際の移動量、床などの移動量に干渉
	/// </summary>
	public void SetMoveVector(float effectX, float bounce)
	{
		// The power change runs first, and if it brings power to zero it switches to GameOver.
		// SetCollidedBounce still runs afterwards and sets m_MoveSpeed.
		SetCollidedEffectX(effectX);
		SetCollidedBounce(bounce);
	}

	/// <summary>
	/// While in Clear, touching a floor ends the run through ClearFinish instead of bouncing.
	/// CharacterCollision also calls this from OnTriggerStay2D, so it runs every physics step while
	/// the character overlaps a floor.
	/// </summary>
	private void CollideFloorAction(Floor floor)
	{
		//クリア時地面に触ったらゲーム終了
		if (m_State == STATE.Clear)
		{
			ChangeState(STATE.ClearFinish);
			return;
		}
		FloorData data = floor.GetInfo();

		ChangeStateWithData(STATE.CollideFloor, data);
	}

	/// <summary>
	/// Coins and the kill happen on every enemy contact, even when IsInAction blocks the state
	/// change. data.State names the state to enter directly.
	/// </summary>
	private void CollideEnemyAction(Enemy enemy)
	{

		//敵がコインを落としていたら
		EnemyData data = enemy.GetData();
		OnGetCoin(data.CoinCost);
		enemy.HasBeenKilled(true);//CollideCoinと重複してもCoin側で判別する

		//すでに障害時は処理を受け付けない
		if (IsInAction())
		{
			return;
		}
		//ここでステートにより挙動を分ける
		ChangeStateWithData(data.State, data);
	}

	/// <summary>
	/// コインに当たった際
	/// </summary>
	void CollideCoinAction(Coin coin)
	{
		// SE
		Singleton<SoundManager>.I.PlaySE(SE.Coin);
		// Destroyの処理
		coin.HasBeenKilled();
		// コインカウント
		m_GetCoinCount += 10;
		// コイン獲得処理
		m_StageUI.EnqueueGetCoin(10);
	}

	/// <summary>
	/// 特殊イベントを表示
	/// flagは表示・解除のbool値
	/// </summary>
	/// <param name="se">Se.</param>
	public void ShowSpecialEffect(StageController.SpecialEffect se, bool flag)
	{
		m_ShowSpecialEffect.InvokeNotNull(se, flag);
	}


	/// <summary>
	/// Supporter contact is not filtered by IsInAction: the supporter is killed and
	/// CollideSupporter is entered from any state.
	/// </summary>
	private void CollideSupporterAction(Supporter supporter)
	{
		SupporterData data = supporter.GetData();
		supporter.HasBeenKilled();
		ChangeStateWithData(STATE.CollideSupporter, data);
	}

	/// <summary>
	/// 側面の壁に触れた場合
	/// </summary>
	/// <param name="sideWall">側面の壁</param>
	private void CollideSideWallAction(StagePointSideWall sideWall)
	{
		//壁に触れた場合
		SideWallData data = sideWall.GetData();

		// Leaving the wall is handled separately in ExitSideWallAction.
		ChangeStateWithData(STATE.CollideSideWall , data);
		return;
	}

	/// <summary>
	/// 中央の壁に触れた場合
	/// </summary>
	/// <param name="midWall">中央の壁</param>
	private void CollideMidWallAction(StagePointMidWall midWall)
	{
		//壁に触れた場合
		MidWallData data = midWall.GetData();

		ChangeStateWithData(STATE.CollideMidWall , data);
		return;
	}

	/// <summary>
	/// 壁を抜けたとき
	/// </summary>
	private void ExitSideWallAction(StagePointSideWall sidewall)
	{
		//ステートに合わせて挙動を変えてる
		if (m_State == STATE.CollideSideWall)
		{
			// Leaving a side wall resumes Normal with no power change and a fixed bounce of 10
			// scaled by the ReboundPower skill; a skill of 20 gives 12.
			ReturnNormalState(0, this.ApplySkillPlusValue(10f, SkillManager.SKILL_TYPE.ReboundPower));
		}
		// PreClear sets PastLastRightSide, and exiting the wall from that state goes to Clear
		// instead.
		if (m_State == STATE.PastLastRightSide)
		{
			//右端を抜けるのでクリア状態に戻る
			ReturnClearState(0, this.ApplySkillPlusValue(10f, SkillManager.SKILL_TYPE.ReboundPower));
		}
	}


	/// <summary>
	/// 通常状態に戻る
	/// </summary>
	public void ReturnNormalState(float effectX, float bounce)
	{
		// The state is set before the move vector, so a zero-power result in SetMoveVector
		// replaces Normal with GameOver.
		ChangeState(STATE.Normal);
		SetMoveVector(effectX, bounce);
	}
	/// <summary>
	/// クリア状態に戻る
	/// </summary>
	public void ReturnClearState(float effectX, float bounce)
	{
		ChangeState(STATE.Clear);
		SetMoveVector(effectX, bounce);
	}


	/// <summary>
	/// エネルギーの増減を設定する
	/// </summary>
	/// <param name="reduceX">エネルギーの増減値</param>
	public void SetCollidedEffectX(float reduceX)
	{
		// Falling speed is zeroed on every collision effect, so each bounce starts with no
		// built-up fall.
		ResetGritySpeed();

		// Keeps power within 0 and the maximum. For example, power 30 with maximum 120 and reduceX
		// -40 gives 0 and triggers GameOver, while +200 gives 120.
		m_DisplayPower = Mathf.Clamp(m_DisplayPower + reduceX, 0, m_MaxDisplayPower);
		//エナジーが全部減った場合
		if (m_DisplayPower <= 0)
		{
			ChangeState(STATE.GameOver);
			return;
		}
		//スピードだけ変更
		m_StageUI.SetSpeed((int)m_DisplayPower);
	}

	/// <summary>
	/// リバウンドの数値を設定する
	/// </summary>
	/// <param name="elasticity">バウンス値</param>
	public void SetCollidedBounce(float elasticity)
	{
		// Elasticity 10 with m_CharaRebound 2 gives a vertical speed of 10 × 1.4 + 2 = 16 on a big
		// jump, otherwise 12. Horizontal speed is always m_Power.
		if (m_BigJump)
		{
			m_Rebound = elasticity * 1.4f;
			m_BigJump = false;
		}
		else
		{
			m_Rebound = elasticity;
		}

		m_Rebound += m_CharaRebound;

		m_MoveSpeed = new Vector3(m_Power, m_Rebound, 0);
	}

	/// <summary>
	/// 角度取得
	/// p1にあるオブジェクトがp2にあるオブジェクトに対してどの程度の角度を向いているかを調査。
	/// </summary>
	/// <returns>The aim.</returns>
	/// <param name="p1">P1. Position</param>
	/// <param name="p2">P2. Position</param>
	public float GetAim(Vector2 p1, Vector2 p2)
	{
		// Returns the angle in degrees from p1 to p2, between -180 and 180: p2 to the right gives
		// 0, and p2 directly above gives 90.
		var dx = p2.x - p1.x;
		var dy = p2.y - p1.y;

		var rad = Mathf.Atan2(dy, dx);
		return rad * Mathf.Rad2Deg;
	}


	/// <summary>
	/// 落下スピードを初期化する
	/// </summary>
	private void ResetGritySpeed()
	{
		this.GritySpeed = Vector3.zero;
	}


	/// <summary>
	/// ステート変更
	/// </summary>
	public void ChangeState(STATE state)
	{
		// There is no same-state check: ExitState and EntryState both run even when state equals
		// m_State, and m_PreState then becomes that same state.
		m_PreState = m_State;
		m_State    = state;

		//前ステートのイグジット
		m_CurrentState.ExitState();
		//状態の切り替え
		m_CurrentState = this.CharaState[(int)state];
		//状態に入った際の処理
		m_CurrentState.EntryState(m_PreState);
	}

	/// <summary>
	/// ステートにデータを持たせて状態チェンジ
	/// </summary>
	public void ChangeStateWithData(STATE state, AbstractData data)
	{
		// Same sequence as ChangeState, with SetData before EntryState so the entered state
		// already holds the collision data when it starts.
		m_PreState = m_State;
		m_State    = state;

		//前ステートのイグジット
		m_CurrentState.ExitState();
		//状態の切り替え
		m_CurrentState = this.CharaState[(int)state];
		//ステート切り替え時のデータを設定
		m_CurrentState.SetData(data);
		//状態に入った際の処理
		m_CurrentState.EntryState(m_PreState);
	}

	/// <summary>
	/// 行動中かを確認
	/// </summary>
	public bool IsInAction()
	{
		// Normal, CollideEnemy, CollideFloor and Bind count as free. Every other state, including
		// Idle, Attack and the end states, counts as busy and makes CollideEnemyAction skip its
		// state change.
		if (m_State == STATE.Normal ||
		    m_State == STATE.CollideEnemy ||
		    m_State == STATE.CollideFloor ||
		    m_State == STATE.Bind)
		{
			return false;
		}

		//ここにこない限りtrueで行動中
		return true;
	}

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	public void GameOver()
	{
		//衝突無効
		m_CharacterAttackManager.SetActive(false);
		// Further trigger events are ignored from here on; the character then slides to the
		// game-over floor, and the callback receives the coin total with false.
		m_CharacterCollision.GameOver();
		this.RunAdjustYPosAnimation();
		//UIを表示ゲームオーバーコールを呼ぶ
		m_StageUI.ShowGameOver();
		m_GameOverCallback.InvokeNotNull(m_GetCoinCount,false);
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void PreClear()
	{
		//攻撃無効
		m_CharacterAttackManager.SetActive(false);
		//キャラ状態を右側通過後穴の落ちるように
		ChangeState(STATE.PastLastRightSide);
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear()
	{
		//衝突無効
		this.RunAdjustYPosAnimation();
		// Same ending as GameOver without the UI call, reporting the coin total with true.
		m_CharacterCollision.GameOver();

		m_GameOverCallback.InvokeNotNull(m_GetCoinCount,true);
	}

	/// <summary>
	/// 色を変更
	/// </summary>
	/// <param name="targetColor">Target color.</param>
	public void ChangeSpriteChara(Color targetColor)
	{
		this.m_Sprite.color = targetColor;
	}

	/// <summary>
	/// アニメーション変更
	/// </summary>
	/// <param name="type">Type.</param>
	public void ChangeAnimation(CharacterAnimationController.AnimationType type)
	{
		this.m_CharacterAnimationController.ChangeAnimation(type);
	}

	/// <summary>
	/// コイン取得命令
	/// </summary>
	public void OnGetCoin(int coin)
	{
		// The Rich skill adds a flat, int-truncated bonus to each enemy's coins: 5 coins with Rich
		// 2.7 give 7.
		int coinCount = coin + (int)m_SkillValueDict[(int)SkillManager.SKILL_TYPE.Rich];
		m_GetCoinCount += coinCount;
		m_StageUI.EnqueueGetCoin(coinCount);
	}

	public void OnPowerGaugeChanged(int currentValue)
	{
		m_StageUI.SetPowerGauge(currentValue);
	}

	public bool ExeAttack()
	{
		// IsAllowAttack also spends 100 gauge points when it returns true, so the UI is refreshed
		// with the reduced value right after entering Attack.
		if (m_CharacterAttackManager.IsAllowAttack())
		{
			ChangeState(STATE.Attack);
			this.OnPowerGaugeChanged(m_CharacterAttackManager.GetCurrentValue());
			return true;
		}
		return false;
	}


	/// <summary>
	/// 大ジャンプをできるよう変更
	/// </summary>
	private void CheckBigJump()
	{
		//大ジャンプ判定済みは判定不要
		if (this.m_BigJump)
		{
			return;
		}

		//ある程度の高さに来たら
		if (CachedTransform.position.y >= 3)
		{
			// Reaching height 3 in world space re-arms the 1.4x bounce.
			this.m_BigJump = true;
		}
	}

	public void SetCollide(CharacterCollision.COLLIDE_TYPE type)
	{
		m_CharacterCollision.SetCollide(type);
	}

	/// <summary>
	/// ゲーム終了を実行させる
	/// </summary>
	public void ForceGameOver()
	{
		ChangeState(STATE.GameOver);
	}

	/// <summary>
	/// ゲームオーバー時にキャラクター位置を最低位置まで下げる
	/// </summary>
	private void RunAdjustYPosAnimation()
	{
		// No tween if the character is already at or below the game-over floor. The duration is
		// the distance divided by 3, capped at 0.5 s: 0.9 above the floor takes 0.3 s, and 3 above
		// takes 0.5 s.
		Vector3 pos = this.CachedTransform.position;
		if (pos.y <= this.m_AdjustGameOverMinY)
		{
			return;
		}

		float time = Mathf.Min((this.CachedTransform.position.y - m_AdjustGameOverMinY) / 3f, 0.5f);
		var p = CachedTransform.parent.InverseTransformPoint(new Vector3(0, m_AdjustGameOverMinY, 0));//Y移動のみのため
		CachedTransform.DOMoveY(p.y, time);
	}

	/// <summary>
	/// ステージUIの座標
	/// →クリア演出で座標が必要
	/// </summary>
	/// <returns>The stage user interface rect transform.</returns>
	public RectTransform GetStageUIRectTransform()
	{
		return m_StageUI.GetRectTransform();
	}

	/// <summary>
	/// チュートリアル中にする
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SetInTutorial(bool flag)
	{
		m_InTutorial = flag;
	}
	
}
