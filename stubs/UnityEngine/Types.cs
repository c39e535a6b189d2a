/*
 * Stand-in for the Unity engine's value types and static services that the game's scripts use:
 * vectors, colours, Time, Input (set by the host), Random, Debug, Application, Camera, the
 * coroutine yields and JsonUtility.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float sqrMagnitude => x * x + y * y;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Quaternion
    {
        public static Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);

        /// <summary>
        /// Floats are printed with default formatting, so white prints as RGBA(1, 1, 1, 1); Unity's
        /// Color.ToString prints three decimals, as RGBA(1.000, 1.000, 1.000, 1.000).
        /// </summary>
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        internal static float time;
    }

    public enum KeyCode
    {
        Space = 32
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // Host: holds an axis until it is set again.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        // Host: the key is down for the next frame.
        public static void PressKey(KeyCode key) => down.Add(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Host.print("Warning: " + message);

        public static void LogError(object message) => Host.print("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Only raises the host's quit flag, which the tests read back; Unity's Application.Quit
        /// shuts the running player down.
        /// </summary>
        public static void Quit() => Host.quit = true;
    }

    public class Camera : Component
    {
        public static Camera main { get; } = new Camera();

        // One screen point is one world unit.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitWhile
    {
        public readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    /// <summary>
    /// Unlike Unity's JsonUtility, which skips properties, System.Text.Json also writes public
    /// properties here.
    /// </summary>
    public static class JsonUtility
    {
        // Writes the object's public fields.
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
    }
}
