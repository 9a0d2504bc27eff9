using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AudioInterface {
    public static void FadeOutChannel(string channelName) { }
    public static void GenericAction(params object[] args) { }
    public static void PlayDefinedSound(string channel, params object[] args) { }
    public static void PlaySound(AudioSetting setting) { }
    public static void PlaySound(string audioSettingName) { }
    public static void PlaySound(string channelName, string audioSettingName) { }
    public static void Setup(AudioHandler handler) { }
}
