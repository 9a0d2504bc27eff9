/*
 * Muting the effects bus through AudioInterface mutes sources on the effects channels, while the
 * menu music channel stays audible. Unmuting the bus afterwards takes the mute off a source that
 * is already playing.
 */
using UnityEngine;
using Xunit;

public class AudioMixerTests
{
    [Fact]
    public void AMutedEffectsBusSilencesItsChannelsButNotTheMusic()
    {
        var mixer = (AudioMixer)Resources.Load("AudioMixer", typeof(AudioMixer));
        var database = (AudioDatabase)Resources.Load("AudioDatabase", typeof(AudioDatabase));
        new AudioHandler(mixer, database);

        // As the settings screen and then the arena select do: effects off, then the Dojang's
        // effect bus, which feeds the effects bus.
        AudioInterface.GenericAction("SetBusMuteValue", "SFX", true);
        AudioInterface.GenericAction("SetAudioEffects", Arena.Dojang);

        var button = mixer.GetChannel("GUI").Play(database.GetAudioSetting("gui_Button").GetRandomClip());
        var block = mixer.GetChannel("FX").Play(database.GetAudioSetting("fx_Block").GetRandomClip());
        var music = mixer.GetChannel("MenuMusic").Play(database.GetAudioSetting("music_Menu").GetRandomClip());

        Assert.Equal("gui_Button", button.clip.name);
        Assert.True(button.mute);
        Assert.True(block.mute);
        Assert.False(music.mute);

        // Unmuting acts on the button source started before it, not only on sources played later.
        AudioInterface.GenericAction("SetBusMuteValue", "SFX", false);
        Assert.False(button.mute);
    }
}
