/*
 * A trigger zone that pushes the player along its current heading for m_duration seconds after it
 * enters moving roughly in m_direction.
 */
using UnityEngine;

public class PlayerSpeedUp : GameComponent
{
    public float m_acceleration = 5;
    public Vector3 m_direction = Vector3.right;
    public float m_duration = 1;
    bool m_active;
    float m_activeTime;
    void Start()
    {
        collider.isTrigger = true;
    }

    void Update()
    {
        if(m_active)
        {
            // Adds Time.deltaTime * m_acceleration of velocity per frame along the normalized
            // velocity. The total is about m_acceleration * m_duration, which is 5 units/s for the
            // defaults.
            GPlayer.PlayerController.rigidbody.AddForce(Vector3.Normalize(GPlayer.PlayerController.rigidbody.velocity) * m_acceleration * Time.deltaTime, ForceMode.VelocityChange);

            if(Time.time - m_activeTime > m_duration)
            {
                m_active = false;
            }
        }
    }

    void OnTriggerEnter(Collider _c)
    {
        if(_c.gameObject.tag == "Player")
        {
            // Entry counts only if the velocity is within 90 degrees of m_direction; entering
            // against it does nothing.
            if(Vector3.Angle(GPlayer.PlayerController.rigidbody.velocity, m_direction) < 90.0f)
            {
                Debug.Log("accelerate");
                m_active = true;
                m_activeTime = Time.time;
            }
        }
    }

    BoxCollider bCollider { get { return collider as BoxCollider; } }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawCube(transform.position + bCollider.center, bCollider.size);

        Gizmos.color = Color.black;
        Gizmos.DrawLine(transform.position, transform.position + m_direction);
    }
}
