/*
 * Keeps an attack gauge in points, 100 points per attack charge, with room for m_CountMax charges.
 * While active, Update counts down the cooldown and adds m_AddPower points each recovery interval;
 * IsAllowAttack spends 100 points and starts the cooldown. Each gain made through AddPower is
 * reported through the callback given to Init.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class CharacterAttackManager : MonoBehaviour
{
	private Action<int> m_OnValueChanged;
	private float m_RecoverInterval;
	private float m_CurrentInterval;
	private int m_CountMax;
	private int m_CurrentValue;

	/// <summary>
	/// Capacity in points: 3 charges give 300.
	/// </summary>
	private int m_MaxValue {get {return m_CountMax * 100;}}
	private bool m_IsActive;
	private int m_AddPower;
	private float m_AttackCoolTime;

	public void Init(Action<int> onValueChanged)
	{
		m_OnValueChanged = onValueChanged;
		var param = Singleton<ConstantParam>.GetInstance();
		m_RecoverInterval = param.DefaultRecoverInterval;
		m_CountMax = param.DefaultCharacterAttackCount + (int)Singleton<PlayerStatus>.I.GetSkillValueByType(SkillManager.SKILL_TYPE.AttackCount);
		// The AttackRecoverInterval skill adds to the points gained per tick, not to the interval.
		m_AddPower = param.DefaultAddPower + (int)Singleton<PlayerStatus>.I.GetSkillValueByType(SkillManager.SKILL_TYPE.AttackRecoverInterval);
	}


	public void Setup()
	{
	}

	private void Update()
	{
		if (!m_IsActive)
		{
			return;
		}

		if (m_AttackCoolTime > 0)
		{
			m_AttackCoolTime -= Time.deltaTime;
		}

		m_CurrentInterval += Time.deltaTime;

		if (m_CurrentInterval >= m_RecoverInterval)
		{
			m_CurrentInterval = 0;
			this.AddPower(m_AddPower);
		}
	}

	public void AddPower(int power)
	{
		m_CurrentValue += power;
		m_CurrentValue = Mathf.Min(m_MaxValue, m_CurrentValue);

		m_OnValueChanged.InvokeNotNull(m_CurrentValue);
	}

	public bool IsAllowAttack()
	{
		// Needs the cooldown finished and at least one full charge; 250 points leave 150 after an
		// attack. This deduction is not reported through the callback.
		if (m_AttackCoolTime > 0 || m_CurrentValue < 100)
		{
			return false;
		}

		m_CurrentValue -= 100;
		m_AttackCoolTime = Consts.DEFAULT_ATK_COOL_TIME;
		return true;
	}

	public void SetActive(bool flag)
	{
		m_IsActive = flag;
	}

	public void Reset()
	{
		this.m_AttackCoolTime = 0f;
		this.m_CurrentInterval = 0f;
		this.m_CurrentValue = 0;
	}

	public int GetCurrentValue()
	{
		return m_CurrentValue;
	}

	public int GetMaxValue()
	{
		return m_MaxValue;
	}
}
