using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of every skill's icon and level-up costs, in SKILL_TYPE order.
/// </summary>
public class SkillMasterInfo : ScriptableObject
{
    public List<SkillInfo> MasterSkillInfo;
}
