/*
 * Every m_spawnFrequency seconds, spawns a child copy of a prefab at this position. If the copy
 * has a rigidbody it is launched, and each copy gets a TimedAutoDestroy with m_spawnTTL.
 */
using UnityEngine;

public class SonicSpawner : GameComponent
{
    private float m_lastSpawnTime = 0;
    public bool m_spawnUseGravity = true;
    public Vector3 m_spawnDirection;
    public float m_spawnTension;
    public Transform m_spawnObject;
    public Vector3 m_initialAngularVelocity;
    public float m_spawnFrequency;
    public float m_spawnTTL;

    void Start()
    {

    }

    void Update()
    {
        // m_spawnFrequency acts as an interval, with at most one spawn per frame; the first spawn
        // comes once Time.time passes it.
        if (m_lastSpawnTime + m_spawnFrequency < Time.time)
        {
            m_lastSpawnTime = Time.time;
            Transform s = Instantiate(m_spawnObject) as Transform;

            s.parent = transform;
            s.position = transform.position;
            s.rotation = Quaternion.identity;

            if (s.rigidbody != null)
            {
                s.rigidbody.angularVelocity = m_initialAngularVelocity;
                // Launch speed is direction times tension, so (1,0,0) with tension 5 gives 5
                // units/s along x.
                s.rigidbody.velocity = m_spawnDirection * m_spawnTension;
                s.rigidbody.useGravity = m_spawnUseGravity;
            }

            TimedAutoDestroy t = s.gameObject.AddComponent<TimedAutoDestroy>();
            t.m_timeToLive = m_spawnTTL;
        }
    }

}
