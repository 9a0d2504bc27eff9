namespace SelleNo.Actions
{
using UnityEngine;

public class SpriteColorAction : SimpleCurvedAction<Color>
{
    public tk2dBaseSprite targetSprite;

    protected override Color CurrentValue() 
    {
        return targetSprite.color;
    }

    // Will be called during the course of the action, to apply each intervals value (similar to a tween)
    protected override void ApplyValues(Color from, Color to, float time) 
    {
        // Color.Lerp clamps time to 0..1, so overshooting curve values hold at the end colour.
        targetSprite.color = Color.Lerp(from, to, time);
    }
    
    // The action will be paused for this duration after it has been allowed to complete, this is used for animations
    public override float GetContentDuration()
    {
        return 1;
    }
}
}
