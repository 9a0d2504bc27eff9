/*
 * Pushes a color into the "_Tint" property of every material on the skinned mesh renderers under
 * this object, inactive ones included, and can fade that tint over time. FadeTo records the last
 * applied tint as the start, along with the target and timing. Update then interpolates each frame
 * and writes the result through SetTint until the fade ends. Moving the avatar is handed to a
 * ChainReactionRunner that is added on demand.
 */
using Hello;
using UnityEngine;

public class AvatarTintFade : MonoBehaviour
{
    public Color defaultColor = new Color32(0xFF, 0xEC, 0xEC, 0xFF);

    private Color currentColor;
    private Color fromColor;
    private Color toColor;
    private float startTime = 0;
    private float duration;
    private bool fading = false;

    public Vector3 defaultLocalPosition;

    void Awake()
    {
    }

    public void SetTint(Color color)
    {
        currentColor = color;
        GetComponentsInChildren<SkinnedMeshRenderer>(true).ForEach(ms =>
            {
                ms.materials.ForEach(m =>
                    {
                        m.SetColor("_Tint", currentColor);
                    }
                    );
            }
            );
    }

    public void SetToDefaultTint()
    {
        SetTint(defaultColor);
    }

    public void FadeToDefault(float duration)
    {
        FadeTo(defaultColor, duration);
    }

    public void FadeTo(Color toColor, float duration)
    {
        fading = true;
        startTime = Time.time;
        this.duration = duration;
        // The fade starts from the last tint passed to SetTint, so before any SetTint call it
        // starts from the default Color value, transparent black.
        fromColor = currentColor;
        this.toColor = toColor;
    }

    void Update()
    {
        if (fading)
        {
            // Fraction of the fade elapsed: 0.5 s into a 2 s fade gives 0.25. Once it reaches 1,
            // the exact target is applied and fading stops, so the last frame never depends on
            // Lerp rounding.
            var alpha = Mathf.Clamp01((Time.time - startTime) / duration);
            if (alpha >= 1)
            {
                fading = false;
                SetTint(toColor);
            }
            else
            {
                var color = Color.Lerp(fromColor, toColor, alpha);
                SetTint(color);
            }
        }
    }

    public void ToLocalPosition(Vector3 pos, float duration)
    {
        this.gameObject.GetOrAddComponent<ChainReactionRunner>().ToLocalPosition(pos, duration);
    }
}
