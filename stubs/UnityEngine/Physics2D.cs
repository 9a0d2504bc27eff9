// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public sealed class Physics2D {
        /// <summary>The active collider whose object is within half a unit of the point (colliders are unit boxes here).</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) {
            Collider2D best = null;
            float bestDistance = 0.5f;
            foreach (GameObject go in Engine.SceneObjects()) {
                Collider2D c = go.activeInHierarchy ? go.GetComponent<Collider2D>() : null;
                if (c != null && c.enabled) {
                    Vector3 p = go.transform.position;
                    float d = Mathf.Max(Mathf.Abs(p.x - point.x), Mathf.Abs(p.y - point.y));
                    if (d <= bestDistance) {
                        best = c;
                        bestDistance = d;
                    }
                }
            }
            return best;
        }
    }
}
