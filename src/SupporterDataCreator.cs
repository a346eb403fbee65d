using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of the supporters a stage can spawn: items and characters.
/// </summary>
public class SupporterDataCreator : ScriptableObject
{
    public List<SupporterData> SupporterItemList;

    public List<SupporterData> SupporterCharaList;
}
