using UnityEngine;

public class CenterOfMassSetter : MonoBehaviour
{
    public Vector3 m_position;
    // Use this for initialization
    void Start()
    {
        // The offset is in the rigidbody's local space, which the gizmo converts to world space to
        // match.
        rigidbody.centerOfMass = m_position;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position + transform.localToWorldMatrix.MultiplyVector(this.m_position), 1);
    }
}
