/*
 * Waits m_delay seconds after Start, then attaches one trail instance to the player at its origin.
 * It then removes this component so the trail is created only once.
 */
using UnityEngine;

public class PlayerTrailCreator : GameComponent
{
    public Transform m_trailObject;
    float m_startTime;
    public float m_delay = 5;
    void Start()
    {

        m_startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {

        if (Time.time > m_startTime + m_delay)
        {
            Transform t;
            t = Instantiate(m_trailObject) as Transform;
            t.parent = GPlayer.PlayerTransform;
            t.localPosition = Vector3.zero;
            Destroy(this);
        }

    }


}
