using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of a stage's floor and background buildings.
/// </summary>
public class StageDataCreator : ScriptableObject
{
    public FloorData floorData;

    public List<BuildingData> buildingData;
}
