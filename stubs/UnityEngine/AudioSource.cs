// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Plays nothing aloud: knows its clip, volume and mute, and plays for as long as its clip lasts.</summary>
    public sealed class AudioSource : Behaviour {
        /// <summary>Each clip started, or unmuted while playing, when neither muted nor silent, by name (what a listener would hear).</summary>
        public static readonly List<string> heard = new List<string>();

        float start = -1;
        float end = -1;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        bool _mute;
        /// <summary>Unmuting a source that is still playing makes the rest of its clip heard.</summary>
        public bool mute {
            get { return _mute; }
            set {
                bool unmuted = _mute && !value;
                _mute = value;
                if (unmuted && isPlaying) Hear(clip);
            }
        }
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;

        public bool isPlaying {
            get { return start >= 0 && Time.time >= start && (loop || Time.time < end); }
        }

        public void Play() {
            PlayDelayed(0);
        }

        public void PlayDelayed(float delay) {
            if (clip == null) return;
            start = Time.time + delay;
            end = start + clip.length;
            Hear(clip);
        }

        public void PlayOneShot(AudioClip clip) {
            if (clip == null) return;
            start = Time.time;
            end = Mathf.Max(end, start + clip.length);
            Hear(clip);
        }

        public void Stop() {
            start = end = -1;
        }

        void Hear(AudioClip c) {
            if (!mute && volume > 0) heard.Add(c.name);
        }
    }

    /// <summary>A blank clip that carries its name; it lasts one second.</summary>
    public sealed class AudioClip : Object {
        public float length { get { return 1; } }
    }
}
