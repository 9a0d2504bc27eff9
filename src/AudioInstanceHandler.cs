/*
 * Tracks the audio sources it has started, keyed by AudioSource, and cross-fades between settings.
 * Starting a setting fades out every tracked source and fades in a random clip of the new setting
 * on the given channel. Each fade-out ends in ResetInstance, which hands the source back to its
 * channel and stops tracking it. The instance field remembers the most recently started entry, so
 * a repeat request for the same setting is ignored while it still plays.
 */
using System.Collections.Generic;
using Hello;
using UnityEngine;

public class AudioInstanceHandler
{
    public bool AudioSourcePlaying
    {
        get
        {
            // Stays true while sources are only fading out, because entries are removed when the
            // fade-out callback fires, not when the fade starts.
            return runningInstances.Count > 0;
        }
    }

    private AudioInstanceHandler.PlayingInstance Instance
    {
        get
        {
            return instance;
        }
        set
        {
            // A source that is already tracked keeps its earlier entry, and in that case instance
            // is not updated either.
            if (!runningInstances.ContainsKey(value.source))
            {
                runningInstances.Add(value.source, value);
                instance = value;
            }
        }
    }

    public void Play(AudioChannel channel, AudioSetting setting, bool loop, float fadeDuration = 0f, float delay = 0)
    {
        CrossFade(channel, setting, loop, fadeDuration);
    }

    public void Stop(float fadeOutDuration = 0)
    {
        foreach (PlayingInstance playingInstance in runningInstances.Values)
        {
            FadeOutSource(playingInstance.channel, playingInstance.source, fadeOutDuration);
        }
    }

    public void FadeOutSource(AudioChannel channel, AudioSource source, float duration = 0)
    {
        // ResetInstance is passed as the completion callback, so the source is released only once
        // the fade to zero finishes.
        source.gameObject.GetOrAddComponent<AudioFade>().FadeTo(0f, duration, ResetInstance);
    }

    // Plays an audiosource and fades it in
    public void FadeInClip(AudioChannel channel, AudioSetting setting, bool loop, float duration = 0f)
    {
        // The volume the channel gives the new source becomes the fade target. The source starts
        // silent and rises to it over duration.
        AudioSource source = channel.Play(setting.GetRandomClip(), 0, loop);

        float targetVolume = source.volume;
        source.volume = 0f;

        // No completion callback here: a faded-in source stays tracked until it is later faded
        // out.
        source.gameObject.GetOrAddComponent<AudioFade>().FadeTo(targetVolume, duration, null);

        Instance = new PlayingInstance(setting.name, source, channel);
    }

    // Fades out the current audiosources if any and fades in the new clip
    public void CrossFade(AudioChannel channel, AudioSetting fadeInAudioSetting, bool loop = false, float duration = 0f)
    {
        // If the same setting name is still playing, nothing is restarted or faded.
        if (instance != null && fadeInAudioSetting.name == instance.name && instance.source != null && instance.source.isPlaying)
        {
            return;
        }
        // Every tracked source fades out over the same duration that the new clip uses to fade in.
        foreach (PlayingInstance playingInstance in runningInstances.Values)
        {
            FadeOutSource(playingInstance.channel, playingInstance.source, duration);
        }
        FadeInClip(channel, fadeInAudioSetting, loop, duration);
    }

    private void ResetInstance(AudioSource source)
    {
        // The last-started entry is cleared only when its own source is the one that finished.
        if (instance != null && instance.source == source)
        {
            instance = null;
        }
        if (runningInstances.ContainsKey(source))
        {
            AudioChannel playingChannel = runningInstances[source].channel;
            if (playingChannel != null)
            {
                // Before the entry is removed, the channel gets the source back through
                // ResetSource.
                playingChannel.ResetSource(source);
            }
            runningInstances.Remove(source);
        }
    }

    private PlayingInstance instance;
    private Dictionary<AudioSource, PlayingInstance> runningInstances = new Dictionary<AudioSource, PlayingInstance>();

    class PlayingInstance
    {
        public readonly string name;
        public readonly AudioSource source;
        public readonly AudioChannel channel;
        public PlayingInstance(string pName, AudioSource pSource, AudioChannel pChannel)
        {
            name = pName;
            source = pSource;
            channel = pChannel;
        }
    }
}
