// A stand-in for the Unity engine, not the engine itself: its values, input, sound, files and
// settings, as far as the game's scripts use them.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public class Camera : Component
    {
        /// <summary>
        /// Screen and world are one plane here.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum KeyCode
    {
        Escape,
        O
    }

    public static class Input
    {
        public static Vector3 mousePosition;

        /// <summary>
        /// Host side: the key that is down for this one frame.
        /// </summary>
        public static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key) => keyDown == key;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class AudioSource : Component
    {
        public float pitch = 1;

        public void Play() => Console.WriteLine("sound: " + gameObject.name);
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public static class Application
    {
        /// <summary>
        /// StreamingAssets beside the program; tests may point it at a folder of their own.
        /// </summary>
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
    }

    public class HideInInspector : Attribute
    {
    }
}
