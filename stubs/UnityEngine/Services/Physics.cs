// Stand-in for Unity's UnityEngine.Physics, RaycastHit and QueryTriggerInteraction (engine stand-in, see
// README). Raycast, RaycastAll and SphereCast test the enabled box, sphere and capsule colliders of the
// loaded, active objects, honouring layer masks and triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal, Ignore, Collide
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            // This is always the collider's Transform; Unity returns the Transform of the attached
            // Rigidbody when the collider has one, which can be a parent of the collider.
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // Hits come back sorted nearest first because Cast sorts them; Unity's RaycastAll
            // gives no particular order.
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        private static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            if (hits.Count == 0)
            {
                return false;
            }
            hitInfo = hits[0];
            return true;
        }

        // All hits within maxDistance, nearest first.
        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-12f)
            {
                return hits;
            }
            Vector3 dir = direction * (1f / len);
            bool hitTriggers = triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c.isTrigger && !hitTriggers)
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (c.Cast(origin, dir, radius, out distance, out normal) && distance <= maxDistance)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.m_Collider = c;
                    hit.distance = distance;
                    hit.normal = normal;
                    hit.point = origin + dir * distance - normal * radius;
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
    }
}
