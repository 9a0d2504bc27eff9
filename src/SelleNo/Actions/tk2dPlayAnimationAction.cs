using UnityEngine;

namespace SelleNo.Actions
{
public class tk2dPlayAnimationAction : SimpleCurvedAction<float>
{
	public tk2dSpriteAnimator targetAnimatedSprite;	
	public bool Stretch = true;

	protected override float CurrentValue() 
	{
		return targetAnimatedSprite.ClipTimeSeconds;
	}
	
	// Will be called during the course of the action, to apply each intervals value (similar to a tween)
	protected override void ApplyValues(float from, float to, float time) 
	{		
		if (targetAnimatedSprite == null || targetAnimatedSprite.DefaultClip == null)
		{			
			return;
		}

		time = Mathf.Clamp01(time);
		float clipPosition = from * (1.0f - time) + to * time;
		// With 10 frames, a value of 0.55 shows frame 5, and 1.0 gives 10, clamped to the last
		// frame, 9.
		int currentFrame = (int)(targetAnimatedSprite.DefaultClip.frames.Length * clipPosition);
		currentFrame = Mathf.Clamp(currentFrame, 0, targetAnimatedSprite.DefaultClip.frames.Length - 1);
		targetAnimatedSprite.SetFrame(currentFrame);
	}

	private float length
	{
		get
		{
			// Returns 1 without an animator, clip or nonzero fps, avoiding division by zero.
			if (targetAnimatedSprite == null || targetAnimatedSprite.DefaultClip == null || 
				targetAnimatedSprite.DefaultClip.fps == 0)
				return 1;

			return targetAnimatedSprite.DefaultClip.frames.Length / targetAnimatedSprite.DefaultClip.fps;
		}
	}
	
	// The action will be paused for this duration after it has been allowed to complete, this is used for animations
	public override float GetContentDuration()
	{		
		return length;
	}
}
}
