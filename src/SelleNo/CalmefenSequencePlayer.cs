using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelleNo {
    public class CalmefenSequencePlayer : UnityEngine.MonoBehaviour {
        public bool isPlaying { get; }
        public void Play() { }
        public void Play(Action onComplete) { }
        public void PlayFromStart() { }
        public void SampleEnd() { }
        public void SampleStart() { }
        public float speed { get; set; }
        public void Stop() { }
    }
}
