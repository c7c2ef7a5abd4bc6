using UnityEngine;

/// <summary>
/// Gives its object's rigidbody a velocity and an angular velocity when it starts.
/// </summary>
public class AVelocityRigidbody : MonoBehaviour
{
    public Vector3 m_velocity;
    public Vector3 m_angularVelocity;

    void Start()
    {
        rigidbody.velocity = m_velocity;
        rigidbody.angularVelocity = m_angularVelocity;
    }
}
