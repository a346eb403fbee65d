/*
 * Plays animations by trigger: each AnimationType's name is used as the Animator trigger string,
 * and the previous trigger is reset before the new one is set so an unconsumed earlier trigger is
 * cleared. Init must run first to fetch the Animator.
 */
using UnityEngine;

public class CharacterAnimationController : MonoBehaviour
{
	/// <summary>
	/// Animationの名前と一緒にしたほうが楽なので
	/// </summary>
	public enum AnimationType
	{
		Idle,
		Normal,
		Attack,
        Bind,
        NormalDead,
        Fly,
        WallDead,
        Rocket,
        Missile,
	}

	private Animator m_Animator = null;
	private string m_CurrentTrigger;


	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		m_Animator = this.GetComponent<Animator>();
	}

	/// <summary>
	/// Animationする
	/// </summary>
	/// <param name="type">Type.</param>
	public void ChangeAnimation(AnimationType type)
	{
		if (!string.IsNullOrEmpty(m_CurrentTrigger))
		{
			m_Animator.ResetTrigger(m_CurrentTrigger);
		}
		m_CurrentTrigger = type.ToString();
		m_Animator.SetTrigger(m_CurrentTrigger);
    }
}
