using UnityEngine;

public static class TransformExtensions {
    /// <summary>
    /// The first transform named name at any depth under root (root included), depth first; null
    /// if none.
    /// </summary>
    public static Transform FindRecursive(this Transform root, string name) {
        if (root.name == name) {
            return root;
        }
        for (int i = 0; i < root.childCount; i++) {
            var found = FindRecursive(root.GetChild(i), name);
            if (found != null) {
                return found;
            }
        }
        return null;
    }
}
