/*
 * Turns Unity 2D trigger events on the character into typed callbacks. On enter, the other
 * object's tag chooses which component to fetch and which Init-supplied handler receives it.
 * Floors are reported on both enter and stay, and side walls are the only objects reported on
 * exit. After GameOver, all trigger events are dropped until Reset or Init clears the flag.
 * SetCollide reshapes the CapsuleCollider2D and rotates the transform to switch between a normal
 * and a wider attack shape.
 */
using System;
using UnityEngine;

public class CharacterCollision : MonoBehaviour
{
	/// <summary>
	/// Shape presets for SetCollide.
	/// </summary>
	public enum COLLIDE_TYPE
	{
		Normal,
		Attack,
	}

	//調整用クラス
	private bool m_IsGameOver = false;
	private Transform m_CachedTrans;
	private CapsuleCollider2D m_Collide;
	private Action<Supporter> m_CollideSupporterAction;
	private Action<Enemy> m_CollideEnemyAction;
	private Action<Floor> m_CollideFloorAction;
	private Action<StagePointSideWall> m_CollideSideAction;
	private Action<StagePointMidWall> m_CollideMidAction;
	private Action<StagePointSideWall> m_ExitSideAction;
	private Action<Coin> m_CollideCoinAction;

	#region CollisionParameter
	/// <summary>
	/// Matched against GameObject.tag by exact string equality, so the tags set on stage objects
	/// must match these spellings.
	/// </summary>
	private const string ITEM_TAG       = "Item";
	private const string SUPPORTER_TAG  = "Supporter";
	private const string ENEMY_TAG      = "Enemy";
	private const string FLOOR_TAG      = "Floor";
	private const string SIDE_WALL_TAG  = "SideWall";
	private const string MID_WALL_TAG  = "MidWall";
	private const string COIN_TAG      = "Coin";

	#region コリジョンデータ
	/// <summary>
	/// The normal shape is 1 wide and 1.5 tall; the attack shape widens to 1.5 by 1.5. Both offsets
	/// are zero.
	/// </summary>
	private readonly Vector2 NORMAL_COLLIDE_OFFSET =
		new Vector2(0f, 0f);
	private readonly Vector2 NORMAL_COLLIDE_SIZE =
		new Vector2(1f, 1.5f);
	private readonly Vector2 ATTACK_COLLIDE_OFFSET=
		new Vector2(0, 0f);
	private readonly Vector2 ATTACK_COLLIDE_SIZE =
		new Vector2(1.5f, 1.5f);
	#endregion

	/// <summary>
	/// Both shapes turn the transform -45 degrees around z. Because the rotation is set on the
	/// transform, it turns the whole object and its children, not just the collider.
	/// </summary>
	private const float NORMAL_COLLIDE_ROTATE = -45;
	private const float ATTACK_COLLIDE_ROTATE = -45;


    #endregion


    /// <summary>
    ///初期化
    /// </summary>
    public void Init(Action<Supporter> collideSupporterAction,
	                 Action<Enemy> collideEnemyAction,
	                 Action<Floor> collideFloorAction,
	                 Action<StagePointSideWall> collideSideWallAction,
	                 Action<StagePointMidWall> collideMidWallAction,
	                 Action<StagePointSideWall> exitSideWallAction,
	                 Action<Coin> collideCoinAction)
    {
		// Clearing the flag lets a re-initialized object report events again. Both components are
		// cached before SetCollide, which uses them.
		m_IsGameOver = false;
		m_CollideSupporterAction    = collideSupporterAction;
		m_CollideEnemyAction        = collideEnemyAction;
		m_CollideFloorAction        = collideFloorAction;
		m_CollideSideAction         = collideSideWallAction;
		m_CollideMidAction         = collideMidWallAction;
		m_ExitSideAction            = exitSideWallAction;
		m_CollideCoinAction         = collideCoinAction;
        m_CachedTrans = GetComponent<Transform>();
        m_Collide = GetComponent<CapsuleCollider2D>();
        SetCollide(COLLIDE_TYPE.Normal);
	}

    /// <summary>
    /// コライダーを変更
    /// </summary>
    /// <param name="type"></param>
    public void SetCollide(COLLIDE_TYPE type)
    {
        // A type with no case keeps these defaults: rotation 0, zero offset and zero size.
        float rotate = 0;
        Vector2 offset = Vector2.zero;
        Vector2 size = Vector2.zero;

        switch (type)
        {
            case COLLIDE_TYPE.Normal:
                rotate = NORMAL_COLLIDE_ROTATE;
                offset = NORMAL_COLLIDE_OFFSET;
                size = NORMAL_COLLIDE_SIZE;
                break;

            case COLLIDE_TYPE.Attack:
                rotate = ATTACK_COLLIDE_ROTATE;
                offset = ATTACK_COLLIDE_OFFSET;
                size = ATTACK_COLLIDE_SIZE;
                break;
        }
        m_CachedTrans.localRotation = Quaternion.Euler(0f, 0f, rotate);
        m_Collide.offset = offset;
        m_Collide.size = size;


    }

    /// <summary>
    /// ゲーム終了した瞬間を呼ばせたくないので使う
    /// </summary>
    public void GameOver()
    {
        // Set from Character.GameOver and Character.Clear; stays set until Reset or Init.
        m_IsGameOver = true;
    }

	public void Reset()
	{
		m_IsGameOver = false;
	}

    /// <summary>
    /// 当たり判定登録
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (m_IsGameOver)
        {
            return;
        }
        GameObject obj = other.gameObject;
        // Objects with other tags are ignored. GetComponent returns null if a tagged object lacks
        // the component, and the handler receives that value as is.
        switch (obj.tag)
        {
            case ENEMY_TAG:
                Enemy enemy = obj.GetComponent<Enemy>();
                m_CollideEnemyAction.InvokeNotNull(enemy);
                break;
            case FLOOR_TAG:
                Floor floor = obj.GetComponent<Floor>();
                m_CollideFloorAction.InvokeNotNull(floor);
                break;

            case SUPPORTER_TAG:
                Supporter supporter = obj.GetComponent<Supporter>();
                m_CollideSupporterAction.InvokeNotNull(supporter);
                break;

            case SIDE_WALL_TAG:
                StagePointSideWall sideWall = obj.GetComponent<StagePointSideWall>();
                m_CollideSideAction.InvokeNotNull(sideWall);
                break;
			case MID_WALL_TAG:
				StagePointMidWall midWall = obj.GetComponent<StagePointMidWall>();
				m_CollideMidAction.InvokeNotNull(midWall);
				break;
			case COIN_TAG:
				Coin coin = obj.GetComponent<Coin>();
				m_CollideCoinAction.InvokeNotNull(coin);
				break;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
		if (m_IsGameOver)
		{
			return;
		}
		var obj = other.gameObject;
		// Repeats the floor callback every physics step while the character overlaps a floor, so
		// Character's floor handling keeps running until it leaves.
		if (obj.tag == FLOOR_TAG)
		{
			var floor = obj.GetComponent<Floor>();
			m_CollideFloorAction.InvokeNotNull(floor);
		}
    }

    /// <summary>
    /// 壁が抜けたときのチェック
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
		if (m_IsGameOver)
		{
			return;
		}
        GameObject obj = other.gameObject;
        // Character uses this to leave CollideSideWall or PastLastRightSide.
        switch (obj.tag)
        {
            case SIDE_WALL_TAG:
                StagePointSideWall sideWall = obj.GetComponent<StagePointSideWall>();
                m_ExitSideAction.InvokeNotNull(sideWall);
                break;
        }
    }
}
