// Stand-in for the Unity engine, not Unity's code: input, time, sprites, the animator and the
// editor's drawing, which draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, UpArrow, LeftArrow, RightArrow, A, D, F,
        Alpha1, Alpha2, Alpha3, Alpha5, Keypad1, Keypad2, Keypad3, Keypad5
    }

    // The host sets the keys held; see Host.Hold.
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            // An axis other than Horizontal reads 0 here, where Unity throws for an axis that is
            // not set up.
            if (axisName != "Horizontal")
                return 0f;
            return (Held(KeyCode.RightArrow, KeyCode.D) ? 1f : 0f) - (Held(KeyCode.LeftArrow, KeyCode.A) ? 1f : 0f);
        }

        static bool Held(KeyCode key, KeyCode other)
        {
            return held.Contains(key) || held.Contains(other);
        }
    }

    public static class Time
    {
        internal static double now;

        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This only raises quitting and returns, so the program runs on, while Unity's player
        /// quits.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    // A blank sprite: nothing is drawn.
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;

        // There are no cameras: a renderer that is on counts as seen.
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored here; Unity's Animator keeps only parameters its controller defines.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red => new Color { r = 1f, a = 1f };
        public static Color green => new Color { g = 1f, a = 1f };
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
