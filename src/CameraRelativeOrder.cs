/*
 * Keeps this camera's depth a fixed offset from another camera, in play mode and in the editor.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class CameraRelativeOrder : MonoBehaviour
{
    public Camera OtherCamera;

    public float OrderOffset = 0.5f;

    void Update ()
    {
        if (OtherCamera == null)
        {
            return;
        }

        // Example: other depth 1 plus offset 0.5 gives 1.5, so this camera renders after the other
        // one.
        camera.depth = OtherCamera.depth + OrderOffset;
    }
}
