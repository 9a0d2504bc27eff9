// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

/// <summary>
/// A sprite: its colour and the name of the sprite it shows (there is no sprite collection here).
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField]
    Color _color = Color.white;
    [SerializeField]
    string _spriteName;

    public Color color { get { return _color; } set { _color = value; } }

    public void SetSprite(string spriteName)
    {
        _spriteName = spriteName;
    }
}
