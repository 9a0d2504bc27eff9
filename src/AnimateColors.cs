/*
 * Each frame, tints the tk2d sprite on the same object with a colour between color1 and color2,
 * shaped by the curve and repeating every duration seconds.
 */
using SelleNo;
using UnityEngine;

public class AnimateColors : MonoBehaviour
{
    public Color color1;
    public Color color2;
    public float duration;
    public AnimationCurve curve;

    tk2dBaseSprite _sprite;

    tk2dBaseSprite sprite
    {
        get
        {
            if (_sprite == null)
            {
                _sprite = GetComponent<tk2dBaseSprite>();
            }
            return _sprite;
        }
    }

    void Update()
    {
        sprite.color = GetColor();
    }

    Color GetColor()
    {
        // Real time since startup is used, so the cycle ignores time scale. Repeat wraps it into
        // 0..duration; with duration 2, at 5 s time is 1 and progress 0.5.
        float time = Mathf.Repeat(Time.realtimeSinceStartup, duration);
        float progress = time/duration;
        return Color.Lerp(color1, color2, curve.Evaluate(progress));
    }
}
