using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSetting : UnityEngine.ScriptableObject {
    public AudioChannelDefinitions.AudioChannels channel;
    public AudioClip GetRandomClip() { throw new System.NotImplementedException(); }
    public void Play(float delay, float volume) { }
}
