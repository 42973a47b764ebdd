// Stand-in for Unity's engine (not Unity's code): the pointer and the keys, as the player (stubs/Player)
// sets them between frames through StandIn.InputDriver. It is a touch screen: while the finger is down (and
// in the frame it lifts) there is one touch, and the mouse button 0 follows it, as on a phone. A phone's one
// key is its back key, Escape.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32, X = 120, Z = 122, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public static class Input
    {
        internal static bool pressed, wasPressed;
        internal static Vector3 position, lastPosition;
        internal static readonly System.Collections.Generic.HashSet<KeyCode> keys = new System.Collections.Generic.HashSet<KeyCode>(), lastKeys = new System.Collections.Generic.HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return position; } }
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }

        public static int touchCount { get { return pressed || wasPressed ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new System.ArgumentException("Index out of bounds.");
            return new Touch { position = position, deltaPosition = wasPressed ? (Vector2)(position - lastPosition) : Vector2.zero };
        }

        /// <summary>A phone has no keyboard and no mouse wheel: only its back key goes down and up.</summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }

        /// <summary>What was new in a frame becomes the past once it has run.</summary>
        internal static void EndFrame()
        {
            wasPressed = pressed;
            lastPosition = position;
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
        }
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
        public static void PressKey(KeyCode key) { Input.keys.Add(key); }
        public static void ReleaseKey(KeyCode key) { Input.keys.Remove(key); }
    }
}
