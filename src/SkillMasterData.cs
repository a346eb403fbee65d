using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of every skill's values per level, in SKILL_TYPE order.
/// </summary>
public class SkillMasterData : ScriptableObject
{
    public List<SkillDataList> MasterSkillData;
}
