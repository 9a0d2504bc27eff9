// Stand-in for 2D Toolkit (tk2d), the Unity plug-in for sprites, text meshes and UI items.
using UnityEngine;

/// <summary>
/// A text label. tk2d draws at most maxChars characters of text; nothing is drawn here.
/// </summary>
public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField]
    string _text = "";
    [SerializeField]
    int _maxChars = 16;
    [SerializeField]
    Color _color = Color.white;

    /// <summary>Raised on every text set, so a host can show status texts that change within a frame.</summary>
    public static event System.Action<tk2dTextMesh> textChanged;

    public string text { get { return _text; } set { _text = value; if (textChanged != null) textChanged(this); } }

    public int maxChars { get { return _maxChars; } set { _maxChars = value; } }

    public Color color { get { return _color; } set { _color = value; } }

    /// <summary>
    /// tk2d rebuilds the mesh at once instead of at the end of the frame; there is no mesh here.
    /// </summary>
    public void Commit()
    {
    }
}
