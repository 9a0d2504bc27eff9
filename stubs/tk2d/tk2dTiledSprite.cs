// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

public class tk2dTiledSprite : tk2dBaseSprite
{
    [SerializeField]
    Vector2 _dimensions = new Vector2(50, 50);

    public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }
}
