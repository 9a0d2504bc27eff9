/*
 * A two-value text size enum, and a flags enum whose tile transform values are separate bits that
 * can be combined.
 */
using UnityEngine;

public enum TextSize
{
    NORMAL = 0,
    LARGE = 1,
}

[System.Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 0x01000000,
    FlipY = 0x02000000,
    Rot90 = 0x04000000,
}
