/*
 * Stickman states sent as events; UI screens react to WINNING, DYING, REGEN and CLEAN.
 */
using UnityEngine;

[System.Serializable]
public enum STICKMAN_STATE
{
    NORMAL = 0,
    SWINGING,
    WINNING,
    DYING,
    CLEAN,
    REGEN,
    COIN_BOX
}
