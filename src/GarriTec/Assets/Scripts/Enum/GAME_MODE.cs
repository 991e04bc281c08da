/*
 * Names game modes: NONE as zero and ARCADE, which UI code switches on.
 */
using UnityEngine;

[System.Serializable]
public enum GAME_MODE
{
    NONE = 0,
    ARCADE
}
