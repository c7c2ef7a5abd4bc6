/*
 * Pushes a rigidbody along m_direction with m_strength on every physics step, using the chosen
 * ForceMode. With m_usePlayer, Start swaps the target for the player's rigidbody.
 */
using UnityEngine;

public class ObjectConstantForce : GameComponent {
	public Vector3 m_direction = Vector3.up;
	public float m_strength = 1.0f;
	public ForceMode m_mode;
	
	public Rigidbody m_target;
	public bool m_usePlayer = false;
	
	private void Start () {
		if(m_usePlayer) {
			m_target = GPlayer.PlayerTransform.rigidbody;
		}
	}
	
	private void FixedUpdate () {
		// The force is scaled by the step time, so m_strength acts as an amount per second rather
		// than per step.
		m_target.AddForce(m_direction * m_strength * Time.deltaTime, m_mode);
	}
}
