using UnityEngine;

/// <summary>
/// One named sound (the asset's name is the name the code plays): the clips it picks from and the
/// mixer channel it plays on.
/// </summary>
public class AudioSetting : ScriptableObject
{
	public AudioClip[] clips;
	public AudioChannelDefinitions.AudioChannels channel;

	/// <summary>
	/// One of the clips at random; null when there are none.
	/// </summary>
	public AudioClip GetRandomClip()
	{
		if (clips == null || clips.Length == 0)
			return null;
		return clips[Random.Range(0, clips.Length)];
	}

	/// <summary>
	/// Plays a clip on this setting's channel of the mixer the AudioHandler set up, after pDelay
	/// seconds, at pVolume times the channel's routed volume. Nothing plays before the handler is
	/// set up.
	/// </summary>
	public void Play(float pDelay, float pVolume)
	{
		AudioMixer mixer = AudioMixer.Instance;
		if (mixer == null || mixer.handler == null)
			return;

		AudioChannel audioChannel = mixer.GetChannel(ChannelName);
		if (audioChannel == null)
			return;

		AudioSource source = audioChannel.Play(GetRandomClip(), pDelay);
		source.volume *= pVolume;
	}

	// The mixer names its channels as the enum does, except these two.
	private string ChannelName
	{
		get
		{
			if (channel == AudioChannelDefinitions.AudioChannels.FXSwing) return AudioHandler.CHANNEL_FX_SWING;
			if (channel == AudioChannelDefinitions.AudioChannels.FocusFx) return AudioHandler.CHANNEL_FOCUS_FX;
			return channel.ToString();
		}
	}
}
