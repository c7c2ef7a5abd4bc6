/*
 * Each physics step, redraws a line renderer as a jagged spark from this object to m_target, which
 * is the player when m_toPlayer is set. The line has m_subdivisionCount + 1 vertices.
 */
using UnityEngine;

public class SparkTargetLine : GameComponent {
	public Transform m_target = null;
	private LineRenderer m_lineRenderer;
	public int m_subdivisionCount = 10;
	public float m_randomization = 1.0f;
	public bool m_toPlayer = false;
	
	private void Start () {
		if(m_toPlayer) {
			m_target = GPlayer.PlayerTransform;
		}
		
		m_lineRenderer = gameObject.GetComponent<LineRenderer>();
	}
	
	private void FixedUpdate () {
		// The vertex count is set every step, so changing m_subdivisionCount at runtime resizes
		// the line.
		m_lineRenderer.SetVertexCount(m_subdivisionCount + 1);
		m_lineRenderer.SetPosition(0, GetPosition(0));
		for(int i = 1; i < m_subdivisionCount; i++){
			m_lineRenderer.SetPosition(i, GetPosition(i));
		}
		
		m_lineRenderer.SetPosition(m_subdivisionCount, GetPosition(m_subdivisionCount));
	}
	
	private Vector3 GetPosition(int _i) {
		Vector3 pos = Vector3.Lerp(transform.position, m_target.position, (float)_i / m_subdivisionCount);
		// Jitter shrinks linearly towards the target. With 10 subdivisions and randomization 1,
		// vertex 5 sits halfway and each axis moves up to 0.25 either way; the last vertex lands
		// exactly on the target.
		float rand = m_randomization * (1.0f - (float)_i / m_subdivisionCount);
		pos.x += Random.value * rand  - rand / 2.0f;
		pos.y += Random.value * rand  - rand / 2.0f;
		pos.z += Random.value * rand  - rand / 2.0f;
		
		return pos;
	}
}
