/*
 * Tells player and bot bodies apart, with PLAYER as zero.
 */
using UnityEngine;

[System.Serializable]
public enum STICKMAN_BODY
{
    PLAYER = 0,
    BOT
}
