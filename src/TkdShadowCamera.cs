/*
 * Renders the camera into a screen-sized ARGB32 texture, created in Awake and destroyed with the
 * component.
 */
using UnityEngine;

public class TkdShadowCamera : MonoBehaviour
{
    RenderTexture texture;

    void Awake()
    {
        camera.targetTexture = texture = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
    }

    void OnDestroy()
    {
        Destroy(texture);
    }
}
