// Stand-in for the engine's physics (UnityEngine.Physics, Rigidbody, colliders, joints): plain
// integration on the fixed step, with a moving body's collider taken as a sphere. A body that
// meets a solid collider stops at its surface; both sides get OnCollisionEnter/Stay/Exit, and
// overlapping a trigger sends OnTriggerEnter once. Joints only keep their connected body.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1;
        public bool useGravity = true, isKinematic;
        internal Vector3 m_force, m_velocityChange;
        internal Vector3? m_movePosition;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector3 _force) { AddForce(_force, ForceMode.Force); }
        public void AddForce(Vector3 _force, ForceMode _mode)
        {
            if (_mode == ForceMode.Force) m_force += _force / mass;
            else if (_mode == ForceMode.Acceleration) m_force += _force;
            else if (_mode == ForceMode.Impulse) m_velocityChange += _force / mass;
            else m_velocityChange += _force;
        }
        public void MovePosition(Vector3 _position) { m_movePosition = _position; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal Rigidbody attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) if (t.rigidbody != null) return t.rigidbody; return null; } }
        internal float Scale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        internal virtual Vector3 WorldCenter { get { return transform.position; } }
        internal virtual float BoundingRadius { get { return 0.5f * Scale; } }
        /// <summary>The nearest point of the collider to p; p itself when p is inside.</summary>
        internal virtual Vector3 ClosestPoint(Vector3 _p) { return _p; }
        internal virtual bool Raycast(Ray _ray, out float _distance, out Vector3 _normal) { _distance = 0; _normal = Vector3.zero; return false; }

        internal static bool RaySphere(Ray _ray, Vector3 _c, float _r, out float _distance)
        {
            Vector3 oc = _ray.origin - _c;
            float b = Vector3.Dot(oc, _ray.direction), c = oc.sqrMagnitude - _r * _r, disc = b * b - c;
            _distance = -b - (float)Math.Sqrt(Math.Max(disc, 0));
            return c > 0 && disc >= 0 && _distance >= 0;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float BoundingRadius { get { return radius * Scale; } }
        internal override Vector3 ClosestPoint(Vector3 _p)
        {
            Vector3 d = _p - WorldCenter;
            return d.magnitude <= BoundingRadius ? _p : WorldCenter + d.normalized * BoundingRadius;
        }
        internal override bool Raycast(Ray _ray, out float _distance, out Vector3 _normal)
        {
            bool hit = RaySphere(_ray, WorldCenter, BoundingRadius, out _distance);
            _normal = (_ray.GetPoint(_distance) - WorldCenter).normalized;
            return hit;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal virtual Vector3 BoxSize { get { return size; } }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float BoundingRadius { get { return Vector3.Scale(BoxSize, transform.lossyScale).magnitude * 0.5f; } }
        internal override Vector3 ClosestPoint(Vector3 _p)
        {
            Vector3 l = transform.worldToLocalMatrix.MultiplyPoint3x4(_p) - center, e = BoxSize * 0.5f;
            l = new Vector3(Mathf.Clamp(l.x, -e.x, e.x), Mathf.Clamp(l.y, -e.y, e.y), Mathf.Clamp(l.z, -e.z, e.z));
            return transform.TransformPoint(l + center);
        }
        internal override bool Raycast(Ray _ray, out float _distance, out Vector3 _normal)
        {
            Matrix4x4 w2l = transform.worldToLocalMatrix;
            Vector3 o = w2l.MultiplyPoint3x4(_ray.origin) - center, d = w2l.MultiplyVector(_ray.direction), e = BoxSize * 0.5f;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, ee = { e.x, e.y, e.z };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = 0;
            _distance = 0; _normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f) { if (Math.Abs(oo[i]) > ee[i]) return false; continue; }
                float t1 = (-ee[i] - oo[i]) / dd[i], t2 = (ee[i] - oo[i]) / dd[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                tMax = Math.Min(tMax, t2);
            }
            if (tMin > tMax || tMin < 0) return false;
            float[] n = new float[3];
            n[axis] = -Math.Sign(dd[axis]);
            _distance = tMin;
            _normal = transform.localToWorldMatrix.MultiplyVector(new Vector3(n[0], n[1], n[2])).normalized;
            return true;
        }
    }

    /// <summary>Upright along y; rays take it as its bounding box.</summary>
    public class CapsuleCollider : BoxCollider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 BoxSize { get { return new Vector3(radius * 2, height, radius * 2); } }
        internal override Vector3 ClosestPoint(Vector3 _p)
        {
            float half = Math.Max(height / 2 - radius, 0);
            Vector3 a = transform.TransformPoint(center + Vector3.up * half), b = transform.TransformPoint(center - Vector3.up * half);
            float t = (b - a).sqrMagnitude < 1e-9f ? 0 : Mathf.Clamp01(Vector3.Dot(_p - a, b - a) / (b - a).sqrMagnitude);
            Vector3 q = a + (b - a) * t, d = _p - q;
            float r = radius * Scale;
            return d.magnitude <= r ? _p : q + d.normalized * r;
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }
    public class HingeJoint : Joint { }
    public class CharacterJoint : Joint { }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 impactForceSum { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static readonly Vector3 s_gravity = new Vector3(0, -9.81f, 0);
        const float kSkin = 0.01f;
        internal static Dictionary<Tuple<Collider, Collider>, Collision[]> s_contacts = new Dictionary<Tuple<Collider, Collider>, Collision[]>();
        internal static HashSet<Tuple<Collider, Collider>> s_triggers = new HashSet<Tuple<Collider, Collider>>();

        static List<T> All<T>() where T : Component { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList(); }

        public static bool Raycast(Ray _ray, out RaycastHit _hit) { return Raycast(_ray, out _hit, float.PositiveInfinity); }
        public static bool Raycast(Ray _ray, out RaycastHit _hit, float _distance)
        {
            _hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in All<Collider>())
            {
                float d;
                Vector3 n;
                // Trigger colliders are always skipped here, while Unity's Physics.Raycast hits
                // them by default (queriesHitTriggers is on).
                if (!c.isTrigger && c.Raycast(_ray, out d, out n) && d <= _distance && d < _hit.distance)
                    _hit = new RaycastHit { point = _ray.GetPoint(d), normal = n, distance = d, collider = c };
            }
            return _hit.collider != null;
        }

        internal static void Step(float _dt)
        {
            List<Collider> colliders = All<Collider>();
            foreach (Rigidbody rb in All<Rigidbody>())
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += rb.m_velocityChange + (rb.m_force + (rb.useGravity ? s_gravity : Vector3.zero)) * _dt;
                    rb.transform.position = (rb.m_movePosition ?? rb.transform.position) + rb.velocity * _dt;
                    // Angular velocity is applied with no damping here, while Unity's default
                    // angular drag of 0.05 slows it on every step.
                    float w = rb.angularVelocity.magnitude;
                    if (w > 0) rb.transform.rotation = Quaternion.AngleAxis(w * _dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
                }
                else if (rb.m_movePosition.HasValue) rb.transform.position = rb.m_movePosition.Value;
                rb.m_force = rb.m_velocityChange = Vector3.zero;
                rb.m_movePosition = null;
            }

            Dictionary<Tuple<Collider, Collider>, Collision[]> contacts = new Dictionary<Tuple<Collider, Collider>, Collision[]>();
            HashSet<Tuple<Collider, Collider>> triggers = new HashSet<Tuple<Collider, Collider>>();
            foreach (Collider body in colliders)
            {
                Rigidbody rb = body.attachedRigidbody;
                if (rb == null) continue;
                foreach (Collider other in colliders)
                {
                    Rigidbody orb = other.attachedRigidbody;
                    // A kinematic body here still gets OnCollision messages against static
                    // colliders and other kinematic bodies. Unity sends collision messages only
                    // when at least one side is a non-kinematic rigidbody.
                    if (orb == rb || (rb.isKinematic && orb != null && !orb.isKinematic) || contacts.ContainsKey(Tuple.Create(other, body)) || triggers.Contains(Tuple.Create(other, body))) continue;
                    Vector3 c = body.WorldCenter, q = other.ClosestPoint(c);
                    float r = body.BoundingRadius, dist = (c - q).magnitude;
                    Tuple<Collider, Collider> key = Tuple.Create(body, other);
                    if (body.isTrigger || other.isTrigger)
                    {
                        if (dist < r) triggers.Add(key);
                        continue;
                    }
                    if (dist > r + kSkin) continue;
                    Vector3 n = dist > 1e-6f ? (c - q) / dist : Vector3.up;
                    Vector3 impact = Vector3.zero;
                    if (!rb.isKinematic)
                    {
                        if (dist < r) rb.transform.position += n * (r - dist);
                        float vn = Vector3.Dot(rb.velocity, n);
                        if (vn < 0) { rb.velocity -= n * vn; impact = -n * vn; }
                    }
                    contacts[key] = new Collision[] {
                        new Collision { gameObject = other.gameObject, rigidbody = orb, contacts = new[] { new ContactPoint { normal = n } }, impactForceSum = impact },
                        new Collision { gameObject = body.gameObject, rigidbody = rb, contacts = new[] { new ContactPoint { normal = -n } }, impactForceSum = -impact } };
                }
            }

            foreach (KeyValuePair<Tuple<Collider, Collider>, Collision[]> pair in contacts)
            {
                string message = s_contacts.ContainsKey(pair.Key) ? "OnCollisionStay" : "OnCollisionEnter";
                pair.Key.Item1.gameObject.SendMessage(message, pair.Value[0]);
                pair.Key.Item2.gameObject.SendMessage(message, pair.Value[1]);
            }
            foreach (KeyValuePair<Tuple<Collider, Collider>, Collision[]> pair in s_contacts)
                if (!contacts.ContainsKey(pair.Key) && !pair.Key.Item1.m_destroyed && !pair.Key.Item2.m_destroyed)
                {
                    pair.Key.Item1.gameObject.SendMessage("OnCollisionExit", pair.Value[0]);
                    pair.Key.Item2.gameObject.SendMessage("OnCollisionExit", pair.Value[1]);
                }
            s_contacts = contacts;

            foreach (Tuple<Collider, Collider> pair in triggers.Where(t => !s_triggers.Contains(t)).ToArray())
            {
                pair.Item1.gameObject.SendMessage("OnTriggerEnter", pair.Item2);
                pair.Item2.gameObject.SendMessage("OnTriggerEnter", pair.Item1);
            }
            s_triggers = triggers;
        }
    }
}
