using UnityEngine;

/// <summary>
/// Destroys its object m_timeToLive seconds after it starts.
/// </summary>
public class TimedAutoDestroy : MonoBehaviour
{
    public float m_timeToLive = 1f;
    float m_startTime;

    void Start()
    {
        m_startTime = Time.time;
    }

    void Update()
    {
        if (Time.time - m_startTime > m_timeToLive)
        {
            Destroy(gameObject);
        }
    }
}
