// Stand-in for Unity's engine API (not Unity): Camera, rendering and audio state, PlayerPrefs, Resources, Application, Debug, Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f;
        public bool orthographic;
        [NonSerialized] float _aspect = -1f;
        public float aspect { get => _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; set => _aspect = value; }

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
                // When no enabled camera carries the MainCamera tag, this stub returns the first
                // active, enabled camera it finds instead of null, unlike Unity, which returns
                // null in that case.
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

    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public Texture2D() { }
    }
    public class Material : Object
    {
        public Material() { }
    }
    public class Mesh : Object { }
    public class RuntimeAnimatorController : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public bool enabled { get => _enabled; set => _enabled = value; }
        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        /// <summary>
        /// Reading material here returns the shared material itself, unlike Unity, where reading
        /// Renderer.material makes and assigns a per-renderer copy, so changes made through it
        /// affect every renderer that shares the material.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
    }
    public class MeshRenderer : Renderer { }

    public enum LightShadows { None = 0, Hard = 1 }
    public class Light : Behaviour
    {
        public LightShadows shadows;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;

        public void Play()
        {
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.Log("Can not play a disabled audio source");
                return;
            }
            if (clip != null) Engine.sounds.Add(clip);
        }
        /// <summary>
        /// Position and volume are ignored and only the clip is recorded, unlike Unity, which
        /// spawns a temporary audio object at the position and plays the clip there.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip != null) Engine.sounds.Add(clip); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Preferences live only in this in-memory dictionary for the life of the process, unlike
        /// Unity, which writes them to persistent storage that survives a restart.
        /// </summary>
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
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static Object Load(string path) => registry.TryGetValue(path, out var o) && o ? o : null;
        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            if (o == null || type == null || type.IsInstanceOfType(o)) return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class Application
    {
        public static string requestedLevel;
        public static bool quitRequested;
        /// <summary>
        /// Both calls only record the request in a static field, unlike Unity, where LoadLevel
        /// actually switches scenes and Quit closes a player build.
        /// </summary>
        public static void LoadLevel(string name) { requestedLevel = name; }
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        /// <summary>
        /// The empty body draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
