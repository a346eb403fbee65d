using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of every skill's name and description in one language, in SKILL_TYPE order.
/// </summary>
public class SkillDescription : ScriptableObject
{
    public List<SkillDescriptionData> MasterSkillDescription;
}
