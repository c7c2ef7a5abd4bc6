using UnityEngine;

/// <summary>
/// Turns its object smoothly to look at the target.
/// </summary>
public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float damping = 6f;

    void LateUpdate()
    {
        if (target != null)
        {
            Quaternion look = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * damping);
        }
    }
}
