using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class TransformExtensions {
    public static Transform FindRecursive(this Transform root, string name) { throw new System.NotImplementedException(); }
}
