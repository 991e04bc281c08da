/*
 * Names stickman sprite kinds, with NONE as the zero default.
 */
using UnityEngine;

[System.Serializable]
public enum STICKMAN_SPRITE
{
    NONE = 0,
    ROLLING,
    SWINGING,
    NOTSWING,
    START,
    WINNING
}
