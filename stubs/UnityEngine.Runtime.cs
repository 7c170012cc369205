// Stand-in for the rest of Unity's runtime (UnityEngine) that the game touches: time, screen,
// camera, input, saved preferences, application, logging, the device's vibration, audio,
// 2D physics data (no simulation: the host delivers contacts), renderers and assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size stays at 1080 by 1920 unless the host assigns these fields, whereas
        /// Unity reports the real window or display size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null) return cam;
                }
                return null;
            }
        }

        /// <summary>Orthographic: screen pixels, origin bottom left, to world units around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Only the camera's position is used here. Rotation is ignored and the camera is
            // always treated as orthographic, while Unity applies the camera's full transform and
            // projection.
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * halfHeight, c.z + p.z);
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>One finger, set by the host; touch 0 is there while pressed and on the frame of release.</summary>
    public static class Input
    {
        static bool held, down, up;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => held || up ? 1 : 0;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = mousePosition };
        }

        public static void Press(float x, float y) { held = true; down = true; mousePosition = new Vector3(x, y, 0); }
        public static void Move(float x, float y) { mousePosition = new Vector3(x, y, 0); }
        public static void Release() { if (held) { held = false; up = true; } }
        internal static void EndFrame() { down = false; up = false; }
        internal static void Clear() { held = down = up = false; }
    }

    /// <summary>Typed values kept in the file that FilePath names, so they last from one launch to the next.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>The file the values live in; setting it loads what it holds.</summary>
        public static string FilePath
        {
            get => path;
            set
            {
                path = value;
                values.Clear();
                if (path == null || !File.Exists(path)) return;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] p = line.Split('\t', 3);
                    if (p.Length < 3) continue;
                    values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                        : p[1] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                }
            }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteAll() { values.Clear(); Save(); }

        /// <summary>
        /// Every Set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        static void Set(string key, object value) { values[key] = value; Save(); }

        public static void Save()
        {
            if (path == null) return;
            var lines = new List<string>();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                lines.Add(kv.Key + "\t" + type + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(path, lines);
        }
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, ChineseSimplified, ChineseTraditional, Dutch, English, French, German,
        Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Thai, Unknown
    }

    public static class Application
    {
        /// <summary>The device language, set by the host.</summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool quitRequested;

        public static void Quit()
        {
            // Quit only raises this flag and prints a line, while Unity ends the player.
            quitRequested = true;
            Engine.Print("[app] quit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(Convert.ToString(message, CultureInfo.CurrentCulture));
    }

    /// <summary>The device: vibrating only says that it did.</summary>
    public static class Handheld
    {
        public static void Vibrate() => Engine.Print("[device] vibrate");
    }

    public class AudioClip : Object { }

    /// <summary>PlayOneShot says which clip plays and at what volume.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public void PlayOneShot(AudioClip clip) => Engine.Print($"[sound] {clip?.name} volume {volume.ToString(CultureInfo.InvariantCulture)}");
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        /// <summary>
        /// AddForce changes velocity at once, even when isKinematic is set, whereas Unity applies
        /// forces in the next physics step and never to kinematic bodies.
        /// </summary>
        public float mass = 1f;

        /// <summary>A force acts over one physics step of 0.02 s.</summary>
        public void AddForce(Vector2 force) { velocity = velocity + force * (0.02f / mass); }
        /// <summary>A body put to sleep keeps no velocity.</summary>
        public void Sleep() { velocity = Vector2.zero; }
    }

    public class Collider2D : Behaviour { }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public ContactPoint2D(Vector2 point) { this.point = point; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public ContactPoint2D[] contacts { get; }
        public Collision2D(GameObject gameObject, ContactPoint2D[] contacts) { this.gameObject = gameObject; this.contacts = contacts; }
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }

    public class Renderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
