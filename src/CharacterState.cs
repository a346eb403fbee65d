/*
 * Per-state behaviour for the player character, one class per Character.STATE, with shared
 * movement helpers in the base class. The Character drives each state through EntryState on entry,
 * CharaMove on each step and ExitState on leaving. Collision states read m_Data in EntryState, so
 * SetData must hand them the hit object's data before EntryState runs. Vertical speed lives on the
 * Character as GritySpeed, so a value left by one state carries into the next unless that state
 * resets it. Each step's distance is reported to the Character through InvokeCharaMovedCallback,
 * and only its y part is applied to the character's own transform.
 */
using UnityEngine;


public class CharacterState
{
    /// <summary>
    /// Read once in the constructor, so later changes to DefaultGravity do not reach states already
    /// built; it is negative, so adding it each step pulls GritySpeed.y downward.
    /// </summary>
    protected float m_Gravity;

    protected Character m_Character;

    protected AbstractData m_Data;

    /// <summary>
    /// Only its y component is ever assigned, so x and z stay zero and adding it to the transform
    /// moves the character vertically only.
    /// </summary>
    protected Vector3 m_CharaMoveDistance = Vector3.zero;

    /// <summary>
    /// Last step's distance from either callback helper; subclasses copy its y into
    /// m_CharaMoveDistance after calling the helper, so the helper must run first.
    /// </summary>
    protected Vector3 m_Distance = Vector3.zero;

    /// <summary>
    /// A constant drag of one unit per second along -x, added into every normal distance report;
    /// with a 0.02 s step it takes 0.02 off x.
    /// </summary>
    protected Vector3 m_XResistance = new Vector3(-1f, 0f, 0f);

    public CharacterState(Character character)
    {
        m_Character = character;
        m_Gravity = Singleton<ConstantParam>.GetInstance().DefaultGravity;
    }

    protected Vector3 GritySpeed
    {
        get
        {
            return m_Character.GritySpeed;
        }
        set
        {
            m_Character.GritySpeed = value;
        }
    }

    protected float DisplayPower
    {
        get
        {
            return m_Character.DisplayPower;
        }
    }

    protected Transform CachedTransform
    {
        get
        {
            return m_Character.CachedTransform;
        }
    }

    protected Transform StageTransform
    {
        get
        {
            return m_Character.StageLayerTransform;
        }
    }

    protected Vector3 MoveSpeed
    {
        get
        {
            return m_Character.MoveSpeed;
        }
    }

    protected bool InTutorial
    {
        get
        {
            return m_Character.InTutorial;
        }
    }

    /// <summary>
    /// 移動量をコールバックする
    /// </summary>
    /// <param name="itemEffect"></param>
    protected void InvokeCharaMovedCallback(Vector3 itemEffect = new Vector3())
    {
        // Sums move speed, drag, GritySpeed and any item push, then scales by the fixed step; e.g.
        // MoveSpeed (3,5,0), GritySpeed (0,-2,0) and a 0.02 s step give (2*0.02, 3*0.02, 0) =
        // (0.04, 0.06, 0).
        m_Distance = (MoveSpeed + m_XResistance + GritySpeed + itemEffect) * Time.fixedDeltaTime;
        m_Character.InvokeCharaMovedCallback(m_Distance);
    }

    /// <summary>
    /// 移動量をコールバックする ※一部の移動量を移動に反映しない場合のみ使用
    /// </summary>
    /// <param name="itemEffect"></param>
    protected void InvokeCharaMovedCallbackOverrideSpeed(Vector3 itemEffect = new Vector3())
    {
        // Leaves out MoveSpeed and the x drag, so only GritySpeed and itemEffect count; the rocket
        // uses it to report a steady x push while setting its own height directly.
        m_Distance = (GritySpeed + itemEffect) * Time.fixedDeltaTime;
        m_Character.InvokeCharaMovedCallback(m_Distance);
    }

    /// <summary>
    /// 当たったデータを受け取る
    /// </summary>
    /// <param name="data"></param>
    public void SetData(AbstractData data)
    {
        // Stored only; states that need it cast it to their concrete data type later, and each
        // call replaces the previous data.
        m_Data = data;
    }

    /// <summary>
    /// キャラクター動作
    /// </summary>
    public virtual void CharaMove() { }

    /// <summary>
    /// ステート開始処理
    /// </summary>
    public virtual void EntryState(Character.STATE preState) { }

    /// <summary>
    /// ステート終了処理
    /// </summary>
    public virtual void ExitState() { }

    /// <summary>
    /// タップフラグを更新
    /// </summary>
    protected bool IsTaped()
    {
        // Taps are ignored entirely during the tutorial, so no state can jump or attack from input
        // there.
        if (InTutorial)
        {
            return false;
        }
        // Only the first touch is checked, and only in its Began phase, so a held finger reports
        // true just while that touch is beginning, not for as long as it is held.
        if ( Input.touchCount > 0 ) {

			if ( Input.GetTouch(0).phase == TouchPhase.Began ) {

				return true;
			}
		}
        return false;
    }
}

/// <summary>
/// アイドル状態ステートクラス
/// </summary>
public class CharacterStateIdle : CharacterState
{
    public CharacterStateIdle(Character character) : base(character) { }

    public override void CharaMove()
    {
        if (IsTaped())
        {
            // The jump is started before switching, and Normal's EntryState then zeroes
            // GritySpeed.
            m_Character.StartJump();
            m_Character.ChangeState(Character.STATE.Normal);
        }
    }

    public override void EntryState(Character.STATE preState)
    {
        // Zeroes the shared fall speed so nothing left from the previous state carries over.
        GritySpeed = Vector3.zero;
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Idle);
    }
}

/// <summary>
/// 攻撃ステート
/// </summary>
public class CharacterStateAttack : CharacterState
{
    public CharacterStateAttack(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        // Puts the collider into attack mode; ExitState restores Normal, so the two must stay
        // paired or the character would keep attack collisions after leaving.
        m_Character.SetCollide(CharacterCollision.COLLIDE_TYPE.Attack);
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Attack);
    }

    /// <summary>
    /// キャラクター動作
    /// </summary>
    public override void CharaMove()
    {
        // 攻撃ステートからの落下時のスピード
        Vector3 speed = GritySpeed;
        Vector3 moveSpeed = MoveSpeed;
        // Overrides rather than accumulates: the fall speed becomes three times the size of
        // MoveSpeed.y, always downward whatever its sign; MoveSpeed.y of 5 or -5 both give
        // GritySpeed.y -15, so the reported y is (5 - 15) or (-5 - 15) times the step.
        speed.y = Mathf.Abs(moveSpeed.y * 3f) * -1f;
        GritySpeed = speed;
        InvokeCharaMovedCallback();

        // Copies only the reported y into the transform move; the x part of the distance goes to
        // the callback and is never applied here.
        m_CharaMoveDistance.y = m_Distance.y;
        CachedTransform.position += m_CharaMoveDistance;
    }

    public override void ExitState()
    {
        m_Character.SetCollide(CharacterCollision.COLLIDE_TYPE.Normal);
    }
}

/// <summary>
/// 通常状態ステートクラス
/// </summary>
public class CharacterStateNormal : CharacterState
{
    public CharacterStateNormal(Character character) : base(character) { }

    public override void CharaMove()
    {
        if (IsTaped())
        {
            // If ExeAttack returns true, the rest of the step is skipped with no gravity or
            // movement; a false result falls through to the normal fall.
            if (m_Character.ExeAttack())
            {
                return;
            }
        }

        // 重力加算
        Vector3 speed = GritySpeed;
        // With gravity -20 and a 0.02 s step, GritySpeed.y drops by 0.4 each step: 0, -0.4, -0.8
        // and so on.
        speed.y += m_Gravity * Time.fixedDeltaTime;
        GritySpeed = speed;
        InvokeCharaMovedCallback();

        m_CharaMoveDistance.y = m_Distance.y;
        CachedTransform.position += m_CharaMoveDistance;
    }

    public override void EntryState(Character.STATE preState)
    {
        // Starts each normal phase from zero fall speed, so the first step's vertical motion is
        // MoveSpeed.y alone.
        GritySpeed = Vector3.zero;
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Normal);
    }
}

/// <summary>
/// 足場に衝突ステート
/// </summary>
public class CharacterStateCollideFloor : CharacterState
{
    public CharacterStateCollideFloor(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        // m_Data must be a FloorData, which includes EnemyData since it derives from FloorData;
        // for any other type the cast gives null.
        var Data = m_Data as FloorData;

        // Landing from an attack drops the horizontal effect to 0 and multiplies the rebound by
        // 1.2; e.g. a skill-adjusted elasticity of 10 becomes 12.
        if(preState == Character.STATE.Attack)
        {
            m_Character.ReturnNormalState(0, m_Character.ApplySkillPlusValue(Data.Elasticity, SkillManager.SKILL_TYPE.ReboundPower) * 1.2f);
            return;
        }
        // Normal landing: the floor's x effect is reduced by the FloorReduce skill and its
        // elasticity raised by ReboundPower.
        m_Character.ReturnNormalState(m_Character.ApplySkillMinusValue(Data.EffectX, SkillManager.SKILL_TYPE.FloorReduce), m_Character.ApplySkillPlusValue(Data.Elasticity, SkillManager.SKILL_TYPE.ReboundPower));
    }
}

/// <summary>
/// 敵に衝突ステート
/// </summary>
public class CharacterStateCollideEnemy : CharacterState
{
    public CharacterStateCollideEnemy(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        var Data = m_Data as EnemyData;

        if (preState == Character.STATE.Attack)
        {
            m_Character.ReturnNormalState(0, m_Character.ApplySkillPlusValue(Data.Elasticity, SkillManager.SKILL_TYPE.ReboundPower) * 1.2f);
            return;
        }
        // Unlike a floor, an enemy's EffectX is passed on without any skill adjustment.
        m_Character.ReturnNormalState(Data.EffectX, m_Character.ApplySkillPlusValue(Data.Elasticity, SkillManager.SKILL_TYPE.ReboundPower));
    }
}

/// <summary>
/// サポータに衝突ステート
/// </summary>
public class CharacterStateCollideSupporter : CharacterState
{
    public CharacterStateCollideSupporter(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        var Data = m_Data as SupporterData;

        // A supporter carrying a non-Normal State sends the character straight into that state and
        // passes this same data along with the change.
        if (Data.State != Character.STATE.Normal)
        {
            m_Character.ChangeStateWithData(Data.State, Data);
        }
        // 通常入射
        else
        {
            // A Normal-state supporter bounces with its raw EffectX and Elasticity; no skill
            // modifiers apply here.
            m_Character.ReturnNormalState(Data.EffectX, Data.Elasticity);
        }
    }
}

/// <summary>
/// 拘束ステート
/// </summary>
public class CharacterStateBind : CharacterState
{
    public CharacterStateBind(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        Singleton<SoundManager>.I.PlaySE(SE.Bind);
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Bind);
        var Data = m_Data as EnemyData;
        // m_Data must be EnemyData; its x effect is used as is and its elasticity raised by
        // ReboundPower.
        m_Character.SetMoveVector(Data.EffectX, m_Character.ApplySkillPlusValue(Data.Elasticity, SkillManager.SKILL_TYPE.ReboundPower));
    }

    public override void CharaMove()
    {
        // 拘束時は重力だけ入射を保持
        Vector3 speed = GritySpeed;
        // Same gravity step as Normal but with no tap check, so the character cannot attack while
        // bound.
        speed.y += m_Gravity * Time.fixedDeltaTime;
        GritySpeed = speed;
        InvokeCharaMovedCallback();

        m_CharaMoveDistance.y = m_Distance.y;
        CachedTransform.position += m_CharaMoveDistance;
    }

    public override void ExitState()
    {
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Normal);
    }
}

/// <summary>
/// ミサイルステート
/// </summary>
public class CharacterStateMissile : CharacterState
{
    /// <summary>
    /// Base x push in units per second before the MissileEffect skill; it is added through
    /// itemEffect on each step.
    /// </summary>
    private const float DEFAULT_EFFECT_FORCE = 7f;

    /// <summary>
    /// Base flight time in seconds before the MissileLifeTime skill extends it.
    /// </summary>
    private const float MISSILE_FLYING_INTERVAL = 0.5f;

    private float m_CurrentInterval;

    private float m_MissleFlyingInterval;

    private Vector3 m_MissleEffectForce;

    private GameObject m_CurrentEffect;

    public CharacterStateMissile(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        Singleton<SoundManager>.I.PlaySE(SE.Missile_2);
        m_CurrentInterval = 0f;
        m_MissleEffectForce = new Vector3(m_Character.ApplySkillPlusValue(DEFAULT_EFFECT_FORCE, SkillManager.SKILL_TYPE.MissileEffect), 0f, 0f);
        m_MissleFlyingInterval = m_Character.ApplySkillPlusValue(MISSILE_FLYING_INTERVAL, SkillManager.SKILL_TYPE.MissileLifeTime);

        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Missile);

        // The particle and special effect started here are both ended in ExitState;
        // m_CurrentEffect holds the particle until then.
        m_CurrentEffect = Singleton<StageParticalManager>.I.AddPartical(StageParticalManager.ParticalType.Missile, CachedTransform);
        m_Character.ShowSpecialEffect(StageController.SpecialEffect.Missile, true);
    }

    public override void CharaMove()
    {
        // Gravity is cleared every step and nothing is applied to the transform, so the
        // character's height stays fixed while the reported distance carries the extra x push.
        GritySpeed = Vector3.zero;
        InvokeCharaMovedCallback(m_MissleEffectForce);

        m_CurrentInterval += Time.fixedDeltaTime;
        // With the base 0.5 s and a 0.02 s step, the timer reaches the limit after about 25 steps
        // and the flight ends in a bomb using the same data; the timer is zeroed here and on
        // entry.
        if (m_CurrentInterval >= m_MissleFlyingInterval)
        {
            m_CurrentInterval = 0f;
            m_Character.ChangeStateWithData(Character.STATE.BombFromOtherSupporter, m_Data);
        }
    }

    public override void ExitState()
    {
        m_Character.ShowSpecialEffect(StageController.SpecialEffect.Missile, false);
        Singleton<StageParticalManager>.I.DestroyPartical(m_CurrentEffect);
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Normal);
    }
}

/// <summary>
/// ボムステート
/// </summary>
public class CharacterStateBomb : CharacterState
{
    public CharacterStateBomb(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        Singleton<SoundManager>.I.PlaySE(SE.Bomb);
        SupporterData data = m_Data as SupporterData;
        // Both the x and y rebound go through the BombEffect skill; m_Data must be SupporterData.
        m_Character.ReturnNormalState(m_Character.ApplySkillPlusValue(data.EffectX, SkillManager.SKILL_TYPE.BombEffect), m_Character.ApplySkillPlusValue(data.Elasticity, SkillManager.SKILL_TYPE.BombEffect));
    }
}

/// <summary>
/// 他のサポーターから起動したボムステート
/// </summary>
public class CharacterStateBombFromOtherSupporter : CharacterState
{
    public CharacterStateBombFromOtherSupporter(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        Singleton<SoundManager>.I.PlaySE(SE.Bomb);
        // Unlike CharacterStateBomb, this also spawns a bomb particle under the stage transform at
        // the character's current world position.
        Singleton<StageParticalManager>.I.AddParticalWithWorldPositionAndLifeTime(StageParticalManager.ParticalType.Bomb, StageTransform, CachedTransform.position);

        SupporterData data = m_Data as SupporterData;
        m_Character.ReturnNormalState(m_Character.ApplySkillPlusValue(data.EffectX, SkillManager.SKILL_TYPE.BombEffect), m_Character.ApplySkillPlusValue(data.Elasticity, SkillManager.SKILL_TYPE.BombEffect));
    }
}

/// <summary>
/// ロケットステート
/// </summary>
public class CharacterStateRocket : CharacterState
{
    /// <summary>
    /// Fixed x push of one unit per second, reported with MoveSpeed and the drag left out.
    /// </summary>
    private readonly Vector3 EFFECT_FORCE = new Vector3(1f, 0f, 0f);

    private const float ROCKET_RISE_INTERVAL = 0.7f;

    /// <summary>
    /// Base rise speed in units per second before RocketEffect; with a 0.02 s step it lifts the
    /// transform 0.14 per step.
    /// </summary>
    private const float DEFAULT_ROCKET_RISE_DISTANCE = 7f;

    private float m_currentRiseInterval;

    private float m_RocketLifeTime;

    private float m_RocketRiseDistance;

    private GameObject m_CurrentEffect;

    public CharacterStateRocket(Character character) : base(character) { }

    public override void EntryState(Character.STATE preState)
    {
        Singleton<SoundManager>.I.PlaySE(SE.Rocket);

        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Rocket);
        m_currentRiseInterval = 0f;

        m_CurrentEffect = Singleton<StageParticalManager>.I.AddPartical(StageParticalManager.ParticalType.Rocket, CachedTransform);

        m_RocketLifeTime = m_Character.ApplySkillPlusValue(ROCKET_RISE_INTERVAL, SkillManager.SKILL_TYPE.RocketLifeTime);
        m_RocketRiseDistance = m_Character.ApplySkillPlusValue(DEFAULT_ROCKET_RISE_DISTANCE, SkillManager.SKILL_TYPE.RocketEffect);
    }

    public override void CharaMove()
    {
        GritySpeed = Vector3.zero;
        // Reports only the x push, since GritySpeed is zero; height comes from the direct
        // transform move below, not from the reported distance.
        InvokeCharaMovedCallbackOverrideSpeed(EFFECT_FORCE);

        m_CharaMoveDistance.y = m_RocketRiseDistance * Time.fixedDeltaTime;
        CachedTransform.position += m_CharaMoveDistance;

        m_currentRiseInterval += Time.fixedDeltaTime;
        // After the skill-adjusted life time (base 0.7 s) the rocket ends in the same bomb state
        // as the missile, passing on its data.
        if (m_currentRiseInterval >= m_RocketLifeTime)
        {
            m_currentRiseInterval = 0f;
            m_Character.ChangeStateWithData(Character.STATE.BombFromOtherSupporter, m_Data);
        }
    }

    public override void ExitState()
    {
        // Destroys the particle started in EntryState; the animation is left unchanged.
        Singleton<StageParticalManager>.I.DestroyPartical(m_CurrentEffect);
    }
}

/// <summary>
/// 側面の壁ステート
/// </summary>
public class CharacterStateSideWall : CharacterState
{
    public CharacterStateSideWall(Character character) : base(character) { }

    public override void CharaMove()
    {
        // Fall speed is held at zero and movement is only reported; the transform is not moved
        // while at the wall.
        GritySpeed = Vector3.zero;
        InvokeCharaMovedCallback();
    }

    public override void EntryState(Character.STATE preState)
    {
        var data = m_Data as SideWallData;
        // Too little display power fails the wall: e.g. Condition 30 with DisplayPower 25 goes to
        // WallGameOver, while 30 or more applies the wall's x effect, reduced by SideWallReduce,
        // once.
        if (DisplayPower < data.Condition)
        {
            m_Character.ChangeState(Character.STATE.WallGameOver);
        }
        else
        {
            m_Character.SetCollidedEffectX(m_Character.ApplySkillMinusValue(data.EffectX, SkillManager.SKILL_TYPE.SideWallReduce));
            m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Fly);
        }
    }

}

/// <summary>
/// 中央の壁
/// </summary>
public class CharacterStateMidWall : CharacterState
{
    /// <summary>
    /// Kept from entry so CharaMove can reapply the wall's EffectX on each interval without casting
    /// m_Data again.
    /// </summary>
    private MidWallData m_MidWallData;
    private float m_CurrentInterval;
    private float m_MinusInterval;

    
    public CharacterStateMidWall(Character character) : base(character) { }

    public override void CharaMove()
    {
        GritySpeed = Vector3.zero;
        InvokeCharaMovedCallback();

        m_CurrentInterval += Time.fixedDeltaTime;
        // Reapplies EffectX every m_MinusInterval seconds, never on entry; e.g. a Delay of 0.5
        // applies it at about 0.5, 1.0 and 1.5 s while the state lasts. Resetting to 0 drops any
        // overshoot past the interval.
        if (m_CurrentInterval >= m_MinusInterval)
        {
            m_CurrentInterval = 0f;
            m_Character.SetCollidedEffectX(m_MidWallData.EffectX);
        }
    }

    public override void EntryState(Character.STATE preState)
    {
        m_MidWallData = m_Data as MidWallData;
        m_CurrentInterval = 0f;
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Fly);
        // The MidWallReduce skill raises the delay, so a higher skill spreads the repeated effect
        // further apart.
        m_MinusInterval = m_Character.ApplySkillPlusValue(m_MidWallData.Delay, SkillManager.SKILL_TYPE.MidWallReduce);
    }
}

/// <summary>
/// ゲームオーバーステート
/// </summary>
public class CharacterStateGameOver : CharacterState
{
    public CharacterStateGameOver(Character character) : base(character) { }

    /// <summary>
    /// Empty, so after game over the character neither moves nor reports distance.
    /// </summary>
    public override void CharaMove()
    {
        
    }

    public override void EntryState(Character.STATE preState)
    {
        Singleton<SoundManager>.I.PlaySE(SE.GameOver);
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.NormalDead);
        m_Character.GameOver();
    }
}

/// <summary>
/// ゲームオーバー時、壁に食い込んだ状態のステート
/// </summary>
public class CharacterStateWallGameOver : CharacterState
{
    public CharacterStateWallGameOver(Character character) : base(character) { }

    public override void CharaMove()
    {
        
    }

    public override void EntryState(Character.STATE preState)
    {
        // Same as CharacterStateGameOver but with the wall death animation and no sound.
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.WallDead);
        m_Character.GameOver();
    }
}

/// <summary>
/// ゴールを通り越したステート
/// </summary>
public class CharacterStatePastLastRightSide : CharacterState
{
    public CharacterStatePastLastRightSide(Character character) : base(character) { }


    /// <summary>
    /// Keeps reporting movement with GritySpeed held at zero; the transform itself is not moved.
    /// </summary>
    public override void CharaMove()
    {
        GritySpeed = Vector3.zero;
        InvokeCharaMovedCallback();
    }
}

/// <summary>
/// クリアステート
/// </summary>
public class CharacterStateClear : CharacterState
{
    public CharacterStateClear(Character character) : base(character) { }

    
    /// <summary>
    /// Falls under gravity like Normal but without the tap check, so no attack can start after
    /// clearing.
    /// </summary>
    public override void CharaMove()
    {
        // 重力加算
        Vector3 speed = GritySpeed;
        speed.y += m_Gravity * Time.fixedDeltaTime;
        GritySpeed = speed;
        InvokeCharaMovedCallback();

        m_CharaMoveDistance.y = m_Distance.y;
        CachedTransform.position += m_CharaMoveDistance;
    }
}

public class CharacterStateClearFinish : CharacterState
{

    public CharacterStateClearFinish(Character character) : base(character) { }

    public override void CharaMove()
    {

    }

    public override void EntryState(Character.STATE preState)
    {
        // Plays the rocket animation for the finish, then calls Character.Clear; CharaMove is
        // empty, so the character holds still.
        m_Character.ChangeAnimation(CharacterAnimationController.AnimationType.Rocket);
        m_Character.Clear();
    }
}

/// <summary>
/// シングルトンキャラクターステート
/// </summary>
public class CharacterStateSingleton<T> where T : new()
{
    /// <summary>
    /// Returns the stored instance without creating it, so it is default(T) until GetInstance has
    /// run once.
    /// </summary>
    public static T I
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// インスタンスを返す
    /// </summary>
    /// <returns></returns>
    public static T GetInstance(Character character)
    {
        if (instance == null)
        {
            // Created lazily through Activator with the Character as the only constructor
            // argument; later calls return the same instance and ignore the character passed.
            instance = (T)System.Activator.CreateInstance(typeof(T), new object[] { character });
        }
        return instance;
    }

    /// <summary>
    /// Static per closed generic type, so each T gets its own single instance.
    /// </summary>
    private static T instance = default(T);


    public CharacterStateSingleton()
    {
    }

}
