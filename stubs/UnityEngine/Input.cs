// Stand-in for the engine's input (UnityEngine.Input): the host sets keys, mouse and touches (through
// Host) and acceleration; the scripts read them as the engine gives them. Touches and the mouse use screen
// pixels with y up from the bottom; the first touch that begins also acts as a mouse click.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_prev = new HashSet<KeyCode>(), s_next = new HashSet<KeyCode>();
        static Dictionary<int, Vector2> s_fingers = new Dictionary<int, Vector2>(), s_nextFingers = new Dictionary<int, Vector2>();
        static Touch[] s_touches = new Touch[0];
        static bool s_click, s_nextClick;
        static Vector3 s_nextMouse;

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration;

        internal static void Reset()
        {
            s_held.Clear(); s_prev.Clear(); s_next.Clear(); s_fingers.Clear(); s_nextFingers.Clear();
            s_touches = new Touch[0]; s_click = s_nextClick = false; acceleration = Vector3.zero;
        }

        internal static void SetKeys(params KeyCode[] _keys) { s_next = new HashSet<KeyCode>(_keys); }
        internal static void Click(float _x, float _y) { s_nextClick = true; s_nextMouse = new Vector3(_x, _y, 0); }
        internal static void SetTouch(int _id, float _x, float _y) { s_nextFingers[_id] = new Vector2(_x, _y); }
        internal static void LiftTouch(int _id) { s_nextFingers.Remove(_id); }
        internal static IEnumerable<int> TouchIds { get { return s_nextFingers.Keys.ToArray(); } }

        internal static void NextFrame()
        {
            s_prev = s_held;
            s_held = new HashSet<KeyCode>(s_next);
            List<Touch> touches = new List<Touch>();
            foreach (KeyValuePair<int, Vector2> f in s_nextFingers)
            {
                Vector2 old;
                TouchPhase phase = !s_fingers.TryGetValue(f.Key, out old) ? TouchPhase.Began : old == f.Value ? TouchPhase.Stationary : TouchPhase.Moved;
                touches.Add(new Touch { fingerId = f.Key, position = f.Value, phase = phase });
            }
            foreach (KeyValuePair<int, Vector2> f in s_fingers)
                if (!s_nextFingers.ContainsKey(f.Key)) touches.Add(new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Ended });
            s_fingers = new Dictionary<int, Vector2>(s_nextFingers);
            s_touches = touches.ToArray();
            s_click = s_nextClick;
            if (s_click) mousePosition = s_nextMouse;
            foreach (Touch t in s_touches)
                if (!s_click && t.phase == TouchPhase.Began) { s_click = true; mousePosition = t.position; }
            s_nextClick = false;
        }

        public static bool GetKeyDown(KeyCode _key) { return s_held.Contains(_key) && !s_prev.Contains(_key); }
        public static bool GetKeyUp(KeyCode _key) { return !s_held.Contains(_key) && s_prev.Contains(_key); }
        public static bool anyKeyDown { get { return s_held.Any(k => !s_prev.Contains(k)) || s_click; } }
        public static float GetAxisRaw(string _axis)
        {
            if (_axis != "Horizontal") return 0;
            return (s_held.Contains(KeyCode.RightArrow) ? 1 : 0) - (s_held.Contains(KeyCode.LeftArrow) ? 1 : 0);
        }
        public static bool GetMouseButtonDown(int _button) { return _button == 0 && s_click; }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int _index) { return s_touches[_index]; }
    }
}
