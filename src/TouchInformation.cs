using UnityEngine;

/// <summary>
/// One finger on the screen: where it went down and where it is now, in screen pixels with y up.
/// </summary>
public class TouchInformation
{
    public enum ESwipeDirection
    {
        None,
        Left,
        Right,
        Up,
        Down
    }

    public int m_fingerId;
    public Vector2 m_startPosition;
    public Vector2 m_endPosition;

    public TouchInformation(int _fingerId, Vector2 _position)
    {
        m_fingerId = _fingerId;
        m_startPosition = _position;
        m_endPosition = _position;
    }

    /// <summary>A travel of half an inch or more is a swipe along its larger axis.</summary>
    public ESwipeDirection GetSwipeDirection()
    {
        Vector2 travel = m_endPosition - m_startPosition;
        if (travel.magnitude < UIHelpers.Dpi * 0.5f)
        {
            return ESwipeDirection.None;
        }
        if (Mathf.Abs(travel.x) > Mathf.Abs(travel.y))
        {
            return travel.x > 0 ? ESwipeDirection.Right : ESwipeDirection.Left;
        }
        return travel.y > 0 ? ESwipeDirection.Up : ESwipeDirection.Down;
    }

    /// <summary>-1 to 1: the sideways travel since the finger went down, full at half an inch.</summary>
    public float GetHorizontalAxis()
    {
        return Mathf.Clamp((m_endPosition.x - m_startPosition.x) / (UIHelpers.Dpi * 0.5f), -1f, 1f);
    }
}
