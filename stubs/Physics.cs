// A stand-in for Unity's engine: box physics, axis-aligned, with rotation and scale ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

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
        foreach (Collider other in Physics.Solid().Where(c => c.gameObject != gameObject && Physics.Overlap(this, c)))
        {
            var push = Vector3.zero;
            float least = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float up = other.max[i] - min[i], down = max[i] - other.min[i];
                if (Math.Min(up, down) < least)
                {
                    least = Math.Min(up, down);
                    push = Vector3.zero;
                    push[i] = up < down ? up : -down;
                }
            }
            transform.position += push;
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

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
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
    static HashSet<(Collider, Collider)> _overlapping = new();

    internal static IEnumerable<Collider> Solid() => Object.FindObjectsOfType<Collider>().Where(c => !c.isTrigger);

    // The nearest solid box along the ray; one that holds the origin is not hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        Vector3 d = direction.normalized;
        // Trigger boxes are never hit here, whereas Unity's default query settings let a raycast
        // hit triggers too.
        foreach (Collider collider in Solid())
        {
            float enter = 0, exit = maxDistance;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float a = (collider.min[i] - origin[i]) / d[i], b = (collider.max[i] - origin[i]) / d[i];
                inside &= Math.Min(a, b) < 0 && Math.Max(a, b) > 0;
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }
            if (enter <= exit && !inside)
            {
                maxDistance = enter;
                hitInfo.transform = collider.transform;
            }
        }
        return hitInfo.transform != null;
    }

    public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));

    public static bool CheckSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask).Length > 0;

    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
    {
        // Only solid boxes count here, while Unity's default query settings include triggers as
        // well.
        return Solid().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(position, Closest(c, position)) <= radius).ToArray();
    }

    static Vector3 Closest(Collider collider, Vector3 point)
    {
        for (int i = 0; i < 3; i++)
        {
            point[i] = Math.Clamp(point[i], collider.min[i], collider.max[i]);
        }
        return point;
    }

    internal static bool Overlap(Collider a, Collider b) => Enumerable.Range(0, 3).All(i => a.max[i] > b.min[i] && b.max[i] > a.min[i]);

    // Rigidbodies move, then each pair that begins to overlap gets its enter messages.
    internal static void Step()
    {
        foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
        {
            // Velocity is applied with no collision response, so a body passes through solid boxes
            // that Unity's solver would stop it at.
            body.transform.position += body.velocity * Time.deltaTime;
        }
        Collider[] colliders = Object.FindObjectsOfType<Collider>();
        var overlapping = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            foreach (Collider b in colliders.Skip(i + 1))
            {
                Collider a = colliders[i];
                if (a.gameObject == b.gameObject || !Overlap(a, b) || !overlapping.Add((a, b)) || _overlapping.Contains((a, b)))
                {
                    continue;
                }
                // Only enter messages are sent here; Unity also sends stay and exit messages for
                // pairs that keep touching or part.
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
