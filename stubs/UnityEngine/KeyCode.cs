// Stand-in for the Unity engine (UnityEngine): keeps the values it is given; draws and plays nothing.
namespace UnityEngine {
    public enum KeyCode {
        B, DownArrow, E, Escape, I, JoystickButton0, JoystickButton1, JoystickButton4, JoystickButton5, LeftArrow, M, N, Pause, Q, RightArrow, Space, U, W, Y
    }
}
