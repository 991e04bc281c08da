/*
 * Names skin groups; NORMAL, value zero, is the only member.
 */
using UnityEngine;

[System.Serializable]
public enum SKIN_GROUP
{
    NORMAL = 0
}
