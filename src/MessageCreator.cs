using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset of the game's messages in one language, one entry per Message in enum order.
/// </summary>
public class MessageCreator : ScriptableObject
{
    public List<string> messages;
}
