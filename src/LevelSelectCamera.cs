/*
 * Each frame, eases the camera toward a fixed position shifted by device tilt, at rate m_speed,
 * and keeps it aimed at a fixed point.
 */
using UnityEngine;

public class LevelSelectCamera : MonoBehaviour {
	public Vector3 m_cameraPosition;
	public Vector3 m_cameraLookAt;
	public Vector3 m_currentPosition;
	public Vector2 m_mouseNatDelta = new Vector2(4, 4);
	public float m_desktopNatDamping = 2.0f;
	public float m_speed = 10;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 targetPos = m_cameraPosition;
		
		// Accelerometer y shifts the x position and accelerometer x shifts the y position, each
		// scaled by the matching m_mouseNatDelta component.
		targetPos += new Vector3(Input.acceleration.y*m_mouseNatDelta.y, Input.acceleration.x*m_mouseNatDelta.x, 0);
		
		m_currentPosition = Vector3.Lerp(m_currentPosition, targetPos, Time.deltaTime*m_speed);
		transform.position = m_currentPosition;
		transform.LookAt(m_cameraLookAt);
	}
	
	
}
