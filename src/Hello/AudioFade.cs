/*
 * Moves its AudioSource's volume linearly to a target over a duration measured in real time, so
 * Time.timeScale does not affect it, then calls the callback and removes itself.
 */
using UnityEngine;

namespace Hello {
	public class AudioFade : MonoBehaviour
	{
		private float startAt;
		private float duration;
		private float volumeAtStart;
		private float volumeDelta;
		private System.Action<AudioSource> completeCallback;

		
		public void FadeTo(float pToVolume, float duration, System.Action<AudioSource> CompleteCallback = null)
		{
			completeCallback = CompleteCallback;

			startAt = Time.realtimeSinceStartup;
			volumeAtStart = audio.volume;
			volumeDelta = pToVolume - volumeAtStart;
			// The floor avoids division by zero; a zero duration reaches the target on the next
			// Update.
			this.duration = Mathf.Max(0.0001f, duration);
		}

		private void Update()
		{
			if(audio == null)
				return;

			var t = Mathf.Clamp01((Time.realtimeSinceStartup - startAt) / duration);

			audio.volume = volumeAtStart + volumeDelta * t;

			if(t >= 1)
			{
				if(completeCallback != null)
				{
					completeCallback(audio);
				}
				Destroy(this);
			}
		}
	}
}
