// Stand-in for Unity's engine API (not Unity): immediate-mode GUI (recorded to Engine.screen), Input, Screen.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public class GUIStyleState
    {
        Color _textColor = Color.black;
        internal bool colorSet;
        public Color textColor { get => _textColor; set { _textColor = value; colorSet = true; } }
    }

    [Serializable]
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
    }

    public class ScreenItem
    {
        public string kind;
        public Rect rect;
        public string text;
        public Color color;
        public int depth;
        public bool on;
        static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
        public override string ToString() =>
            kind + " [" + F(rect.x) + "," + F(rect.y) + "," + F(rect.width) + "," + F(rect.height) + "] \"" + text + "\"" +
            (kind == "toggle" ? (on ? " on" : " off") : "");
    }

    public static class GUI
    {
        internal static bool inGui;
        internal static Vector2? nextClick, click, nextTypePoint, typePoint;
        internal static string nextTypeText, typeText;

        public static Color color = Color.white;
        public static int depth;
        public static bool enabled = true;

        internal static void ResetState()
        {
            color = Color.white;
            depth = 0;
            enabled = true;
        }
        internal static void BeginFrame()
        {
            click = nextClick; nextClick = null;
            typePoint = nextTypePoint; typeText = nextTypeText; nextTypePoint = null; nextTypeText = null;
        }
        internal static void EndFrame() { click = null; typePoint = null; typeText = null; }
        internal static void ResetAll() { ResetState(); nextClick = click = nextTypePoint = typePoint = null; nextTypeText = typeText = null; }

        static ScreenItem Add(string kind, Rect r, string text, GUIStyle style)
        {
            if (!inGui) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
            var item = new ScreenItem
            {
                kind = kind, rect = r, text = text ?? "", depth = depth,
                color = style != null && style.normal != null && style.normal.colorSet ? style.normal.textColor : color,
            };
            Engine.screen.Add(item);
            return item;
        }
        static bool TakeClick(Rect r)
        {
            if (!enabled || !click.HasValue || !r.Contains(click.Value)) return false;
            click = null;
            return true;
        }
        static string Name(Texture t) => t ? t.name : "";

        public static void Label(Rect r, string text) => Add("label", r, text, null);
        public static void Label(Rect r, string text, GUIStyle style) => Add("label", r, text, style);
        public static void Box(Rect r, string text) => Add("box", r, text, null);
        public static void DrawTexture(Rect r, Texture image) { if (image) Add("texture", r, Name(image), null); }

        public static bool Button(Rect r, string text) => Button(r, text, null);
        public static bool Button(Rect r, string text, GUIStyle style) { Add("button", r, text, style); return TakeClick(r); }
        public static bool Button(Rect r, Texture image) => Button(r, image, null);
        public static bool Button(Rect r, Texture image, GUIStyle style) { Add("button", r, Name(image), style); return TakeClick(r); }

        public static bool RepeatButton(Rect r, string text) => RepeatButton(r, text, null);
        public static bool RepeatButton(Rect r, string text, GUIStyle style)
        {
            Add("button", r, text, style);
            Vector3 m = Input.mousePosition;
            return enabled && Input.GetMouseButton(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
        }

        public static bool Toggle(Rect r, bool value, string text) => Toggle(r, value, text, null);
        public static bool Toggle(Rect r, bool value, string text, GUIStyle style)
        {
            var item = Add("toggle", r, text, style);
            if (TakeClick(r)) value = !value;
            item.on = value;
            return value;
        }

        public static string TextField(Rect r, string text) => TextField(r, text, null);
        public static string TextField(Rect r, string text, GUIStyle style)
        {
            var item = Add("field", r, text, style);
            TakeClick(r);
            if (enabled && typePoint.HasValue && r.Contains(typePoint.Value))
            {
                text = typeText;
                typePoint = null;
                item.text = text ?? "";
            }
            return text;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Mouse0 = 323, Mouse1,
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(),
            nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] _touches = new Touch[0];
        internal static bool releaseMouseAfterFrame;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => (Touch[])_touches.Clone();

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        /// <summary>
        /// An axis never set reads 0 here, unlike Unity, which throws for an axis name not defined
        /// in its input settings.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        public static void SetMousePosition(Vector3 p) { mousePosition = p; }
        public static void PressKey(KeyCode k) { held.Add(k); nextDown.Add(k); nextUp.Remove(k); }
        public static void ReleaseKey(KeyCode k) { held.Remove(k); nextUp.Add(k); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(nextDown); nextDown.Clear();
            up.Clear(); up.UnionWith(nextUp); nextUp.Clear();
            GUI.BeginFrame();
        }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            if (releaseMouseAfterFrame) { releaseMouseAfterFrame = false; ReleaseKey(KeyCode.Mouse0); }
            GUI.EndFrame();
        }
        internal static void ResetAll()
        {
            held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); axes.Clear();
            _touches = new Touch[0]; releaseMouseAfterFrame = false; mousePosition = Vector3.zero;
            GUI.ResetAll();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is a settable fixed 1024 by 768 here, while Unity reports the real window
        /// size and lets these be read only.
        /// </summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }
}
