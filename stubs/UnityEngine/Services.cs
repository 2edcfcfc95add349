// Stand-in for the engine's services and assets: Time, Input, Screen, Application, Debug, Camera, Canvas,
// Sprite, Texture2D, audio (state only, no sound device), Animator, ParticleSystem, SpriteRenderer,
// ScriptableObject, Resources (read from Resources/<path>.json beside the program) and PlayerPrefs (kept
// in the JSON file named by PLAYERPREFS_PATH, PlayerPrefs.json in the working directory by default).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        // Set by the start from its typed pointer commands.
        public static Vector3 mousePosition { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, unlike Unity, which reports the real display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum SystemLanguage
    {
        English,
        Russian
    }

    public static class Application
    {
        /// <summary>
        /// Only Russian or English results, read from the LANG variable, unlike Unity, which asks
        /// the operating system and knows many languages.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).StartsWith("ru", StringComparison.OrdinalIgnoreCase)
                ? SystemLanguage.Russian
                : SystemLanguage.English;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Ray
    {
        private readonly Vector3 _origin;
        private readonly Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction;
        }

        public Vector3 GetPoint(float distance) => _origin + _direction * distance;
    }

    // An orthographic camera of size 5 centred on the origin.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first active Camera found, unlike Unity, which looks for a camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 5f / (Screen.height / 2f);
            return new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), new Vector3(0, 0, 1));
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Only the texture's name carries over; the rect and pivot are ignored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only a flag is set; no sound plays, and isPlaying stays true until Stop even for a clip
        /// that is not looped.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        private MinMaxCurve _startLifetime = new MinMaxCurve(1, 1);

        public MainModule main => new MainModule(this);

        /// <summary>
        /// Nothing is emitted here.
        /// </summary>
        public void Emit(int count)
        {
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve startLifetime
            {
                get { return _system._startLifetime; }
                set { _system._startLifetime = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        // Builds the asset from Resources/<path>.json beside the program, fields by name; a texture
        // named there is a blank placeholder.
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var asset = (T)Activator.CreateInstance(typeof(T));
            using var json = JsonDocument.Parse(File.ReadAllText(file));
            foreach (var field in typeof(T).GetFields())
            {
                if (json.RootElement.TryGetProperty(field.Name, out var value)) field.SetValue(asset, Read(value, field.FieldType));
            }
            return asset;
        }

        private static object Read(JsonElement value, Type type)
        {
            if (type.IsArray)
            {
                var items = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
                int i = 0;
                foreach (var item in value.EnumerateArray()) items.SetValue(Read(item, type.GetElementType()), i++);
                return items;
            }
            if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = value.GetString() };
            if (type == typeof(int)) return value.GetInt32();
            return value.GetString();
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _loadedPath;

        private static string FilePath =>
            Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is { Length: > 0 } path ? path : "PlayerPrefs.json";

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_loadedPath != FilePath) Load();
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        /// <summary>
        /// The file is rewritten on every change, unlike Unity, which writes PlayerPrefs out on
        /// Save or when the application quits.
        /// </summary>
        private static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        private static void Load()
        {
            _loadedPath = FilePath;
            _values = new Dictionary<string, object>();
            if (!File.Exists(_loadedPath)) return;
            using var json = JsonDocument.Parse(File.ReadAllText(_loadedPath));
            foreach (var item in json.RootElement.EnumerateObject())
            {
                _values[item.Name] = item.Value.ValueKind == JsonValueKind.Number ? item.Value.GetInt32() : item.Value.GetString();
            }
        }
    }
}
