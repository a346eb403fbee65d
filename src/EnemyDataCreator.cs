using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of the enemies a stage can spawn.
/// </summary>
public class EnemyDataCreator : ScriptableObject
{
    public List<EnemyData> EnemyList;
}
