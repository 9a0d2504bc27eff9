// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
using System;

namespace UnityEngine {
    public sealed class RequireComponent : System.Attribute {
        public RequireComponent(Type requiredComponent) { }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { }
    }
}
