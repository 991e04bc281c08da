/*
 * Tells front and back quads apart, with FRONT_QUAD as zero.
 */
using UnityEngine;

[System.Serializable]
public enum QUAD_TYPE
{
    FRONT_QUAD = 0,
    BACK_QUAD
}
