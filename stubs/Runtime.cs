// Stand-in for the game engine's runtime services (UnityEngine): time, input, camera, application,
// saved preferences, logging and the plain components the scripts use. Written from the scripts'
// calls; it is not the engine maker's code. Engine.cs drives them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;
        public static float time { get { return (float)now; } }
        // Scaled: 0 while timeScale is 0.
        public static float deltaTime { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
        public int fingerId;
    }

    // The fingers and keys that Engine.Touch, Engine.Release and Engine.PressKey give.
    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool pressedLastFrame;
        internal static Vector3 lastPosition;

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Vector3 mousePosition { get { return touches.Count > 0 ? (Vector3)touches[0].position : lastPosition; } }
        // A finger on the screen holds the mouse button down.
        public static bool GetMouseButton(int button) { return button == 0 && touches.Count > 0; }
        public static bool GetMouseButtonDown(int button) { return GetMouseButton(button) && !pressedLastFrame; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect { get { return Engine.screenWidth / Engine.screenHeight; } }

        // The active camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera camera = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        // Orthographic, looking along z; the screen's origin is its bottom left corner.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float height = 2 * orthographicSize;
            return new Vector3((p.x - c.x) / (height * aspect) * Engine.screenWidth + Engine.screenWidth / 2,
                (p.y - c.y) / height * Engine.screenHeight + Engine.screenHeight / 2, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float height = 2 * orthographicSize;
            return new Vector3(c.x + (p.x - Engine.screenWidth / 2) / Engine.screenWidth * height * aspect,
                c.y + (p.y - Engine.screenHeight / 2) / Engine.screenHeight * height, c.z + p.z);
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        internal static readonly RuntimePlatform machine = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static RuntimePlatform platform = machine;
        // The app's id, which Engine's caller gives.
        public static string identifier = "";
        public static string loadedLevelName { get; internal set; } = "";

        // The scene registered under this name replaces the current one at the end of the frame.
        public static void LoadLevel(string name)
        {
            if (Engine.scenes.ContainsKey(name))
                Engine.pendingLevel = name;
            else
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered.");
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quit = true;
        }

        /// <summary>
        /// Only prints the address, unlike Unity, which opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    // Kept in memory, and written to the file that Engine.UsePrefsFile names on Save.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            // With no file named, values live only in memory and are lost on exit, unlike Unity,
            // which keeps them in the device's storage.
            if (file == null) return;
            Dictionary<string, string> saved = values.ToDictionary(p => p.Key, p => p.Value is float f
                ? "f" + f.ToString("R", CultureInfo.InvariantCulture) : (p.Value is int ? "i" : "s") + p.Value);
            File.WriteAllText(file, JsonSerializer.Serialize(saved));
        }

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (KeyValuePair<string, string> p in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
            {
                string v = p.Value.Substring(1);
                values[p.Key] = p.Value[0] == 'i' ? int.Parse(v) : p.Value[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class SystemInfo
    {
        // Stable on one machine.
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)));
    }

    // A box centred on the object; see Engine's trigger contacts.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component
    {
        public Bounds bounds;
    }

    public class Animator : Behaviour
    {
        public List<string> triggers { get; } = new List<string>();
        /// <summary>
        /// Only records the name, unlike Unity, which sets the trigger parameter of the animator's
        /// controller and resets it once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays true once set, unlike Unity, where isPlaying turns false when the clip ends or
        /// Stop is called.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
