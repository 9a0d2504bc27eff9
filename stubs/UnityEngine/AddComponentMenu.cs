// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public sealed class AddComponentMenu : System.Attribute {
        public AddComponentMenu(string menuName) { }
    }
}
