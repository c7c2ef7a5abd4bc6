/*
 * While m_run is set, follows the player with a damped position and a damped, clamped look
 * rotation. The offset's z is read from GCamera.cameraDistance after the move, so a distance
 * change applies from the next frame.
 */
using UnityEngine;

public class MarbelousCamera : GameComponent {
	public Transform m_playerTransform;
	public Vector3 m_CameraOffset;
	public float m_damping;
	public bool m_run; 
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		if (!m_run)
			return;
		
		if (m_playerTransform != null)
		{
			transform.position = Vector3.Lerp(transform.position, m_playerTransform.position + m_CameraOffset, Time.deltaTime*m_damping);
			Quaternion lookRotation = Quaternion.LookRotation((m_playerTransform.position + GCamera.cameraTargetOffset)-transform.position);
			lookRotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime*m_damping);
			Vector3 eulerLook = lookRotation.eulerAngles;
			// Yaw stays within 170 to 190 degrees, so the camera looks roughly along world -z.
			eulerLook.y = Mathf.Clamp(eulerLook.y, 180 - 10, 180 + 10);
			// eulerAngles returns 0..360, so a slight upward pitch near 359 is taken as negative
			// and clamps to 5, not 25.
			if (eulerLook.x > 180) eulerLook.x -= 360;
			eulerLook.x = Mathf.Clamp(eulerLook.x, 15 - 10, 15 + 10);
			transform.rotation = Quaternion.Euler(eulerLook);
		}

		m_CameraOffset.z = GCamera.cameraDistance;
	}
}
