// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using System;

[Serializable]
public class tk2dSpriteAnimationClip
{
    public float fps = 30;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}
