// Stand-in for the Unity engine: input, camera, prefs, sound, log and quit, as the scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        // Set by the host; the presses and releases hold for the one frame after them.
        public static Vector3 mousePosition;
        public static bool mouse_pressed, mouse_released;
        public static KeyCode key_pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse_pressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouse_released;
        public static bool GetKeyDown(KeyCode key) => key == key_pressed;
    }

    /// <summary>
    /// An orthographic camera at 100 pixels per unit.
    /// </summary>
    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x / 100f, position.y / 100f, position.z);
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// With no camera (an overlay canvas) screen and canvas units are the same.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working directory, one key=value a line.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        internal static Dictionary<string, int> prefs;
        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => Prefs.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// There is no sound device: Play writes a line naming its clip to standard output.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("♪ " + clip?.name);
    }

    /// <summary>
    /// Appends to Player.log in the working directory, as a player writes its log.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => File.AppendAllText("Player.log", message + "\n");
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }
}
