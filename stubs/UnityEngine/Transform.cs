// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : UnityEngine.Component, System.Collections.IEnumerable {
        public int childCount { get; }
        public Transform GetChild(int index) { throw new System.NotImplementedException(); }
        public IEnumerator GetEnumerator() { throw new System.NotImplementedException(); }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; }
        public Transform parent { get; set; }
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
    }
}
