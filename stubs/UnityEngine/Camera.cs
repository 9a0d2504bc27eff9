// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Camera : UnityEngine.Behaviour {
        public float aspect { get; set; }
        public int cullingMask { get; set; }
        public float depth { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public static Camera main { get; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { throw new System.NotImplementedException(); }
        public RenderTexture targetTexture { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }
    }
}
