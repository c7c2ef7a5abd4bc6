using UnityEngine;

public class SmoothCopyRotation : MonoBehaviour {
    public Transform m_copyFrom;
    public float m_speed = 2; 
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
        // Eases toward the source rotation each frame at a rate set by m_speed times frame time.
        transform.rotation = Quaternion.Slerp(transform.rotation, m_copyFrom.rotation, Time.deltaTime * m_speed);
	}
}
