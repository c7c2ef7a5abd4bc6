// Stand-in for the engine's immediate GUI (UnityEngine.GUI, GUILayout, GUISkin, GUIStyle): it
// draws nothing, but records each control's text or texture and rectangle (screen pixels, y down)
// so the host can read the screen (what is drawn with an alpha under one 8-bit step is not seen,
// so not recorded), and a button returns true in the frame the host clicks inside it.
// GUILayout places controls in a plain stack: each is 10 pixels a character wide (at least 20)
// and 30 pixels high, or its style's fixed height.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIStyle
    {
        public string name;
        public float fixedHeight;
        public static implicit operator GUIStyle(string _name) { return new GUIStyle { name = _name }; }
    }

    public class GUISkin : Object
    {
        Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string _name)
        {
            GUIStyle s;
            // A name the skin lacks gets a new style, which the skin then keeps, in this stub;
            // Unity's GetStyle adds no style to the skin.
            if (!m_styles.TryGetValue(_name, out s)) m_styles[_name] = s = new GUIStyle { name = _name };
            return s;
        }
    }

    public sealed class GUILayoutOption
    {
        internal float m_maxWidth;
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    /// <summary>One control drawn in the last frame, as the host reads it.</summary>
    public class GUIControl
    {
        public string Text;
        public Rect Rect;
        public bool IsButton;
        public Texture Texture;
        public Vector2 Center { get { return new Vector2(Rect.x + Rect.width / 2, Screen.height - (Rect.y + Rect.height / 2)); } }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin;
        public static bool enabled = true;
        public static int depth;
        internal static List<GUIControl> s_controls = new List<GUIControl>();
        static Stack<Vector2> s_offsets = new Stack<Vector2>();


        internal static void Reset()
        {
            s_controls.Clear(); s_offsets.Clear(); s_offsets.Push(Vector2.zero);
            color = Color.white; enabled = true;
            GUILayout.s_groups.Clear();
        }

        internal static bool Draw(Rect _r, string _text, bool _button, Texture _texture = null)
        {
            Vector2 o = s_offsets.Peek();
            Rect r = new Rect(_r.x + o.x, _r.y + o.y, _r.width, _r.height);
            bool seen = color.a >= 1f / 255;
            if (seen || _button) s_controls.Add(new GUIControl { Text = seen ? _text ?? "" : "", Rect = r, IsButton = _button, Texture = _texture });
            Vector3 m = Input.mousePosition;
            // A button reports its click in the frame the left button goes down inside it, while
            // Unity's GUI.Button returns true when the press is released over it.
            return _button && enabled && Input.GetMouseButtonDown(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
        }

        internal static void PushOffset(Rect _r) { Vector2 o = s_offsets.Peek(); s_offsets.Push(new Vector2(o.x + _r.x, o.y + _r.y)); }
        internal static void PopOffset() { if (s_offsets.Count > 1) s_offsets.Pop(); }

        /// <summary>
        /// These controls ignore the style, so its font, padding and colours never change what is
        /// recorded, unlike Unity, which draws with them.
        /// </summary>
        public static void Label(Rect _r, string _text, GUIStyle _style) { Draw(_r, _text, false); }
        public static bool Button(Rect _r, string _text, GUIStyle _style) { return Draw(_r, _text, true); }
        public static void DrawTexture(Rect _r, Texture _texture) { Draw(_r, "", false, _texture); }
        /// <summary>
        /// The scale mode is ignored and the whole rectangle is recorded, whereas Unity fits or
        /// crops the texture by the mode.
        /// </summary>
        public static void DrawTexture(Rect _r, Texture _texture, ScaleMode _mode) { Draw(_r, "", false, _texture); }
        public static void BeginGroup(Rect _r) { PushOffset(_r); }
        public static void EndGroup() { PopOffset(); }
    }

    public static class GUILayout
    {
        internal class Group { public Vector2 m_origin, m_cursor; public bool m_horizontal; public float m_extent; }
        internal static Stack<Group> s_groups = new Stack<Group>();

        static Group Top
        {
            get
            {
                if (s_groups.Count == 0) s_groups.Push(new Group());
                return s_groups.Peek();
            }
        }

        static void Advance(Group _g, float _w, float _h)
        {
            if (_g.m_horizontal) { _g.m_cursor.x += _w; _g.m_extent = Mathf.Max(_g.m_extent, _h); }
            else { _g.m_cursor.y += _h; _g.m_extent = Mathf.Max(_g.m_extent, _w); }
        }

        static void Begin(bool _horizontal)
        {
            Vector2 c = Top.m_cursor;
            s_groups.Push(new Group { m_origin = c, m_cursor = c, m_horizontal = _horizontal });
        }

        static void End()
        {
            Group g = s_groups.Pop();
            Vector2 size = g.m_cursor - g.m_origin;
            if (g.m_horizontal) Advance(Top, size.x, g.m_extent);
            else Advance(Top, g.m_extent, size.y);
        }

        static bool Place(string _text, GUIStyle _style, GUILayoutOption[] _options, bool _button)
        {
            float w = Mathf.Max(20, 10 * (_text ?? "").Length);
            foreach (GUILayoutOption o in _options) if (o.m_maxWidth > 0) w = System.Math.Min(w, o.m_maxWidth);
            float h = _style != null && _style.fixedHeight > 0 ? _style.fixedHeight : 30;
            Group g = Top;
            bool clicked = GUI.Draw(new Rect(g.m_cursor.x, g.m_cursor.y, w, h), _text, _button);
            Advance(g, w, h);
            return clicked;
        }

        public static void BeginArea(Rect _r) { GUI.PushOffset(_r); s_groups.Push(new Group()); }
        public static void EndArea() { if (s_groups.Count > 0) s_groups.Pop(); GUI.PopOffset(); }
        public static void BeginHorizontal() { Begin(true); }
        public static void EndHorizontal() { End(); }
        public static void BeginVertical() { Begin(false); }
        public static void EndVertical() { End(); }
        public static void Label(string _text, GUIStyle _style, params GUILayoutOption[] _options) { Place(_text, _style, _options, false); }
        public static bool Button(string _text, GUIStyle _style, params GUILayoutOption[] _options) { return Place(_text, _style, _options, true); }
        /// <summary>
        /// A flexible space is a fixed 10 pixels here, unlike Unity's, which takes up the free room
        /// of its group.
        /// </summary>
        public static void FlexibleSpace() { Space(10); }
        public static void Space(float _pixels) { Advance(Top, _pixels, _pixels); }
        public static GUILayoutOption MaxWidth(float _width) { return new GUILayoutOption { m_maxWidth = _width }; }
    }
}
