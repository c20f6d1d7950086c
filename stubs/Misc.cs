// Stand-in for Unity's engine API (not Unity): Camera, rendering and audio state, PlayerPrefs, Resources, Application, Debug, Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public bool orthographic;
        public Color backgroundColor = Color.black;
        [NonSerialized] float _aspect = -1f;
        public float aspect { get => _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; set => _aspect = value; }
        public void ResetAspect() { _aspect = -1f; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in Engine.components)
                {
                    if (!(c is Camera cam) || cam.destroyed || !cam.enabled) continue;
                    var g = cam.gameObject;
                    if (g.destroyed || g.isAsset || !g.activeInHierarchy) continue;
                    if (g.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        void Extents(out float hx, out float hy)
        {
            hy = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            hx = hy * aspect;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Extents(out float hx, out float hy);
            float z = l.z, k = orthographic ? 1f : (Math.Abs(z) < 1e-7f ? 1e-7f : z);
            float nx = l.x / (hx * k), ny = l.y / (hy * k);
            return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        Vector3 ScreenLocal(Vector3 s, float z)
        {
            Extents(out float hx, out float hy);
            float nx = s.x / Screen.width * 2 - 1, ny = s.y / Screen.height * 2 - 1;
            return orthographic ? new Vector3(nx * hx, ny * hy, z) : new Vector3(nx * hx * z, ny * hy * z, z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => transform.position + transform.rotation * ScreenLocal(s, s.z);
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { if (source != null) { name = source.name; color = source.color; mainTexture = source.mainTexture; } }
    }
    public class Mesh : Object { }
    public class RuntimeAnimatorController : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh, sharedMesh;
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        public bool castShadows = true, receiveShadows = true;
        public Material[] sharedMaterials = new Material[0];
        public bool enabled { get => _enabled; set => _enabled = value; }
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value ?? new Material[0]; }
        public bool isVisible => _enabled && gameObject.activeInHierarchy;
    }
    public class MeshRenderer : Renderer { }

    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
    public class Light : Behaviour
    {
        public LightShadows shadows;
        public LightType type = LightType.Point;
        public float intensity = 1f, range = 10f;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        [NonSerialized] bool _playing;
        [NonSerialized] double _end;
        public bool isPlaying => _playing && (loop || clip == null || clip.length <= 0 || Time.real < _end);

        public void Play()
        {
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            _playing = true;
            _end = Time.real + (clip != null ? clip.length : 0);
            if (clip != null) Engine.sounds.Add(clip);
        }
        public void PlayOneShot(AudioClip c) { if (c != null && enabled) Engine.sounds.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) => PlayOneShot(c);
        public void Stop() { _playing = false; }
        public void Pause() { _playing = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip != null) Engine.sounds.Add(clip); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
        public static void Save() { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { registry[path] = asset; }
        public static Object Load(string path) => registry.TryGetValue(path, out var o) && o ? o : null;
        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            if (o == null || type == null || type.IsInstanceOfType(o)) return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string requestedLevel;
        public static bool quitRequested;
        public static string loadedLevelName = "";
        public static int loadedLevel;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static void LoadLevel(string name) { requestedLevel = name; }
        public static void LoadLevel(int index) { requestedLevel = index.ToString(); }
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Engine.ReportException("Debug.LogException", e);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
