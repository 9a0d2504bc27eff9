// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Renderer : UnityEngine.Component {
        public Bounds bounds { get; }
        public bool castShadows { get; set; }
        public Material material { get; set; }
        public Material[] materials { get; set; }
        public bool receiveShadows { get; set; }
        public Material sharedMaterial { get; set; }
    }
}
