// A stand-in for Unity's engine: box physics, axis-aligned, with rotation and scale ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public class CharacterController : Collider
    {
        // Moves, then steps out of each solid box it sinks into, along the axis of least overlap.
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            foreach (Collider other in Physics.Solid().Where(c => c.gameObject != gameObject))
            {
                int axis = -1;
                var push = Vector3.zero;
                for (int i = 0; i < 3; i++)
                {
                    float up = other.max[i] - min[i], down = max[i] - other.min[i];
                    if (up <= 0 || down <= 0)
                    {
                        axis = -1;
                        break;
                    }
                    if (axis < 0 || Math.Min(up, down) < Math.Abs(push[axis]))
                    {
                        push = Vector3.zero;
                        axis = i;
                        push[i] = up < down ? up : -down;
                    }
                }
                if (axis >= 0)
                {
                    transform.position += push;
                }
            }
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    // Moves by its velocity each frame, without gravity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force / mass;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public class Collision
    {
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> _overlapping = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Solid()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => !c.isTrigger);
        }

        // The nearest solid box along the ray; one that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (Collider collider in Solid())
            {
                Vector3 min = collider.min, max = collider.max;
                float enter = 0, exit = nearest;
                bool inside = true;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    inside &= origin[i] > min[i] && origin[i] < max[i];
                    if (d[i] == 0)
                    {
                        exit = origin[i] < min[i] || origin[i] > max[i] ? -1 : exit;
                        continue;
                    }
                    float a = (min[i] - origin[i]) / d[i], b = (max[i] - origin[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(a, b));
                    exit = Math.Min(exit, Math.Max(a, b));
                }
                if (enter <= exit && !inside)
                {
                    nearest = enter;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return OverlapSphere(position, radius, layerMask).Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Solid().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Distance(c, position) <= radius).ToArray();
        }

        static float Distance(Collider collider, Vector3 point)
        {
            Vector3 closest = point;
            for (int i = 0; i < 3; i++)
            {
                closest[i] = Math.Clamp(point[i], collider.min[i], collider.max[i]);
            }
            return Vector3.Distance(point, closest);
        }

        static bool Overlap(Collider a, Collider b)
        {
            for (int i = 0; i < 3; i++)
            {
                if (a.max[i] <= b.min[i] || b.max[i] <= a.min[i])
                {
                    return false;
                }
            }
            return true;
        }

        // Rigidbodies move, then each pair that begins to overlap gets its enter messages.
        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b) || !overlapping.Add((a, b)) || _overlapping.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.Send("OnTriggerEnter", b);
                        b.gameObject.Send("OnTriggerEnter", a);
                    }
                    else if (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                    {
                        a.gameObject.Send("OnCollisionEnter", new Collision { transform = b.transform });
                        b.gameObject.Send("OnCollisionEnter", new Collision { transform = a.transform });
                    }
                }
            }
            _overlapping = overlapping;
        }
    }
}
