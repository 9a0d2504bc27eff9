/*
 * Watches its GameObject's AudioSource and, once it stops, fires CallbackOnStoppedPlaying and
 * removes itself; if a reverb filter was found at Init, it first waits out the accumulated decay
 * time.
 */
using System;
using UnityEngine;
 
public class AudioActionOnStoppedPlaying : MonoBehaviour
{
	public Action CallbackOnStoppedPlaying;
	AudioReverbFilter reverb;
	AudioChorusFilter chorus;

	private float decay;
	private float decayTime;

	public void Init(){
		reverb = this.gameObject.GetComponent<AudioReverbFilter>();
		chorus = this.gameObject.GetComponent<AudioChorusFilter>();
		if(reverb !=null)
			decayTime += reverb.decayTime;
	}

	void LateUpdate () {
		if(audio != null && !audio.isPlaying){//if(audio not null) and(not playing)
			if(reverb != null)//if has reverb
			{
				decay += Time.deltaTime;
				if(decay >= decayTime)//if decay time passsed
				{
					decay = 0;
					Destroy();
				}
			}else
			{
				Destroy();
			}
		}
	}

	void Destroy()
	{
		if (CallbackOnStoppedPlaying != null)
		{
			CallbackOnStoppedPlaying();
		}
		// Resolves to UnityEngine.Object.Destroy, so only this component is removed.
		Destroy(this);
	}
}
