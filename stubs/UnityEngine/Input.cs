// Stand-in for Unity's engine (not Unity's code): the pointer, as the player (stubs/Player) sets it
// between frames through StandIn.InputDriver.
namespace UnityEngine
{
    public static class Input
    {
        internal static bool pressed, wasPressed;
        internal static Vector3 position;

        public static Vector3 mousePosition { get { return position; } }
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }

        /// <summary>What was new in a frame becomes the past once it has run.</summary>
        internal static void EndFrame() { wasPressed = pressed; }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The player's hand on the screen: what it sets shows in Input from the next frame.</summary>
    public static class InputDriver
    {
        public static void Press(Vector2 screenPoint) { Input.position = screenPoint; Input.pressed = true; }
        public static void Move(Vector2 screenPoint) { Input.position = screenPoint; }
        public static void Release() { Input.pressed = false; }
    }
}
