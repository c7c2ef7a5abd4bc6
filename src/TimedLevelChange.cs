/*
 * Loads a level m_timeOffset seconds after Start, then removes itself so the load is requested
 * only once.
 */
using UnityEngine;

public class TimedLevelChange : GameComponent {
	private float m_startTime;
	public float m_timeOffset = 40;
	public int m_levelIdx = 4;
	
	void Start () {
		m_startTime = Time.time;
	}
	
	void Update () {
		if(Time.time - m_startTime > m_timeOffset) {
			GLevels.LoadLevel(m_levelIdx);
			Destroy(this);
		}
	}
}
