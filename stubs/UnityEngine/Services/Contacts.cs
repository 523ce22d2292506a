// Stand-in for Unity's contact messages (engine stand-in, see README). After each fixed step, colliders
// that the host or the scripts moved into each other get OnTriggerEnter/Stay/Exit (one of the two is a
// trigger) or OnCollisionEnter/Stay/Exit (both solid, one body not kinematic), when at least one has a
// Rigidbody, as in Unity. Overlaps are exact for box, sphere and capsule; nothing pushes the bodies apart.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Contacts
    {
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var touching = new HashSet<(Collider, Collider)>();
            Collider[] all = Object.FindObjectsOfType<Collider>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (Counts(a, b) && Overlap(a, b))
                    {
                        touching.Add((a, b));
                        Send(a, b, s_Touching.Contains((a, b)) ? "Stay" : "Enter");
                    }
                }
            }
            foreach ((Collider a, Collider b) in s_Touching)
            {
                // Unity sends no exit for a collider that was destroyed or switched off.
                if (!touching.Contains((a, b)) && a != null && b != null && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Send(a, b, "Exit");
                }
            }
            s_Touching = touching;
        }

        static bool Counts(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (!a.enabled || !b.enabled || (ra == null && rb == null) || ra == rb)
            {
                return false;
            }
            return a.isTrigger || b.isTrigger || (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
        }

        static void Send(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
            Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
            To(a, message, trigger ? (object)b : new Collision(b, va - vb));
            To(b, message, trigger ? (object)a : new Collision(a, vb - va));
        }

        // To the collider's object and, when its body sits on another object, to the body's too.
        static void To(Collider self, string message, object other)
        {
            Messages.SendTo(self.gameObject, message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                Messages.SendTo(body.gameObject, message, other);
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p, q;
            float r;
            if (a.Core(out p, out q, out r))
            {
                return Touches(b, p, q, r);
            }
            if (b.Core(out p, out q, out r))
            {
                return Touches(a, p, q, r);
            }
            // Two boxes meet exactly when an edge of one meets the other.
            return Edges(a as BoxCollider, b) || Edges(b as BoxCollider, a);
        }

        static bool Edges(BoxCollider box, Collider other)
        {
            if (box == null)
            {
                return false;
            }
            Vector3[] c = box.Corners();
            for (int i = 0; i < 8; i++)
            {
                for (int bit = 1; bit < 8; bit <<= 1)
                {
                    if ((i & bit) == 0 && Touches(other, c[i], c[i | bit], 0f))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // Whether the segment p..q grown by r meets c: casting along its line from outside, from both
        // ends, reaches c before passing the segment's far end.
        static bool Touches(Collider c, Vector3 p, Vector3 q, float r)
        {
            Vector3 d = q - p;
            float len = d.magnitude;
            Vector3 dir = len > 1e-6f ? d * (1f / len) : Vector3.up;
            float far = (p - c.transform.position).magnitude + len + Reach(c) + r + 1f;
            float t1, t2;
            Vector3 n;
            return c.Cast(p - dir * far, dir, r, out t1, out n) && t1 <= far + len && c.Cast(q + dir * far, -dir, r, out t2, out n) && t2 <= far + len;
        }

        // How far the shape reaches from its transform's position.
        static float Reach(Collider c)
        {
            Vector3 o = c.transform.position, p, q;
            float r;
            if (c.Core(out p, out q, out r))
            {
                return Math.Max((p - o).magnitude, (q - o).magnitude) + r;
            }
            float reach = 0f;
            foreach (Vector3 corner in c is BoxCollider ? ((BoxCollider)c).Corners() : new Vector3[0])
            {
                reach = Math.Max(reach, (corner - o).magnitude);
            }
            return reach;
        }
    }
}
