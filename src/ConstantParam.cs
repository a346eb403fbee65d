/*
 * Default tuning values for the character, read from one shared instance; CharacterState takes
 * DefaultGravity, a negative value, as its per-second fall acceleration.
 */
using UnityEngine;

public class ConstantParam : Singleton<ConstantParam>
{
    public float DefaultCharaRebound = 1f;
    public float DefaultDisplayPower = 50f;
    public float DefaultMinJumpPower = 3f;
    public float DefaultGravity = -20f;
    public float DefaultFirstJumpX = 1.5f;
    public float DefaultFirstJumpY = 15f;
    public int DefaultCharacterAttackCount = 1;
    public float DefaultRecoverInterval = 0.4f;
    public int DefaultAddPower = 1;
}
