namespace SelleNo.Actions
{
using UnityEngine;

public class TextColorAction : SimpleCurvedAction<Color>
{
    public tk2dTextMesh targetText;
    
    protected override Color CurrentValue() 
    {
        return targetText.color;
    }

    // Will be called during the course of the action, to apply each intervals value (similar to a tween)
    protected override void ApplyValues(Color from, Color to, float time) 
    {
        if(targetText == null)
        {
            Debug.Log(base.name, this);
            return;
        }
        
        // Color.Lerp clamps time to 0..1, so the tint never passes the end colour even if the
        // curve overshoots.
        targetText.color = Color.Lerp(from, to, time);
    }
    
    // The action will be paused for this duration after it has been allowed to complete, this is used for animations
    public override float GetContentDuration()
    {
        return 1;
    }
}
}
