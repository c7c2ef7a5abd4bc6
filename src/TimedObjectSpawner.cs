/*
 * After m_timeOffset seconds, spawns one random prefab from m_objects at this position, using the
 * set rotation and scale. The spawned object gets a rigidbody, a velocity component and a
 * five-second lifetime, and this component then removes itself so it spawns only once.
 */
using UnityEngine;

public class TimedObjectSpawner : MonoBehaviour {
	public float m_timeOffset;
	public Transform[] m_objects;
	public Vector3 m_scale = Vector3.one * 0.2f;
	public bool m_randomizeRotation = true;
	
	public Vector3 m_rotation;
	public Vector3 m_velocity = Vector3.down*90;
	private float m_startTime;
	
	void Start () {
		if(m_randomizeRotation) {
			// Each axis gets a random angle from 0 to 360 degrees, replacing any rotation set in
			// the editor.
			m_rotation.x = 360*Random.value;
			m_rotation.y = 360*Random.value;
			m_rotation.z = 360*Random.value;
		}

		m_startTime = Time.time;
	}
	
	void Update () {
		if(Time.time - m_startTime > m_timeOffset) {
			// Random.Range with ints gives an index in 0..Length-1; an empty array makes this
			// throw.
			Transform o = Instantiate(m_objects[Random.Range(0, m_objects.Length)]) as Transform;
			o.rotation = Quaternion.Euler(m_rotation);
			o.position = transform.position;
			o.localScale = m_scale;
			o.gameObject.AddComponent<Rigidbody>();
			AVelocityRigidbody av = o.gameObject.AddComponent<AVelocityRigidbody>();
			av.m_velocity = m_velocity;
			av.m_angularVelocity = new Vector3(Random.value, Random.value, Random.value);
			
			TimedAutoDestroy ad = o.gameObject.AddComponent<TimedAutoDestroy>();
			ad.m_timeToLive = 5;
			Destroy(this);
		}
	}
}
