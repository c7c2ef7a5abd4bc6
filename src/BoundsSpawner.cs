/*
 * Spawns copies of a prefab as children of this object at random points around it, checking the
 * spawn time each frame in Update. Each spawn sets the time of the next one.
 */
using UnityEngine;

public class BoundsSpawner : MonoBehaviour
{
    public Transform m_spawn;

    public Bounds m_bounds;
    public float m_delay;

    private float m_nextSpawn = 0;
    public float m_randomize = 1;
    void Start()
    {
        
    }

    void Update()
    {
        if(Time.time > m_nextSpawn)
        {
            // With m_randomize 1 and m_delay 2, the next spawn comes 0 to 1 s later: t + 2 + [0,1)
            // - 2.
            m_nextSpawn = Time.time + m_delay + Random.value * ((m_randomize * m_delay) /2f) - m_randomize * m_delay;
            Transform spawnInstance = Instantiate(m_spawn) as Transform;

            spawnInstance.parent = transform;
            spawnInstance.position = transform.position + GetRandomPointInBounds();
        }
        
    }

    private Vector3 GetRandomPointInBounds()
    {
        // Each axis lands in center plus or minus size, so size.x 4 spans -4 to +4 around the
        // center.
        return m_bounds.center + new Vector3(m_bounds.size.x * Random.value, m_bounds.size.y * Random.value, m_bounds.size.z * Random.value)*2 - m_bounds.size;
    }

    void OnDrawGizmos()
    {      
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position + m_bounds.center, m_bounds.size);
    }
}
