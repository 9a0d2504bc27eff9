// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class AudioSource : UnityEngine.Behaviour {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; }
        public void Play() { }
        public void PlayDelayed(float delay) { }
        public void PlayOneShot(AudioClip clip) { }
        public float volume { get; set; }
    }
}
