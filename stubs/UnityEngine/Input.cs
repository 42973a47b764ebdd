// Stand-in for Unity's engine (not Unity's code): the touch screen, mouse and keys, as the player
// (stubs/Player) sets them between frames through StandIn.InputDriver.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Space = 32, Escape = 27, X = 120, Z = 122, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        internal static bool pressed, wasPressed;
        internal static Vector3 position, lastPosition;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return position; } }
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
        public static int touchCount { get { return pressed || wasPressed ? 1 : 0; } }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new System.ArgumentException("Index out of bounds.");
            TouchPhase phase = !wasPressed ? TouchPhase.Began : !pressed ? TouchPhase.Ended
                : position != lastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = position, deltaPosition = position - lastPosition, phase = phase, tapCount = 1 };
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static float GetAxis(string axisName) { return 0f; }

        /// <summary>What was new in a frame becomes the past once it has run.</summary>
        internal static void EndFrame()
        {
            wasPressed = pressed;
            lastPosition = position;
            keysDown.Clear();
            keysUp.Clear();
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
        public static void Key(KeyCode key) { Input.keysDown.Add(key); Input.keysUp.Add(key); }
    }
}
