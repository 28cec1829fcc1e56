// Stand-in for Unity's engine: Input (no touch screen; a mouse and keys that the host presses, keys for one frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        Return = 13
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressedNext = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> downThisFrame = new HashSet<KeyCode>();
        static Vector3 mouse, mouseNext;
        static bool held, heldNext, heldBefore;

        public static int touchCount
        {
            get { return 0; }
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static Touch GetTouch(int index)
        {
            throw new UnityException("Index out of bounds.");
        }

        /// <summary>
        /// Reports only button 0, from the state set through Mouse, whereas Unity also reports the
        /// right and middle buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && held && !heldBefore;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !held && heldBefore;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return downThisFrame.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            pressedNext.Add(key);
        }

        // The left button held or not, at a position in screen pixels, from the next frame on.
        internal static void Mouse(Vector3 position, bool down)
        {
            mouseNext = position;
            heldNext = down;
        }

        internal static void BeginFrame()
        {
            heldBefore = held;
            held = heldNext;
            mouse = mouseNext;
            downThisFrame.Clear();
            downThisFrame.UnionWith(pressedNext);
            pressedNext.Clear();
        }

        internal static void Clear()
        {
            pressedNext.Clear();
            downThisFrame.Clear();
            mouse = mouseNext = new Vector3(0f, 0f, 0f);
            held = heldNext = heldBefore = false;
        }
    }
}
