/*
 * Works out each skill's current value from master data. The constructor loads SkillMasterData
 * from Resources, then for every SKILL_TYPE looks up the player's level in PlayerStatus and stores
 * the master entry at that level. RefreshSkillValueDict replaces one stored value after a level
 * change, and the getters read the stored values.
 */
using System.Collections.Generic;

public class SkillManager
{
	private const string MASTER_SKILL_DATA_PATH = "Data/SkillMasterData";

	/// <summary>
	/// Ordinals index the master list as well as the level and value dictionaries, so this order
	/// must match the order of the master data.
	/// </summary>
	public enum SKILL_TYPE
	{
		DefaultPower,
		AttackCount,
		AttackRecoverInterval,
		ReboundPower,
		SpeedLimit,
		FloorReduce,
		Rich,
		Lucky,
		SideWallReduce,
		MidWallReduce,
		BombEffect,
		MissileLifeTime,
		MissileEffect,
		RocketLifeTime,
		RocketEffect,
	}

	/// <summary>
	/// キャラクターステータスの%値
	/// key,valueになっているのはすぐとりだせるように
	/// </summary>
	private Dictionary<int,float> m_SkillValueDict;

	/// <summary>
	/// スキル全てのステータスデータ
	/// </summary>
	private List<SkillDataList> m_MasterSkillDataList;

	/// <summary>
	/// 現在のスキルレベル配列(プレイヤーのデータを参照)
	/// </summary>
	private Dictionary<int,int> SkillLevelDict
	{
		get
		{
			return Singleton<PlayerStatus>.I.SkillLevelDict;
		}
	}

	public SkillManager()
	{
		m_SkillValueDict = new Dictionary<int, float>();

		//マスターデータ取得
		SkillMasterData data = UnityEngine.Resources.Load<SkillMasterData>(MASTER_SKILL_DATA_PATH);

		//一応リストを変数にコピー
		m_MasterSkillDataList = data.MasterSkillData;

		//項目分
		foreach (SKILL_TYPE type in System.Enum.GetValues(typeof(SKILL_TYPE)))
		{
			//変数にデータをコピー
			List<SkillData> skillDataList = m_MasterSkillDataList[(int)type].SkillData;
			// The level must be a valid index into that skill's data list, where level 0 selects
			// the first entry; a missing type key or an out-of-range level throws.
			int level = this.SkillLevelDict[(int)type];
			SkillData currentData = skillDataList[level];

			//最初の値を登録する
			m_SkillValueDict.Add((int)type, currentData.Value);
		}
	}

	/// <summary>
	/// キャラクターのステータスの値取得
	/// </summary>
	public Dictionary<int,float> GetSkillValueDict()
	{
		return m_SkillValueDict;
	}

	/// <summary>
	/// レベル変更時スキル値を再設定
	/// </summary>
	public void RefreshSkillValueDict(SKILL_TYPE type, int level)
	{
		//変数にデータをコピー
		List<SkillData> skillDataList = m_MasterSkillDataList[(int)type].SkillData;
		SkillData currentData = skillDataList[level];

		//値を登録する
		m_SkillValueDict[(int)type] = currentData.Value;
	}

	public float GetSkillValueByType(SKILL_TYPE type)
	{
		return m_SkillValueDict[(int)type];
	}
}
