using UnityEngine;

public class ConstMover : MonoBehaviour
{
    public Vector3 m_direction;
    public float m_speed;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {        
        // Moves the transform directly, ignoring any physics, at m_speed units per second.
        transform.position += m_direction * m_speed * Time.deltaTime;
	}
}
