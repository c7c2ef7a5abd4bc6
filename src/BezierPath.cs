using UnityEngine;
using System.Collections.Generic;

public enum BezierInterpolationMode
{
    Mode0
}

/// <summary>
/// Cubic Bézier curves through control points, every third point an anchor.
/// </summary>
public class BezierPath
{
    public int SEGMENTS_PER_CURVE = 10;

    List<Vector3> m_controlPoints = new List<Vector3>();

    public void SetControlPoints(List<Vector3> _points)
    {
        m_controlPoints = new List<Vector3>(_points);
    }

    /// <summary>SEGMENTS_PER_CURVE points a curve, from its first anchor on, then the last anchor.</summary>
    public List<Vector3> GetDrawingPoints(BezierInterpolationMode _mode)
    {
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i + 3 < m_controlPoints.Count; i += 3)
        {
            for (int j = 0; j < SEGMENTS_PER_CURVE; j++)
            {
                float t = (float)j / SEGMENTS_PER_CURVE, u = 1f - t;
                points.Add(m_controlPoints[i] * (u * u * u) + m_controlPoints[i + 1] * (3f * u * u * t) + m_controlPoints[i + 2] * (3f * u * t * t) + m_controlPoints[i + 3] * (t * t * t));
            }
        }
        if (m_controlPoints.Count > 0)
        {
            points.Add(m_controlPoints[m_controlPoints.Count - 1]);
        }
        return points;
    }
}
