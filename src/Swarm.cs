/*
 * Moves a flock of spawned children around this object using rules based on each element's two
 * nearest neighbours. Start adds one centre entry, which has no transform and sits at the local
 * origin, then spawns the element prefab m_swarmAmount times, or half as many at medium quality.
 * FixedUpdate finds each element's two nearest entries, the centre included, and sets its desired
 * heading; Update then moves it along its current forward, turns it toward that heading and eases
 * its speed toward a random target. Both passes skip the centre entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class Swarm : GameComponent {
    /// <summary>
    /// One flock member; its neighbour links are rewritten on every physics step.
    /// </summary>
    public class SwarmEntry {
        public bool m_center;     // swarm center
        public Transform m_transform;           

        public float m_velocity;    // defines the current speed of a single element
        public float m_targetVelocity;  // the goal we want to reach

        public Vector3 m_targetForward; // the direction we want our element to be oriented

        public SwarmEntry neighbor1;   
        public SwarmEntry neighbor2;

        public Vector3 position {
            get { 
                // The centre reports the parent's local origin, so elements also count the swarm's
                // origin as a possible neighbour.
                if (m_center) return Vector3.zero;
                return m_transform.localPosition;
            }
        }
    }

    public Transform m_swarmElement;

    List<SwarmEntry> m_swarmEntries = new List<SwarmEntry>();

    public float m_maxDistance = 80f;
    public float m_minDistance = 10f;
    public float m_maxVelocity = 100f;
    public float m_minVelocity = 2f;

    public float m_agility = 3f;
    public float m_velocityAgility = 1f;

    public int m_swarmAmount = 10;

    // Use this for initialization
	void Start () {
        GenerateSwarmElement(null);

        if (GOptions.GetQuality() == (int)GOptions.QUALITY.MEDIUM) {
            m_swarmAmount /= 2;
        }

        for (int i = 0; i < m_swarmAmount; ++i) {
            GenerateSwarmElement(m_swarmElement);
        }
	}

    void FixedUpdate() {
        UpdateSwarmFixed();
    }
	
	// Update is called once per frame
	void Update () {
        UpdateSwarm();
	}

    void UpdateSwarmFixed() {
        foreach (SwarmEntry e in m_swarmEntries) {
            if (e.m_center)
                continue;

            // Neighbours are refreshed first because the rules read them in the same step.
            UpdateNeighbors(e);
            UpdateSwarmRules(e);
        }
    }

    void UpdateSwarm() {
        foreach (SwarmEntry e in m_swarmEntries) {
            if (e.m_center)
                continue;

            UpdatePosition(e);
            UpdateForward(e);
            UpdateVelocity(e);
        }
    }

    void UpdateForward(SwarmEntry _e) {
        _e.m_transform.forward = Vector3.Lerp(_e.m_transform.forward, _e.m_targetForward, Time.deltaTime * m_agility);
    }

    void UpdateVelocity(SwarmEntry _e) {
        _e.m_velocity = Mathf.Lerp(_e.m_velocity, _e.m_targetVelocity, Time.deltaTime * m_velocityAgility);

        // Once speed is within 0.1 of its target, a new target is drawn between m_minVelocity and
        // m_maxVelocity, so speed keeps drifting.
        if (Mathf.Abs(_e.m_velocity - _e.m_targetVelocity) < 0.1f) {
            _e.m_targetVelocity = (Random.value * (m_maxVelocity - m_minVelocity) + m_minVelocity);
        }
    }

    void UpdateSwarmRules(SwarmEntry _e) {
        float dist_to_n1 = Vector3.Distance(_e.neighbor1.position, _e.position);
        float dist_to_n2 = Vector3.Distance(_e.neighbor2.position, _e.position);

        // When too close to either neighbour, the new heading is perpendicular to both the
        // element's up axis and the line joining the two neighbours.
        if (dist_to_n1 < m_minDistance || dist_to_n2 < m_minDistance) {
            Vector3 n_dir = _e.neighbor1.position - _e.neighbor2.position;
            Vector3 t_dir = Vector3.Cross(_e.m_transform.up, n_dir);

            _e.m_targetForward = t_dir;
            return;
        }

        // When too far from either neighbour, the heading points at their midpoint, e.g.
        // neighbours at (10,0,0) and (0,0,0) give m_p (5,0,0) and a target at (5,0,0). Between the
        // two limits the previous heading is kept.
        if (dist_to_n1 > m_maxDistance || dist_to_n2 > m_maxDistance) {
            Vector3 m_p = (_e.neighbor1.position - _e.neighbor2.position) / 2f;

            Vector3 t_dir = -(_e.position - (_e.neighbor2.position + m_p));
            _e.m_targetForward = t_dir;
        }
    }

    void UpdatePosition(SwarmEntry _e) {
        // Movement follows the current forward, not the target heading, so changes of direction
        // are smoothed by UpdateForward.
        _e.m_transform.localPosition += _e.m_transform.forward * Time.deltaTime * _e.m_velocity;
    }

    void UpdateNeighbors(SwarmEntry e) {
        SwarmEntry n1 = null;
        SwarmEntry n2 = null;

        float min_dis1 = float.MaxValue;
        float min_dis2 = float.MaxValue;

        // A single pass tracks the nearest and second nearest entries; a new nearest pushes the
        // old one into second place.
        foreach (SwarmEntry n in m_swarmEntries) {
            if (n == e)
                continue;

            float _dist = Vector3.Distance(e.position, n.position);

            if (_dist < min_dis1) {
                min_dis2 = min_dis1;
                n2 = n1;
                min_dis1 = _dist;
                n1 = n;
            }
            else if (_dist < min_dis2) {
                min_dis2 = _dist;
                n2 = n;
            }
        }

        e.neighbor1 = n1;
        e.neighbor2 = n2;
    }

    void GenerateSwarmElement(Transform _prefab) {
        Transform element = null;

        if (_prefab != null) {
            element = Instantiate(_prefab) as Transform;
            element.localPosition = this.transform.localPosition; // set position of child to parent on start
            element.parent = this.transform;
            // Each spawned element starts facing a random direction and at minimum speed.
            element.forward = Random.onUnitSphere;
        }

        SwarmEntry entry = new SwarmEntry();

        if (_prefab == null) {
            entry.m_center = true;
        }
        else {
            entry.m_transform = element;
            entry.m_velocity = m_minVelocity;
        }

        m_swarmEntries.Add(entry);
    }

    void OnDrawGizmos() {
        foreach (SwarmEntry e in m_swarmEntries) {
            Gizmos.DrawLine(e.position, e.position + e.m_targetForward);
        }
    }
}
