/*
 * Names the effect kinds, with NONE as the zero default.
 */
using UnityEngine;

[System.Serializable]
public enum EFFECT_TYPE
{
    NONE = 0,
    FX_DEATH,
    FX_VICTORY,
    FX_COINS,
    FX_COLLECTED
}
