// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

/// <summary>
/// Marks a camera whose items take touches; while it is disabled the tk2dUIItems under it raise
/// no events (see tk2dUIItem).
/// </summary>
public class tk2dUICamera : MonoBehaviour
{
}
