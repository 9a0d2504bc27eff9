/*
 * Plays a one-shot fade-out of an AmplifyColorBase effect. InAndOut switches the effect on at full
 * blend and enables this component. Update then lowers BlendAmount along the In curve over
 * InDuration seconds. When the time is up it sets the blend to zero and disables only itself, so
 * the effect component stays enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AmplifyColorBase))]
public class AnimateAmplifyColors : MonoBehaviour {
	public AnimationCurve In;
	public float InDuration;

	AmplifyColorBase amplifyColorBase;


	float startAt;

	void Awake()
	{
		amplifyColorBase = gameObject.GetComponent<AmplifyColorBase>();
		// Both the effect and this driver start disabled, so nothing is blended until InAndOut is
		// called.
		amplifyColorBase.enabled = false;
		enabled = false;
	}

	public void InAndOut()
	{
		// The start time is reset on every call, so calling again mid-fade restarts from full
		// blend.
		startAt = Time.time;
		amplifyColorBase.BlendAmount = 1.0f;
		amplifyColorBase.enabled = true;
		enabled = true;
		
	}

	public void DisableEffect()
	{
        // The null check covers a call made before Awake has assigned the component.
        if (amplifyColorBase != null)
        {
            amplifyColorBase.enabled = false;
        }
		enabled = false;
	}


	void Update () {
	
		float timeSinceStart = Time.time - startAt;
		// Example: with InDuration 2 and 1 second elapsed, progress is 0.5 and the blend is 1
		// minus In(0.5).
		float progress=  timeSinceStart / InDuration;
	
		if (progress >= 1.0f)
		{
			amplifyColorBase.BlendAmount = 0.0f;
			enabled = false;
		}
		else
		{
			amplifyColorBase.BlendAmount = 1.0f - In.Evaluate(progress);
		}
		

	}
}
