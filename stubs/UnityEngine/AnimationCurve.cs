// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;

namespace UnityEngine {
    /// <summary>A curve through its keys, straight between them (tangents of art are not kept).</summary>
    [Serializable]
    public class AnimationCurve {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time) {
            if (keys == null || keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++) {
                if (time <= keys[i].time) {
                    float span = keys[i].time - keys[i - 1].time;
                    return span <= 0 ? keys[i].value : keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / span;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    [Serializable]
    public struct Keyframe {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }
}
