// Stand-in for the engine's rendering, sound and animation types (UnityEngine): they hold their
// values and draw or play nothing. Camera.ScreenPointToRay is computed for a perspective camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float nearClipPlane = 0.3f;
        internal float m_fieldOfView = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.SceneObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 _position)
        {
            float t = (float)Math.Tan(m_fieldOfView * Mathf.Deg2Rad / 2);
            float x = (_position.x / Screen.width * 2 - 1) * t * Screen.width / Screen.height;
            float y = (_position.y / Screen.height * 2 - 1) * t;
            // The ray starts at the camera's position here, while Unity's starts on the near clip
            // plane; nearClipPlane is not read.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1;
    }

    public class Material : Object
    {
        internal Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        public Color GetColor(string _property) { Color c; return m_colors.TryGetValue(_property, out c) ? c : Color.white; }
        public void SetColor(string _property, Color _color) { m_colors[_property] = _color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_material;
        public Material sharedMaterial;
        /// <summary>The renderer's own copy of its shared material, made when first asked for.</summary>
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material();
                    if (sharedMaterial != null) m_material.m_colors = new Dictionary<string, Color>(sharedMaterial.m_colors);
                    sharedMaterial = m_material;
                }
                return m_material;
            }
            set { m_material = sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        /// <summary>
        /// Does nothing here; Unity recomputes the mesh's bounds from its vertices.
        /// </summary>
        public void RecalculateBounds() { }
        /// <summary>
        /// _mergeSubMeshes is ignored, and every triangle goes into one list, while Unity keeps one
        /// submesh per instance when it is false.
        /// </summary>
        public void CombineMeshes(CombineInstance[] _combine, bool _mergeSubMeshes, bool _useMatrices)
        {
            List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
            List<int> t = new List<int>();
            List<Vector2> u = new List<Vector2>();
            foreach (CombineInstance c in _combine)
            {
                t.AddRange(c.mesh.triangles.Select(i => i + v.Count));
                v.AddRange(c.mesh.vertices.Select(p => _useMatrices ? c.transform.MultiplyPoint3x4(p) : p));
                n.AddRange(c.mesh.normals.Select(p => _useMatrices ? c.transform.MultiplyVector(p) : p));
                u.AddRange(c.mesh.uv);
            }
            vertices = v.ToArray(); normals = n.ToArray(); triangles = t.ToArray(); uv = u.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] m_positions = new Vector3[0];
        public void SetVertexCount(int _count) { Array.Resize(ref m_positions, _count); }
        public void SetPosition(int _index, Vector3 _position) { m_positions[_index] = _position; }
    }

    public class AnimationClip : Object { }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        internal AnimationClip m_playing;
        public void Play() { m_playing = clip; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        internal int m_plays;
        public void Play() { m_plays++; }
    }

    public enum FogMode { Linear, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static Color ambientLight, fogColor;
        public static bool fog;
        public static float fogDensity, fogStartDistance, fogEndDistance;
        public static FogMode fogMode;
        public static Material skybox;
    }

    public static class QualitySettings
    {
        internal static int s_level;
        public static void SetQualityLevel(int _level) { s_level = _level; }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 _from, Vector3 _to) { }
        public static void DrawRay(Ray _ray) { }
        public static void DrawCube(Vector3 _center, Vector3 _size) { }
        public static void DrawWireCube(Vector3 _center, Vector3 _size) { }
        public static void DrawSphere(Vector3 _center, float _radius) { }
        public static void DrawWireSphere(Vector3 _center, float _radius) { }
    }

    public class Texture : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        internal Texture(int _width, int _height) { width = _width; height = _height; }
    }

    public class Texture2D : Texture
    {
        internal Color[] m_pixels;
        public Texture2D(int _width, int _height) : base(_width, _height) { }
        /// <summary>The pixels are made on the first write, so loaded images hold none.</summary>
        public void SetPixel(int _x, int _y, Color _color)
        {
            if (m_pixels == null) m_pixels = new Color[width * height];
            m_pixels[_y * width + _x] = _color;
        }
        public void Apply() { }
    }
}
