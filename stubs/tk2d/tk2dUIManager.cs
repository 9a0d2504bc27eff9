// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

/// <summary>
/// The scene's UI manager; Instance__NoCreate is the one in the scene, or null when there is none.
/// </summary>
public class tk2dUIManager : MonoBehaviour
{
    static tk2dUIManager instance;

    [SerializeField]
    bool useMultiTouch;

    public static tk2dUIManager Instance__NoCreate { get { return instance; } }

    public bool UseMultiTouch { get { return useMultiTouch; } set { useMultiTouch = value; } }

    void Awake()
    {
        instance = this;
    }
}
