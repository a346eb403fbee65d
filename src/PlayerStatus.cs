/*
 * Keeps player progress and settings in fields loaded from PlayerPrefs in Init and writes each
 * change straight back, calling Save every time. DefaultExecutionOrder(-90) makes its Awake, and
 * so its Init, run before scripts at the default order, so code that reads it while starting up
 * finds the values loaded. Coins, discount and per-skill levels are persisted, and SkillUp
 * combines them by charging coins, raising a level and updating SkillManager's derived values.
 * Language resolution, the message reload and the font choice all depend on m_Language.
 */
using UnityEngine;
using System.Collections.Generic;

[DefaultExecutionOrder(-90)]
public class PlayerStatus : Singleton<PlayerStatus>
{
	[SerializeField] private Font CNFont;
	[SerializeField] private Font ENFont;
	[SerializeField] private Font JPFont;
	private Font m_Font = null;
	public enum Language
	{
		None,
		Chinese,
		Japanese,
		Other,
	}
	
	private Language m_Language;
	private bool m_SkipStory;
	private bool m_SkipTutorial;
	private int m_Coin;
	private int m_DiscountValue;
	private float m_BGMVolume;
	private float m_SEVolume;

	private Dictionary<int, int> m_SkillLevelDict;
	private SkillManager m_SkillManager;

	public int Coin { get { return m_Coin; } }
	public int DiscountValue { get { return m_DiscountValue; } }
	public Dictionary<int, int> SkillLevelDict { get { return m_SkillLevelDict; } }

	protected override void Init()
	{
		// A missing key reads as 0, which is Language.None; GetCurrentLanguage resolves that on
		// first use.
		m_Language = (Language)PlayerPrefs.GetInt(Consts.LANGUAGE);
		m_BGMVolume = PlayerPrefs.GetFloat(Consts.BGM_VOLUME, 1.0f);
		m_SEVolume = PlayerPrefs.GetFloat(Consts.SE_VOLUME, 1.0f);
		m_SkipStory = (PlayerPrefs.GetInt(Consts.SKIP_STORY) == 1);
		m_SkipTutorial = (PlayerPrefs.GetInt(Consts.SKIP_TUTORAL) == 1);
		m_Coin = PlayerPrefs.GetInt(Consts.COIN);
		m_DiscountValue = PlayerPrefs.GetInt(Consts.SKILL_DISCOUNT);

		m_SkillLevelDict = new Dictionary<int, int>();
		// The dictionary holds one entry per SKILL_TYPE, keyed by its int value. Each level is
		// stored under the enum name and defaults to 0.
		foreach (SkillManager.SKILL_TYPE type in System.Enum.GetValues(typeof(SkillManager.SKILL_TYPE)))
		{
			m_SkillLevelDict.Add((int)type, PlayerPrefs.GetInt(type.ToString()));	
		}

		m_SkillManager = new SkillManager();
	}

	private void RefreshCoin()
	{
		PlayerPrefs.SetInt(Consts.COIN, m_Coin);
		PlayerPrefs.Save();
	}

	public void MinuesCoin(int value)
	{
		m_Coin -= value;
		RefreshCoin();
	}

	public void AddCoin(int value)
	{
		m_Coin += value;
		RefreshCoin();
	}

	public void ResetDiscont()
	{
		SetDiscount(0);
	}
	
	private void SetDiscount(int value)
	{
		m_DiscountValue = value ;
		PlayerPrefs.SetInt(Consts.SKILL_DISCOUNT, value);
		PlayerPrefs.Save();
	}

	public void AddDiscount()
	{
		// The discount rises by PRE_DISCOUNT_VALUE per call and stops at SKILL_DISCOUNT_MAX; once
		// capped, further calls rewrite the same value.
		m_DiscountValue += Consts.PRE_DISCOUNT_VALUE;
		m_DiscountValue = Mathf.Min(m_DiscountValue, Consts.SKILL_DISCOUNT_MAX);
		SetDiscount(m_DiscountValue);
	}

	private void SetSkillLevel(SkillManager.SKILL_TYPE type, int value)
	{
		PlayerPrefs.SetInt(type.ToString(), value);
		PlayerPrefs.Save();
	}

	public Dictionary<int, float> GetSkillValueDict()
	{
		return m_SkillManager.GetSkillValueDict();
	}

	public float GetSkillValueByType(SkillManager.SKILL_TYPE type)
	{
		return m_SkillManager.GetSkillValueByType(type);
	}

	public Dictionary<int, int> GetSkillLevelDict()
	{
		return SkillLevelDict;
	}

	public void SkillUp(SkillManager.SKILL_TYPE type, int cost)
	{
		// With too few coins, or at the top level, nothing is charged or changed.
		if(m_Coin < cost || SkillLevelDict[(int)type] >= Consts.SKILL_MAX_LEVEL)
		{
			return;
		}
		MinuesCoin(cost);
		int value = SkillLevelDict[(int)type];
		value++;
		value = Mathf.Min(Consts.SKILL_MAX_LEVEL, value);
		SkillLevelDict[(int)type] = value;
		SetSkillLevel(type, value);
		// This keeps SkillManager's computed values in step with the new level, so
		// GetSkillValueByType reflects the upgrade.
		m_SkillManager.RefreshSkillValueDict(type, value);
	}

	public bool NeedSkipTutorial()
	{
		return m_SkipTutorial;
	}

	public void SetSkipTutoral()
	{
		m_SkipTutorial = true;
		PlayerPrefs.SetInt(Consts.SKIP_TUTORAL, 1);
		PlayerPrefs.Save();
	}

	public bool NeedSkipStory()
	{ 
		return m_SkipStory;
	}

	public void SetSkipStory()
	{
		m_SkipStory = true;
		PlayerPrefs.SetInt(Consts.SKIP_STORY, 1);
		PlayerPrefs.Save();
	}

	#region BGM&SE
	public float GetBGMVolume(){
		return m_BGMVolume;
	}

	public float GetSEVolume(){
		return m_SEVolume;
	}

	public void SetVolume(float bgmVolume, float seVolume)
	{
		m_BGMVolume = bgmVolume;
		m_SEVolume = seVolume;
		PlayerPrefs.SetFloat(Consts.BGM_VOLUME, bgmVolume);
		PlayerPrefs.SetFloat(Consts.SE_VOLUME, seVolume);
		PlayerPrefs.Save();
	}
	#endregion
	

	#region 多语言设置
	public void SetLanguage(Language lag)
	{
		m_Language = lag;
		PlayerPrefs.SetInt(Consts.LANGUAGE, (int)m_Language);
		PlayerPrefs.Save();
	}
	
	public Language GetCurrentLanguage()
	{
		// None means no choice yet. The first call maps the device language and persists the
		// result, so later launches skip this mapping.
		if(m_Language != Language.None)
		{
			return m_Language;
		}

		SystemLanguage language = Application.systemLanguage;
		switch(language)
		{
			case SystemLanguage.Japanese:
				m_Language = Language.Japanese;
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese:
				m_Language = Language.Chinese;
				break;
			default:
				m_Language = Language.Other;
				break;
		}
		SetLanguage(m_Language);
		return m_Language;
	}

	public Font GetFont()
	{
		// The font is cached after the first lookup; ResetLanguage refreshes it when the language
		// changes.
		if(m_Font != null)
		{
			return m_Font;
		}

		RefreshFont();
		return m_Font;
	}

	public void ResetLanguage(Language lag)
	{
		SetLanguage(lag);
		// SetLanguage must come first, because RefreshMessage reads GetCurrentLanguage to pick the
		// file.
		Singleton<MessageManager>.I.RefreshMessage();
		RefreshFont();
	}

	public void RefreshFont()
	{
		// This reads the field directly, so None and Other both fall through to ENFont.
		switch(m_Language)
		{
			case Language.Chinese:
				m_Font = CNFont;
				break;
			case Language.Japanese:
				m_Font = JPFont;
				break;
			default:
				m_Font = ENFont;
				break;
		}
	}
	#endregion
}
