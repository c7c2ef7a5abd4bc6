/*
 * Reports a kill to the game logic when the player leaves a box, then eases the player's diameter
 * back to 1 over time. OnPlayerDied is called from outside: it moves the player to a given
 * position, stops all motion, resets the diameter and counts the death.
 */
using UnityEngine;

public class LevelLeaveDetector : GameComponent {
	public Transform m_player;
	public Bounds m_bounds = new Bounds(Vector3.zero, new Vector3(30, 30, 30));
	public Vector3 m_returnPosition = new Vector3(6, 5, 22);
	
	private bool m_animatePlayerDied;
	
	void Start ()
	{
		// try to find player in the scene
		PlayerController2 c = FindObjectOfType(typeof(PlayerController2)) as PlayerController2;
		GLogic.RegisterLevelLeaveDetector(this);
		if (c != null)
		{
			m_player = c.transform;	
		}
	}
	
	void Update ()
	{
		if (m_player == null)
		{
			return;	
		}
		
		// This runs on every frame the player stays outside the bounds, so each such frame calls
		// OnPlayerKilled.
		if (!m_bounds.Contains(m_player.transform.position))
		{
			m_animatePlayerDied = true;
			
			GLogic.OnPlayerKilled();
		}
		
		if (m_animatePlayerDied)
		{
			GPlayer.PlayerController.SetDiameter(Mathf.Lerp(GPlayer.PlayerController.GetDiameter(), 1f, Time.deltaTime * 6f));	
			if (Mathf.Abs(GPlayer.PlayerController.GetDiameter() - 1f) < 0.01f)
			{
				GPlayer.PlayerController.SetDiameter(1f);
				m_animatePlayerDied = false;
			}
		}
	}
	
	public void OnPlayerDied(Vector3 _returnPosition)
	{
		GPlayer.PlayerController.transform.position = _returnPosition;
		GPlayer.PlayerController.rigidbody.velocity = Vector3.zero;
		GPlayer.PlayerController.rigidbody.angularVelocity = Vector3.zero;
		GPlayer.PlayerController.SetDiameter(1f);
		
		Game.instance.NotePlayerDeath();
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawWireCube(m_bounds.center, m_bounds.size);
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(m_returnPosition, Vector3.one);
	}
}
