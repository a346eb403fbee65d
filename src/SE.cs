/*
 * Lists sixteen sound effect identifiers as enum values numbered from zero.
 */
using UnityEngine;

public enum SE
{
    TitleStart,
    OK,
    NO,
    OK_2,
    Select,
    SceneSwitch,
    Attack,
    Coin,
    Bomb,
    Missile,
    Missile_2,
    Rocket,
    GameOver,
    Title_2,
    Attack_2,
    Bind
}
