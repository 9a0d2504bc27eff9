// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : UnityEngine.Object {
        public AudioSource audio { get; }
        public Camera camera { get; }
        public GameObject gameObject { get; }
        public T GetComponent<T>() where T : Component { throw new System.NotImplementedException(); }
        public T GetComponentInChildren<T>() where T : Component { throw new System.NotImplementedException(); }
        public Component[] GetComponents(Type type) { throw new System.NotImplementedException(); }
        public T[] GetComponentsInChildren<T>() where T : Component { throw new System.NotImplementedException(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { throw new System.NotImplementedException(); }
        public Renderer renderer { get; }
        public Transform transform { get; }
    }
}
