// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public class Collider2D : UnityEngine.Behaviour {
    }
}
