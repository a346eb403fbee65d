/*
 * Plain data objects describing what the character hits. AbstractData carries the horizontal
 * effect and FloorData adds a bounce strength. Enemy and supporter data extend FloorData, so
 * collision states that cast to FloorData accept them too. Character states receive these through
 * SetData and cast them with as to the type they expect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 各データの親クラス
/// </summary>
public class AbstractData
{
    /// <summary>
    /// Passed as the x argument when the character returns to normal or hits a wall; some states
    /// reduce or raise it with skills first.
    /// </summary>
    public float EffectX;
    public AbstractData(float effectX)
    {
        this.EffectX = effectX;
    }
}

/// <summary>
/// 足場データ
/// </summary>
[System.Serializable]
public class FloorData : AbstractData
{
    /// <summary>
    /// Used as the vertical bounce; collision states raise it with the ReboundPower skill, and
    /// multiply it by 1.2 after an attack.
    /// </summary>
    public float Elasticity; // 弾力性

    public FloorData(float effectX, float elasticity) : base(effectX)
    {
        this.Elasticity = elasticity;
    }
}

/// <summary>
/// 壁データ
/// </summary>
[System.Serializable]
public class SideWallData : AbstractData
{
    /// <summary>
    /// Compared against DisplayPower when the side wall is entered; a lower power ends in
    /// WallGameOver.
    /// </summary>
    public float Condition; // 壁を抜けられる表示パワー限界値

    public SideWallData(float effectX, float condition) : base(effectX)
    {
        this.Condition = condition;
    }
}

/// <summary>
/// 中央の壁データ
/// </summary>
[System.Serializable]
public class MidWallData : AbstractData
{
    /// <summary>
    /// Seconds between repeated applications of EffectX at the middle wall, before the
    /// MidWallReduce skill raises it.
    /// </summary>
    public float Delay; // 減少遅延時間

    public MidWallData(float effectX, float delay) : base(effectX)
    {
        this.Delay = delay;
    }
}

[System.Serializable]
public class WallData
{
    public float Condition;

    public SideWallData SideWallData;

    public MidWallData MidWallData;

    public WallData(float condition, SideWallData sideWallData, MidWallData midWallData)
    {
        this.Condition = condition;
        this.SideWallData = sideWallData;
        this.MidWallData = midWallData;
    }
}

/// <summary>
/// 敵キャラクター足場
/// </summary>
[System.Serializable]
public class EnemyData : FloorData
{
    public string PrefabName; // プレハブファイル名

    public string SpriteName;

    public int CoinCost;

    public Character.STATE State;

    public int Prob; // 生成指数 大きいほど空気読まない

    public Color EnemyColor;

    public EnemyData(float effectX, float elasticity, string prefabName, string spriteName, int coinCost, Character.STATE state, int prob, Color EnemyColor) : base(effectX, elasticity)
    {
        this.PrefabName = prefabName;
        this.SpriteName = spriteName;
        this.CoinCost = coinCost;
        this.State = state;
        this.Prob = prob;
        this.EnemyColor = EnemyColor;
    }
}

/// <summary>
/// サポーター足場
/// </summary>
[System.Serializable]
public class SupporterData : FloorData
{
    public string PrefabName; // プレハブファイル名

    public float MinY;

    public float MaxY;

    /// <summary>
    /// Any value other than Normal makes a supporter hit switch straight into that state, passing
    /// this data on.
    /// </summary>
    public Character.STATE State;

    public int Prob; // 生成指数 大きいほど空気読まない

    public SupporterData(float effectX, float elasticity, string prefabName, Character.STATE state, int prob, float minY, float maxY) : base(effectX, elasticity)
    {
        this.PrefabName = prefabName;
        this.State = state;
        this.Prob = prob;
        this.MinY = minY;
        this.MaxY = maxY;
    }
}

/// <summary>
/// 背景アセット
/// </summary>
[System.Serializable]
public class BuildingData
{
    // アセット名
    public string spriteName;
}

[System.Serializable]
public class SkillData
{
    // スキルレベル
    public int Level;
    // スキルバリュー
    public float Value;

    
}

[System.Serializable]
public class SkillDataList
{
    public List<SkillData> SkillData;
}

[System.Serializable]
public class SkillDescriptionData
{
    public string Name;
    public string Description;
}

[System.Serializable]
public class SkillInfo
{
    public string SpriteName;
    // スキルレベルアップに必要な金額
    public List<int> SkillUpCost;

    public SkillInfo()
    {

    }
}
