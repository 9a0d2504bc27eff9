/*
 * At start, turns on depth texture rendering for the attached camera, but only when its depth
 * texture mode is still None.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
    void Start()
    {
        Set();
    }

    private void Set()
    {
        if (camera.depthTextureMode == DepthTextureMode.None)
            camera.depthTextureMode = DepthTextureMode.Depth;
    }
}
