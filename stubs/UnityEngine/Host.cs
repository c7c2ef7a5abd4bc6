// Stand-in for the engine's host: the calls a program makes to play the engine's part, which the
// engine API lacks. It registers a builder per level index (scenes are built in code), starts,
// runs one frame at a time, sets the input and reads the text the GUI drew.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Object> s_toDestroy = new List<Object>();
        internal static List<Exception> s_exceptions = new List<Exception>();
        static Dictionary<int, Action> s_levels = new Dictionary<int, Action>();
        static List<MonoBehaviour> s_pendingAwake = new List<MonoBehaviour>();
        static int s_building;
        internal static int s_levelToLoad = -1;

        public static float Step = 0.02f;
        /// <summary>The lines Debug.Log wrote since they were last taken.</summary>
        public static List<string> Log = new List<string>();
        public static bool HasQuit { get { return Application.s_quit; } }
        /// <summary>Exceptions thrown by scripts, which the frame logs and goes past.</summary>
        public static List<Exception> Exceptions { get { return s_exceptions; } }

        /// <summary>The keys held from the next frame on.</summary>
        public static void SetKeys(params KeyCode[] _keys) { Input.SetKeys(_keys); }
        /// <summary>A click of the left button at this point (pixels from the bottom left) in the next frame.</summary>
        public static void Click(float _x, float _y) { Input.Click(_x, _y); }
        /// <summary>A finger down or moved; it stays down until lifted.</summary>
        public static void SetTouch(int _id, float _x, float _y) { Input.SetTouch(_id, _x, _y); }
        public static void LiftTouch(int _id) { Input.LiftTouch(_id); }
        public static IEnumerable<int> TouchIds { get { return Input.TouchIds; } }
        /// <summary>The controls drawn in the last frame, and their text, one a line.</summary>
        public static List<GUIControl> Controls { get { return GUI.s_controls; } }
        public static string ScreenText { get { return string.Join("\n", GUI.s_controls.Where(c => c.Text != "").Select(c => c.Text)); } }

        /// <summary>Removes every object and level and sets the clock, input and screen back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) DestroyNow(go);
            s_objects.Clear(); s_toDestroy.Clear(); s_levels.Clear(); s_pendingAwake.Clear(); s_exceptions.Clear(); Log.Clear();
            Resources.s_cache.Clear();
            s_levelToLoad = -1;
            Application.loadedLevel = 0; Application.s_quit = false;
            Time.time = 0; Time.deltaTime = Step;
            Input.Reset();
            GUI.s_controls.Clear();
            Physics.s_contacts.Clear(); Physics.s_triggers.Clear();
        }

        public static void RegisterLevel(int _index, Action _build) { s_levels[_index] = _build; }
        internal static int LevelCount { get { return s_levels.Count; } }

        /// <summary>Builds level 0, as the engine does at start.</summary>
        public static void Start() { BuildLevel(0); }

        /// <summary>Builds objects as a scene load does: their behaviours wake once all are built.</summary>
        public static void Build(Action _build)
        {
            s_building++;
            try { _build(); }
            finally { s_building--; }
            if (s_building == 0) FlushAwake();
        }

        /// <summary>Makes an object an asset (a prefab): it takes no part in the frame until instantiated.</summary>
        public static GameObject Asset(GameObject _go) { _go.m_asset = true; return _go; }

        static void BuildLevel(int _index)
        {
            Application.loadedLevel = _index;
            Action build;
            if (s_levels.TryGetValue(_index, out build)) Build(build);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return s_objects.Where(go => go.inScene).ToArray(); }

        internal static void Awaken(MonoBehaviour _mb)
        {
            s_pendingAwake.Add(_mb);
            if (s_building == 0) FlushAwake();
        }

        static void FlushAwake()
        {
            while (s_pendingAwake.Count > 0)
            {
                MonoBehaviour mb = s_pendingAwake[0];
                s_pendingAwake.RemoveAt(0);
                if (mb.m_destroyed || !mb.gameObject.inScene || mb.m_awoken) continue;
                mb.m_awoken = true;
                mb.Call("Awake");
                if (mb.enabled) mb.Call("OnEnable");
            }
        }

        static void Each(string _message, params object[] _args)
        {
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_awoken && mb.m_started && mb.enabled && !mb.m_destroyed && go.inScene) mb.Call(_message, _args);
                }
        }

        /// <summary>Runs one frame: Start, FixedUpdate, physics, mouse, Update, LateUpdate, OnGUI, then destroys and level loads.</summary>
        public static void Frame()
        {
            // Each frame advances the clock by the fixed Step and runs FixedUpdate exactly once,
            // whereas Unity's frame time varies and it may run FixedUpdate zero or several times a
            // frame.
            Time.time += Step;
            Time.deltaTime = Step;
            Input.NextFrame();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_awoken && !mb.m_started && mb.enabled && !mb.m_destroyed)
                    {
                        mb.m_started = true;
                        mb.Call("Start");
                    }
                }
            Each("FixedUpdate");
            Physics.Step(Step);
            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                    hit.collider.gameObject.SendMessage("OnMouseDown", null);
            }
            Each("Update");
            Each("LateUpdate");
            GUI.Reset();
            Each("OnGUI");
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (s_toDestroy.Count > 0)
            {
                Object o = s_toDestroy[0];
                s_toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (s_levelToLoad >= 0)
            {
                int level = s_levelToLoad;
                s_levelToLoad = -1;
                foreach (GameObject go in s_objects.ToArray())
                    if (go.transform.parent == null && !go.m_keep) DestroyNow(go);
                BuildLevel(level);
            }
        }

        static void DestroyNow(Object _o)
        {
            if (_o.m_destroyed) return;
            GameObject go = _o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.m_destroyed = go.transform.m_destroyed = true;
                s_objects.Remove(go);
                if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
                return;
            }
            MonoBehaviour mb = _o as MonoBehaviour;
            if (mb != null && mb.m_awoken)
            {
                if (mb.enabled) mb.Call("OnDisable");
                mb.Call("OnDestroy");
            }
            if (_o is Transform && !((Component)_o).gameObject.m_destroyed) { DestroyNow(((Component)_o).gameObject); return; }
            _o.m_destroyed = true;
        }

        internal static Object Clone(Object _original, Vector3? _position, Quaternion? _rotation)
        {
            Component comp = _original as Component;
            GameObject source = comp != null ? comp.gameObject : _original as GameObject;
            if (source == null) return (Object)CopyFields(_original, Activator.CreateInstance(_original.GetType(), true), null);
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = null;
            Build(() =>
            {
                clone = CloneTree(source, null, map);
                clone.transform.position = _position ?? source.transform.position;
                clone.transform.rotation = _rotation ?? source.transform.rotation;
                foreach (KeyValuePair<object, object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            });
            return comp != null ? (Object)map[comp] : clone;
        }

        static GameObject CloneTree(GameObject _source, Transform _parent, Dictionary<object, object> _map)
        {
            GameObject go = new GameObject(_parent == null ? _source.name + "(Clone)" : _source.name);
            go.tag = _source.tag;
            _map[_source] = go;
            _map[_source.transform] = go.transform;
            if (_parent != null) go.transform.parent = _parent;
            go.transform.m_localPosition = _source.transform.m_localPosition;
            go.transform.m_localRotation = _source.transform.m_localRotation;
            go.transform.m_localScale = _source.transform.m_localScale;
            foreach (Component c in _source.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                _map[c] = nc;
                if (nc is MonoBehaviour) s_pendingAwake.Add((MonoBehaviour)nc);
            }
            foreach (Transform child in _source.transform.m_children) CloneTree(child.gameObject, go.transform, _map);
            return go;
        }

        /// <summary>Copies what the engine copies: the engine's own state, and the public fields of scripts.</summary>
        static object CopyFields(object _from, object _to, Dictionary<object, object> _map)
        {
            for (Type t = _from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of scripts are not copied, even those Unity serializes with
                    // SerializeField, and public fields are copied whatever their type, so a clone
                    // can differ from one Unity makes.
                    if (!engine && !f.IsPublic) continue;
                    if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) && f.Name != "m_enabled") continue;
                    object v = f.GetValue(_from);
                    object mapped;
                    if (v != null && _map != null && _map.TryGetValue(v, out mapped)) v = mapped;
                    f.SetValue(_to, v);
                }
            }
            return _to;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size and dpi are fixed values here, which only the host changes; Unity's follow
        /// the display, and its dpi can be 0 when unknown.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 96;
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        internal static bool s_quit;
        public static int loadedLevel { get; internal set; }
        public static int levelCount { get { return Host.LevelCount; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// The platform is always LinuxPlayer in this stub.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "marble-game");
        /// <summary>Loads the level at the end of the frame.</summary>
        public static void LoadLevel(int _index) { Host.s_levelToLoad = _index; }
        /// <summary>
        /// Quit only raises the flag the host reads as HasQuit; the program keeps running.
        /// </summary>
        public static void Quit() { s_quit = true; }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go only to Host.Log, not to any console; LogError adds them to the same list
        /// with an "Error: " prefix.
        /// </summary>
        public static void Log(object _message) { Host.Log.Add(_message == null ? "Null" : _message.ToString()); }
        public static void LogError(object _message) { Host.Log.Add("Error: " + _message); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The folder Load reads: the project's Resources, copied beside the program.</summary>
        public static string Root = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string _path) { return Load(_path, typeof(Object)); }

        /// <summary>A text file loads as a TextAsset, an image as a blank texture of its size, a prefab as an empty asset object, anything else as a blank object of the type asked for.</summary>
        public static Object Load(string _path, Type _type)
        {
            Object o;
            if (s_cache.TryGetValue(_path, out o)) return _type.IsInstanceOfType(o) ? o : null;
            string dir = System.IO.Path.Combine(Root, System.IO.Path.GetDirectoryName(_path));
            string[] files = System.IO.Directory.Exists(dir) ? System.IO.Directory.GetFiles(dir, System.IO.Path.GetFileName(_path) + ".*") : new string[0];
            if (files.Length == 0) return null;
            string file = files[0], ext = System.IO.Path.GetExtension(file);
            if (ext == ".txt") o = new TextAsset { text = System.IO.File.ReadAllText(file) };
            else if (ext == ".png")
            {
                byte[] b = System.IO.File.ReadAllBytes(file);
                // Only the image's size is read, so the texture stays blank, unlike Unity, which
                // loads its pixels.
                o = new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
            }
            else if (ext == ".prefab")
            {
                GameObject go = Host.Asset(new GameObject(System.IO.Path.GetFileName(_path)));
                // A prefab loads as an empty object with no components or children, kept across
                // level loads, whereas Unity loads the prefab's contents.
                go.m_keep = true;
                o = go;
            }
            else o = (Object)Activator.CreateInstance(_type, true);
            o.name = System.IO.Path.GetFileName(_path);
            s_cache[_path] = o;
            return _type.IsInstanceOfType(o) ? o : null;
        }
    }
}
