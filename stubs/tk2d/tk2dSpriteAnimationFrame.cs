// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using System;

/// <summary>One frame of a clip (its sprite is not kept here).</summary>
[Serializable]
public class tk2dSpriteAnimationFrame
{
}
