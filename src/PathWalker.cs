/*
 * Moves a rigidbody around a closed loop of path points at a set speed and recolours a mesh when
 * it reaches a point of a different colour. With Bezier smoothing on, OnEnable fetches the
 * smoothed loop from PathRenderer and rescales the start index to it; OnEnable runs before Start,
 * so Start then begins at that rescaled index. FixedUpdate interpolates between the current and
 * next point and steps the index forward or backward with wrap-around. The class also runs in edit
 * mode, where it draws the raw points and their loop as gizmos.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PathWalker : MonoBehaviour {
    public bool m_useBezierPath;

    public List<PathElement> m_pathElements = new List<PathElement>();

    private List<PathElement> m_bezierPathElements = new List<PathElement>();

    public bool m_drawGizmos;
    public bool m_walk;

    public float m_speed;

    public int m_stopElement;

    public ColoredMesh m_coloredMesh;

    public Transform m_pathWalker;

    private int m_curIdx = 0, m_prevColorIdx;
    private int? m_pathStopElement;
    private float m_frag = 0f;
    private Vector3 m_startPosition;

    public float m_calculatedLength;

    // Use this for initialization
    void Start() {
        // A coloured mesh without a Rigidbody cannot be moved here, so walking is switched off and
        // start-up stops with an exception.
        if (m_coloredMesh != null && m_coloredMesh.rigidbody == null) {
            m_walk = false;
            throw new System.Exception("m_coloredMesh needs Rigidbody Component to work!");
        }

        m_curIdx = m_stopElement;

        if (m_coloredMesh != null) {
            m_coloredMesh.ColorThisMesh(curElement.m_color);
        }
    }

    void OnEnable() {
        if (m_useBezierPath) {
            m_bezierPathElements = PathRenderer.GenerateBezierFromPathElements(m_pathElements, false);
            if (Application.isPlaying) {
                // Scales a raw-path index to the smoothed list, e.g. stop 2 of 4 with 32 smoothed
                // points gives 16. Only while playing, so in edit mode m_stopElement stays a
                // raw-path index. The raw index is kept, so enabling again scales it only once.
                m_pathStopElement = m_pathStopElement ?? m_stopElement;
                m_stopElement = (int)((float)m_pathStopElement.Value / m_pathElements.Count * m_bezierPathElements.Count);
                m_curIdx = m_stopElement;
            }
        }
    }

    int prevIdx {
        get {
            if (m_useBezierPath) {
                // Steps back with wrap-around, e.g. index 0 of 32 points gives 31.
                return (m_curIdx + m_bezierPathElements.Count - 1) % m_bezierPathElements.Count;
            }
            return (m_curIdx + m_pathElements.Count - 1) % m_pathElements.Count;
        }
    }

    int nextIdx {
        get {
            if (m_useBezierPath) {
                return (m_curIdx + 1) % m_bezierPathElements.Count;
            }
            return (m_curIdx + 1) % m_pathElements.Count;
        }
    }

    PathElement curElement {
        get {
            if (m_useBezierPath) {
                return m_bezierPathElements[m_curIdx];
            }
            return m_pathElements[m_curIdx];
        }
    }

    PathElement nextElement {
        get {
            if (m_useBezierPath) {
                return m_bezierPathElements[nextIdx];
            }
            return m_pathElements[nextIdx];
        }
    }

    void FixedUpdate() {
        if (Application.isPlaying) {
            if (m_walk) {
                if (m_pathWalker != null) {
                    // Path points are relative to this object's position, so moving this object
                    // moves the whole path.
                    m_pathWalker.rigidbody.MovePosition(transform.position + Vector3.Lerp(curElement.m_position, nextElement.m_position, m_frag));
                }
                else {
                    m_coloredMesh.rigidbody.MovePosition(transform.position + Vector3.Lerp(curElement.m_position, nextElement.m_position, m_frag));
                }

                // Dividing by the segment length makes m_speed a distance per second, e.g. speed 2
                // on a 4-unit segment adds 0.5 per second; otherwise short segments would take as
                // long as long ones.
                m_frag += Time.deltaTime * m_speed / Vector3.Distance(curElement.m_position, nextElement.m_position);

                // Only a negative m_speed drives m_frag below zero; the walker then moves to the
                // previous point and keeps the leftover fraction, e.g. -0.1 becomes 0.9.
                if (m_frag < 0f) {
                    m_prevColorIdx = curElement.m_color;
                    m_frag = 1f + m_frag;
                    m_curIdx = prevIdx;

                    if (m_coloredMesh != null && m_prevColorIdx != curElement.m_color) {
                        m_coloredMesh.ColorThisMesh(curElement.m_color);
                    }
                }
                // Subtracting 1 instead of resetting to 0 keeps the overshoot, so movement stays
                // even across points; the mesh is recoloured only when the new point's colour
                // differs from the old one.
                if (m_frag >= 1f) {
                    m_prevColorIdx = curElement.m_color;
                    m_frag -= 1f;
                    m_curIdx = nextIdx;

                    if (m_coloredMesh != null && m_prevColorIdx != curElement.m_color) {
                        m_coloredMesh.ColorThisMesh(curElement.m_color);
                    }
                }
            }
        }
    }

    void OnDrawGizmos() {
        if (m_drawGizmos) {
            for (int i = 0; i < m_pathElements.Count; i++) {
                // Gizmos show the raw points, not the smoothed ones, each tinted by its colour
                // index.
                Gizmos.color = MaterialProvider.instance.GetColorForIndex(m_pathElements[i].m_color);
                Gizmos.DrawCube(transform.position + m_pathElements[i].m_position, Vector3.one * 0.5f);

                if (m_pathElements.Count > 1) {
                    Gizmos.DrawLine(transform.position + m_pathElements[i].m_position, transform.position + m_pathElements[(i + 1) % m_pathElements.Count].m_position);
                }
            }
        }
    }
}
