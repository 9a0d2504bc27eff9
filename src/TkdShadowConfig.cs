/*
 * Holds an inspector-editable shadow colour, opaque black by default.
 */
using UnityEngine;
using tk2dRuntime;

public class TkdShadowConfig : MonoBehaviour
{
#region Inspector

    [SerializeField]
    public Color Color = new Color(0, 0, 0, 1f);

#endregion
}
