/*
 * At start, assigns the target texture of the camera on the object tagged ShadowCamera as this
 * renderer's main texture.
 */
using UnityEngine;

public class TkdShadowRenderer : MonoBehaviour
{
    void Start()
    {
        var shadowCamera = GameObject.FindGameObjectWithTag("ShadowCamera");
        renderer.material.mainTexture = shadowCamera.camera.targetTexture;
    }

    void Update()
    {
    }
}
