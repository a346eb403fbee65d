using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of the walls, one per stage.
/// </summary>
public class WallDataCreator : ScriptableObject
{
    public List<WallData> wallData;
}
