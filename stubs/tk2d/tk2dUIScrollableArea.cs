// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

/// <summary>
/// A scrolled list; keeps the length of its content.
/// </summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
    [SerializeField]
    float contentLength;

    public float ContentLength { get { return contentLength; } set { contentLength = value; } }
}
