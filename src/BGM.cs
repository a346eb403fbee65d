/*
 * Lists seven background music track identifiers, Title through Other.
 */
using UnityEngine;

public enum BGM
{
    Title,
    Stage,
    GameOver,
    Clear,
    Normal,
    Story,
    Other
}
