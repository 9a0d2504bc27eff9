// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

/// <summary>
/// tk2d's pixel-perfect camera: Instance is the first one awake; ScreenExtents spans the screen.
/// </summary>
public class tk2dCamera : MonoBehaviour
{
    static tk2dCamera instance;

    [SerializeField]
    tk2dCamera inheritSettings;

    public tk2dCamera InheritConfig { get { return inheritSettings; } set { inheritSettings = value; } }

    public static tk2dCamera Instance { get { return instance; } }

    public Rect ScreenExtents { get { return new Rect { width = Screen.width, height = Screen.height }; } }

    void Awake()
    {
        if (instance == null) instance = this;
    }
}
