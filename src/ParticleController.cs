using UnityEngine;

/// <summary>
/// An effect on the ball (the beam in the gate): its renderer shows while m_FXEnabled is set.
/// </summary>
public class ParticleController : MonoBehaviour
{
    public bool m_FXEnabled;

    void Update()
    {
        GetComponent<MeshRenderer>().enabled = m_FXEnabled;
    }
}
