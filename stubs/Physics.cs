// Stand-in for Unity's physics (not the project's code): bodies moved by their velocity, axis-aligned
// box colliders, trigger and collision messages, and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic;
    public bool useGravity = true;
    /// <summary>
    /// Sleep does nothing here, while in Unity it puts the body to sleep until it is woken.
    /// </summary>
    public void Sleep() { }
}

public class Collider : Component { public bool isTrigger; }

// Its box: transform.position + center, extents size / 2 (no rotation or scale).
public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;
}

public class Collision { public GameObject gameObject { get; internal set; } }

public struct RaycastHit
{
    public Collider collider;
    public float distance;
}

public struct LayerMask
{
    public int value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    public static implicit operator int(LayerMask mask) => mask.value;
}

public static class Physics
{
    internal static HashSet<(BoxCollider, BoxCollider)> touching = new();

    static Rigidbody Body(Collider c) => c.GetComponentInParent<Rigidbody>();

    static void Box(BoxCollider c, out Vector3 min, out Vector3 max)
    {
        var mid = c.transform.position + c.center;
        min = mid - c.size / 2f;
        max = mid + c.size / 2f;
    }

    // Strict: touching faces do not overlap.
    static bool Overlap(BoxCollider a, BoxCollider b)
    {
        Box(a, out var amin, out var amax);
        Box(b, out var bmin, out var bmax);
        for (int k = 0; k < 3; k++)
            if (amax[k] <= bmin[k] || bmax[k] <= amin[k])
                return false;
        return true;
    }

    // Each frame: bodies move, then pairs in contact get their messages.
    internal static void Step()
    {
        // Bodies move only by their velocity: useGravity is never read and overlaps are not
        // resolved, unlike Unity, where gravity pulls bodies and colliders push them apart.
        foreach (var body in Engine.Active<Rigidbody>().Where(b => !b.isKinematic))
            body.transform.position += body.velocity * Time.deltaTime;
        var boxes = Engine.Active<BoxCollider>();
        var now = new HashSet<(BoxCollider, BoxCollider)>();
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count; j++)
            {
                Rigidbody ra = Body(boxes[i]), rb = Body(boxes[j]);
                if ((ra != null || rb != null) && ra != rb && Overlap(boxes[i], boxes[j]))
                    now.Add((boxes[i], boxes[j]));
            }
        // Solid pairs get only OnCollisionEnter here; Unity also sends OnCollisionStay and
        // OnCollisionExit.
        foreach (var (a, b) in now)
        {
            bool was = touching.Contains((a, b));
            if (a.isTrigger || b.isTrigger)
                Both(a, b, was ? "OnTriggerStay" : "OnTriggerEnter");
            else if (!was)
                Both(a, b, "OnCollisionEnter");
        }
        foreach (var (a, b) in touching)
            if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger))
                Both(a, b, "OnTriggerExit");
        touching = now;
    }

    // To each collider's object and, when its body sits on another object, to that one too.
    static void Both(BoxCollider a, BoxCollider b, string message)
    {
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy)
                continue;
            object arg = message == "OnCollisionEnter" ? new Collision { gameObject = other.gameObject } : other;
            Engine.Send(self.gameObject, message, arg);
            var body = Body(self);
            if (body != null && body.gameObject != self.gameObject)
                Engine.Send(body.gameObject, message, arg);
        }
    }

    // Nearest active box along the ray (triggers too), except one the origin lies inside.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        var d = direction.normalized;
        float best = maxDistance;
        bool hit = false;
        foreach (var c in Engine.Active<BoxCollider>())
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0)
                continue;
            Box(c, out var min, out var max);
            bool inside = true, miss = false;
            float near = 0, far = best;
            for (int k = 0; k < 3 && !miss; k++)
            {
                inside &= origin[k] > min[k] && origin[k] < max[k];
                if (Math.Abs(d[k]) < 1e-9f)
                    miss = origin[k] < min[k] || origin[k] > max[k];
                else
                {
                    float t1 = (min[k] - origin[k]) / d[k], t2 = (max[k] - origin[k]) / d[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
            }
            if (miss || inside)
                continue;
            best = near;
            hit = true;
            hitInfo = new RaycastHit { collider = c, distance = near };
        }
        return hit;
    }
}
