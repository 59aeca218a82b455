// A stand-in for the Unity engine, holding just what the scripts call; it is not the engine.
using System;

namespace UnityEngine;

// An axis-aligned box of size (host) centred on its transform's position.
public class Collider : Component
{
    public Vector3 size = new Vector3(1, 1, 1);

    public bool isTrigger;

    internal bool Overlaps(Collider other)
    {
        Vector3 centre = transform.position, otherCentre = other.transform.position;
        for (var axis = 0; axis < 3; axis++)
        {
            if (MathF.Abs(centre[axis] - otherCentre[axis]) >= (size[axis] + other.size[axis]) / 2)
                return false;
        }
        return true;
    }

    // How far along the ray it meets the box (0 when it starts inside), else infinity.
    internal float Distance(Vector3 origin, Vector3 direction)
    {
        float near = 0, far = float.PositiveInfinity;
        var centre = transform.position;
        for (var axis = 0; axis < 3; axis++)
        {
            float low = centre[axis] - size[axis] / 2, high = centre[axis] + size[axis] / 2;
            if (MathF.Abs(direction[axis]) < 1e-6f)
            {
                if (origin[axis] < low || origin[axis] > high)
                    return float.PositiveInfinity;
                continue;
            }
            float toLow = (low - origin[axis]) / direction[axis], toHigh = (high - origin[axis]) / direction[axis];
            near = MathF.Max(near, MathF.Min(toLow, toHigh));
            far = MathF.Min(far, MathF.Max(toLow, toHigh));
        }
        return near <= far ? near : float.PositiveInfinity;
    }
}

public struct RaycastHit
{
    public Transform transform { get; internal set; }
}

public static class Physics
{
    // The nearest collider on a masked layer, on an active object, that the ray meets.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        var nearest = maxDistance;
        var hit = false;
        direction = direction * (1 / direction.magnitude);
        foreach (var collider in Engine.Active<Collider>())
        {
            if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                continue;
            var distance = collider.Distance(origin, direction);
            if (distance <= nearest)
            {
                nearest = distance;
                hitInfo.transform = collider.transform;
                hit = true;
            }
        }
        return hit;
    }
}

public static class LayerMask
{
    public static int GetMask(params string[] layerNames)
    {
        var mask = 0;
        foreach (var layerName in layerNames)
        {
            var layer = Array.IndexOf(Engine.LayerNames, layerName);
            if (layer >= 0)
                mask |= 1 << layer;
        }
        return mask;
    }
}
