/*
 * Orbits the menu camera around a look target. Each menu entry has a pair of angles in degrees in
 * m_positions, and the camera eases toward the selected pair plus a tilt offset. The radius
 * shrinks from 100 to m_radius after the scene starts. Both the up and down arrows advance the
 * shared MainMenu.menuIdx, wrapping at the array length.
 */
using UnityEngine;

public class MainMenuCamera : GameComponent {
	public Vector3 m_lookTarget = Vector3.zero;
	public Vector2[] m_positions;
	public float m_radius = 6;
	public Vector2 m_mouseNatDelta = new Vector2(25, 5);
	
	Vector2 m_currentPosition;
	Vector2 m_targetPosition;
	float m_speed = 6;
	float m_currentRadius = 100;
	
	void Start ()
	{
		// Starts at the kept menu selection; m_positions needs an entry for it, or this throws.
		m_targetPosition = m_positions[MainMenu.menuIdx];
		m_currentRadius = 100;
	}
	
	void Update ()
	{
		if (IsPaused)
			return;
		
		if (m_currentRadius != m_radius)
		{
			m_currentRadius = Mathf.Lerp(m_currentRadius, m_radius, Time.deltaTime*2);
			// Lerp only approaches its target, so the value snaps once within 0.1; after that the
			// inequality check stops running.
			if (Mathf.Abs(m_currentRadius - m_radius) < 0.1f)
				m_currentRadius = m_radius;
		}
		
		Vector2 targetPos = m_targetPosition;
		
		targetPos += new Vector2(Input.acceleration.y*m_mouseNatDelta.y, Input.acceleration.x*m_mouseNatDelta.x);
		m_currentPosition = Vector2.Lerp(m_currentPosition, targetPos, Time.deltaTime*m_speed);
		if (Vector2.Distance(m_currentPosition, m_targetPosition) < 0.1f)
			m_currentPosition = m_targetPosition;
		
		// The y angle drives x through sine, and the x angle drives y through sine and z through
		// cosine. For example, angles (0, 90) give (1, 0, 1) times the radius.
		transform.position = new Vector3(Mathf.Sin((m_currentPosition.y/360f)*(Mathf.PI*2)), Mathf.Sin((m_currentPosition.x/360f)*(Mathf.PI*2)), Mathf.Cos((m_currentPosition.x/360f)*(Mathf.PI*2)))*m_currentRadius;
		
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			OnUpClicked();
		}
		
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			OnUpClicked();
		}  
	}
	
	void OnUpClicked()
	{
		MainMenu.menuIdx++;
		
		MainMenu.menuIdx %= m_positions.Length;
		
		m_targetPosition = m_positions[MainMenu.menuIdx];
	}
	
	void LateUpdate()
	{
		transform.LookAt(m_lookTarget, Vector3.up);
	}
	
	void OnPauseGame(bool _value)
	{
		IsPaused = _value;
	}
	
	void OnGUI()
	{
		if (IsPaused)
			return;
	}
}
