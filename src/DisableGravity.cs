/*
 * Forces a rigidbody's gravity flag to m_enableGravity every frame. With m_usePlayer, Start swaps
 * the target for the player's rigidbody once.
 */
using UnityEngine;

public class DisableGravity : GameComponent {
	public Rigidbody m_target;
	public bool m_usePlayer = false;
	public bool m_enableGravity = false;
	
	private void Start () {
		if(m_usePlayer) {
			m_target = GPlayer.PlayerTransform.rigidbody;
		}
	}
	
	private void Update () {
		m_target.useGravity = m_enableGravity;
	}
}
