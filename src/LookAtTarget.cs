using UnityEngine;

public class LookAtTarget : MonoBehaviour {
	public Transform m_target;
	public Vector3 m_anglesOffset;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(m_target);
		// The offset is applied after LookAt, so it rotates relative to the facing direction.
		transform.Rotate(m_anglesOffset);
	}
}
