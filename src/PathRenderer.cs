/*
 * Draws a closed path as one mesh: the walker's raw points are smoothed into a Bezier curve, each
 * consecutive pair of curve points becomes a PathEdge quad, and the quads are merged into this
 * object's MeshFilter. The mesh is built once, in Start, which also adds the MeshRenderer and
 * MeshFilter components; Update does nothing. Static helpers let PathWalker obtain the same
 * smoothed points, each paired with the colour of the raw element its curve starts from. Paths
 * with fewer than three points skip smoothing and use the raw points.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathRenderer : GameComponent {

    private const int kSegmentsPerCurve = 8;

    public PathWalker m_pathWalker;

    public float m_diameter = 1f;
    public float m_zOffset = -2f;

    public Material m_rendererMaterial;

    MeshRenderer m_meshRenderer;
    MeshFilter m_meshFilter;

    public bool m_invertNormals;

    List<PathEdge> m_edges = new List<PathEdge>();

    int m_updateCnt = 0;

    Vector3[] m_pathElements;
    BezierPath m_bezierPath;

    // Use this for initialization
    void Start() {
        m_meshRenderer = gameObject.AddComponent<MeshRenderer>();
        m_meshRenderer.sharedMaterial = m_rendererMaterial;

        m_meshFilter = gameObject.AddComponent<MeshFilter>();

        UpdatePathElements();
    }

    void UpdatePathElements() {
        m_pathElements = GetSmoothedPositions(m_pathWalker.m_pathElements);
        GeneratePathEdges(m_pathElements);
        CombineMeshes();
    }

    public static List<PathElement> GenerateBezierFromPathElements(List<PathElement> _elements) {
        return GenerateBezierFromPathElements(_elements, true);
    }

    /// <summary>
    /// Each smoothed position takes the colour at the same index, so the colour array must be at
    /// least as long as the position array.
    /// </summary>
    public static List<PathElement> GenerateBezierFromPathElements(List<PathElement> _elements, bool _forRenderer) {
        Vector3[] positions = GetSmoothedPositions(_elements);
        int[] colors = GetSmoothedColorsForPositions(_elements);

        List<PathElement> newElements = new List<PathElement>();

        int count = positions.Length;

        // The walker drops the final point of a smoothed path, which closes the loop back at the
        // start; it wraps by index instead.
        if (!_forRenderer && _elements.Count >= 3)
            count--;

        for (int i = 0; i < count; i++) {
            PathElement e = new PathElement();
            e.m_color = colors[i];
            e.m_position = positions[i];
            newElements.Add(e);
        }

        return newElements;
    }

    static int[] GetSmoothedColorsForPositions(List<PathElement> _elements) {
        if (_elements.Count < 3) {
            int[] returnValues = new int[_elements.Count];

            for (int i = 0; i < _elements.Count; i++) {
                returnValues[i] = _elements[i].m_color;
            }

            return returnValues;
        }

        // Three or more elements give kSegmentsPerCurve colours per element plus one, e.g. 4
        // elements give 33 entries: indices 0-7 take element 0's colour, 8-15 element 1's, and so
        // on.
        int[] data = new int[_elements.Count * kSegmentsPerCurve + 1];

        for (int i = 0; i < _elements.Count; i++) {
            for (int j = 0; j < kSegmentsPerCurve; j++) {
                data[i * kSegmentsPerCurve + j] = _elements[i].m_color;
            }
        }

        data[_elements.Count * kSegmentsPerCurve] = _elements[0].m_color; // repeat first color at seam of path

        return data;
    }

    static Vector3[] GetSmoothedPositions(List<PathElement> _elements) {
        BezierPath bezierPath = new BezierPath();

        List<Vector3> vecs = new List<Vector3>();

        // Fewer than three points are returned unchanged, with no curve fitted.
        if (_elements.Count < 3) {
            for (int i = 0; i < _elements.Count; i++) {
                vecs.Add(_elements[i].m_position);
            }

            return vecs.ToArray();
        }

        // Control points come in threes per element: an incoming handle, the point itself and an
        // outgoing handle. Handles lie along the line from the next element to the previous one,
        // at a tenth of the distance between those two neighbours, so the curve passes through
        // each point with a tangent parallel to that line.
        Vector3 pos1 = _elements[1].m_position;
        Vector3 pos2 = _elements[(_elements.Count - 1) % _elements.Count].m_position;

        Vector3 nn = Vector3.Normalize(pos2 - pos1);

        // Element 0 opens with only its point and outgoing handle; its incoming handle and a
        // closing point just beside it are appended after the loop, so n elements give 3n+1
        // control points.
        vecs.Add(_elements[0].m_position);
        vecs.Add(_elements[0].m_position - nn * (Vector3.Distance(pos1, pos2) * 0.1f));

        for (int i = 1; i < _elements.Count; i++) {
            pos1 = _elements[(i + 1) % _elements.Count].m_position;
            pos2 = _elements[(i - 1 + _elements.Count) % _elements.Count].m_position;

            nn = Vector3.Normalize(pos2 - pos1);

            vecs.Add(_elements[i].m_position + nn * (Vector3.Distance(pos1, pos2) * 0.1f));
            vecs.Add(_elements[i].m_position);
            vecs.Add(_elements[i].m_position - nn * (Vector3.Distance(pos1, pos2) * 0.1f));
        }

        pos1 = _elements[1].m_position;
        pos2 = _elements[(_elements.Count - 1) % _elements.Count].m_position;
        nn = Vector3.Normalize(pos2 - pos1);

        vecs.Add(_elements[0].m_position + nn * (Vector3.Distance(pos1, pos2) * 0.1f));
        vecs.Add(_elements[0].m_position + nn * (Vector3.Distance(pos1, pos2) * 0.01f)); // closing path

        bezierPath.SEGMENTS_PER_CURVE = kSegmentsPerCurve;
        bezierPath.SetControlPoints(vecs);
        return bezierPath.GetDrawingPoints(BezierInterpolationMode.Mode0).ToArray();
    }

    /// <summary>
    /// Old edges release their meshes before new ones are made, so repeated rebuilds do not pile up
    /// Mesh objects.
    /// </summary>
    void GeneratePathEdges(Vector3[] _elements) {
        while (m_edges.Count > 0) {
            m_edges[0].Destroy();
            m_edges.RemoveAt(0);
        }

        if (_elements.Length < 2)
            return;

        // Two points form one open edge whose corners use its own normal at both ends.
        if (_elements.Length == 2) {
            PathEdge edge = new PathEdge(_elements[0] + transform.position, _elements[1] + transform.position);
            edge.Diameter = m_diameter;
            edge.ZOffset = m_zOffset;
            edge.GenerateMeshData(m_invertNormals);
            m_edges.Add(edge);
        }

        // Three or more points form a closed loop: edge i runs from point i to point i+1 and the
        // last edge wraps back to point 0. Points are shifted into world space here and brought
        // back to local space in CombineMeshes.
        if (_elements.Length > 2) {
            for (int i = 0; i < _elements.Length; i++) {
                PathEdge edge = new PathEdge(_elements[i] + transform.position, _elements[(i + 1) % _elements.Length] + transform.position);
                edge.Diameter = m_diameter;
                edge.ZOffset = m_zOffset;
                m_edges.Add(edge);
            }

            // Meshes are generated only after every edge exists, because each edge needs both
            // neighbours' normals, wrapping at the ends, e.g. with 5 edges edge 0 uses edges 4 and
            // 1.
            for (int i = 0; i < m_edges.Count; i++) {
                PathEdge prev = m_edges[(i - 1 + m_edges.Count) % m_edges.Count];
                PathEdge next = m_edges[(i + 1 + m_edges.Count) % m_edges.Count];
                m_edges[i].GenerateMeshData(prev.Normal, next.Normal, m_invertNormals);
            }
        }
    }

    void CombineMeshes() {
        CombineInstance[] combines = new CombineInstance[m_edges.Count];

        for (int i = 0; i < combines.Length; i++) {
            combines[i].mesh = m_edges[i].MeshData;
            // The edges hold world-space vertices, so this matrix maps them back into the object's
            // local space.
            combines[i].transform = transform.worldToLocalMatrix;
        }

        // The previous combined mesh is destroyed before a fresh one replaces it.
        if (m_meshFilter.mesh != null) {
            Destroy(m_meshFilter.mesh);
        }

        m_meshFilter.mesh = new Mesh();

        // Merging everything into one submesh lets the single shared material draw the whole
        // strip.
        m_meshFilter.mesh.CombineMeshes(combines, true, true);
    }

    void Update() {
    }

    void  OnDrawGizmos() {
        foreach (PathEdge e in m_edges)
            e.DrawGizmos();
    }
}
