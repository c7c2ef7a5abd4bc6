/*
 * Builds one flat quad per straight path segment, lying in a plane offset along z, for a renderer
 * to merge into a single strip. A PathEdge takes its two end points at construction and derives a
 * unit tangent and an in-plane normal from them. Diameter and ZOffset must be set before
 * GenerateMeshData, which uses them to place the four corners; passing the neighbouring edges'
 * normals lets corners line up at joints. Each call replaces MeshData with a new Mesh, and Destroy
 * releases the current one.
 */
using UnityEngine;

public class PathEdge {
    public float ZOffset {
        get;
        set;
    }

    public float Diameter {
        get;
        set;
    }

    public Vector3 Normal {
        get { 
            return m_normal;
        }
    }

    public Mesh MeshData {
        get; private set;
    }

    Vector3 m_pos1;
    Vector3 m_pos2;

    Vector3 m_normal;
    Vector3 m_tangent;

    PathEdge m_next;
    PathEdge m_previous;
    Vector3 m_vertices;

    public PathEdge(Vector3 _pos1, Vector3 _pos2) {
        m_pos1 = _pos1;
        m_pos2 = _pos2;

        m_tangent = GetTangent(_pos1, _pos2);
        m_normal = GetNormal(_pos1, _pos2);
    }

    public void Destroy() {
        if (MeshData != null) {
            Object.Destroy(MeshData);
        }
    }

    public static Vector3 GetTangent(Vector3 _pos1, Vector3 _pos2) {
        return Vector3.Normalize(_pos2 - _pos1);
    }

    /// <summary>
    /// Rotating the tangent 90 degrees about z gives the perpendicular within the path's plane,
    /// e.g. tangent (1,0,0) becomes normal (0,1,0).
    /// </summary>
    public static Vector3 GetNormal(Vector3 _pos1, Vector3 _pos2) {
        return Quaternion.Euler(new Vector3(0f, 0f, 90f)) * GetTangent(_pos1, _pos2);
    }

    public void GenerateMeshData(bool _invertedNormals) {
        GenerateMeshData(m_normal, m_normal, _invertedNormals);
    }

    public void GenerateMeshData(Vector3 _prevNormal, Vector3 _nextNormal, bool _invertedNormals) {
        Vector3[] verts = new Vector3[4];
        // Each end's offset averages this normal with the neighbouring one so adjacent quads meet.
        // With equal normals the offset is Diameter/2, so the strip is Diameter wide.
        Vector3 _dir = (m_normal * Diameter + _prevNormal * Diameter) / 4;
        // Corners 0 and 1 sit on either side of the start point, and 3 and 2 on either side of the
        // end point, so indices 0-1-2-3 run around the quad's rim.
        verts[0] = m_pos1 + _dir + new Vector3(0f, 0f, ZOffset);
        verts[1] = m_pos1 - _dir + new Vector3(0f, 0f, ZOffset);
        _dir = (m_normal * Diameter + _nextNormal * Diameter) / 4;
        verts[2] = m_pos2 - _dir + new Vector3(0f, 0f, ZOffset);
        verts[3] = m_pos2 + _dir + new Vector3(0f, 0f, ZOffset);

        Mesh nm = new Mesh();

        nm.vertices = verts;
        // Both branches build the same two triangles but wind them in opposite directions, which
        // flips the face that renders.
        if (_invertedNormals) {
            nm.triangles = new int[] {
                0, 1, 2,
                2, 3, 0
            };
        }
        else {
            nm.triangles = new int[] {
                2, 1, 0,
                0, 3, 2
            };
        }
        nm.uv = new Vector2[] {
            new Vector2(0f, 0f),
            new Vector2(0f, 1f),
            new Vector2(1f, 1f),
            new Vector2(1f, 0f),
        };
        // Every vertex normal points along negative z, whichever winding was chosen above.
        nm.normals = new Vector3[] {
            Vector3.back,
            Vector3.back,
            Vector3.back,
            Vector3.back,
        };
        nm.RecalculateBounds();
        MeshData = nm;
    }

    public void DrawGizmos() {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(m_pos1, m_pos1 + m_tangent);
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(m_pos1, m_pos1 + m_normal);
    }
}

[System.Serializable]
public class PathElement {
    public Vector3 m_position;
    public int m_color;
}
