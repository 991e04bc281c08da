/*
 * Tells player and bot stickmen apart, with PLAYER as zero.
 */
using UnityEngine;

[System.Serializable]
public enum STICKMAN_TYPE
{
    PLAYER = 0,
    BOT
}
