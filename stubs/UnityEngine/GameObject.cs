// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : UnityEngine.Object {
        public GameObject() { }
        public GameObject(string name) { }
        public bool activeSelf { get; }
        public T AddComponent<T>() where T : Component { throw new System.NotImplementedException(); }
        public Camera camera { get; }
        public static GameObject Find(string name) { throw new System.NotImplementedException(); }
        public static GameObject FindGameObjectWithTag(string tag) { throw new System.NotImplementedException(); }
        public T GetComponent<T>() where T : Component { throw new System.NotImplementedException(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { throw new System.NotImplementedException(); }
        public int layer { get; set; }
        public void SetActive(bool value) { }
        public Transform transform { get; }
    }
}
