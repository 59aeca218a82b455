// A stand-in for the Unity engine, holding just what the scripts call; it is not the engine.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 forward => new Vector3(0, 0, 1);

    public static Vector3 down => new Vector3(0, -1, 0);

    /// <summary>
    /// Any axis other than 0 or 1 gives z in this stub, unlike Unity's indexer, which throws for an
    /// index outside 0 to 2.
    /// </summary>
    internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

    internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    // Straight-line interpolation, t clamped to 0..1.
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return a + (b - a) * Math.Clamp(t, 0f, 1f);
    }
}

public struct Quaternion
{
    internal float x, y, z, w;

    internal Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    internal static Quaternion identity => new Quaternion(0, 0, 0, 1);

    // Degrees, applied Z, then X, then Y.
    public static Quaternion Euler(float x, float y, float z)
    {
        return Multiply(Multiply(Turn(0, 1, 0, y), Turn(1, 0, 0, x)), Turn(0, 0, 1, z));
    }

    static Quaternion Turn(float axisX, float axisY, float axisZ, float degrees)
    {
        var sin = MathF.Sin(degrees * MathF.PI / 360);
        return new Quaternion(axisX * sin, axisY * sin, axisZ * sin, MathF.Cos(degrees * MathF.PI / 360));
    }

    internal static Quaternion Multiply(Quaternion a, Quaternion b)
    {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    // Along the shorter arc, t clamped to 0..1.
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        t = Math.Clamp(t, 0f, 1f);
        var dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        var sign = dot < 0 ? -1 : 1;
        float angle = MathF.Acos(Math.Min(dot * sign, 1f)), weightA = 1 - t, weightB = t;
        if (angle > 1e-3f)
        {
            weightA = MathF.Sin((1 - t) * angle) / MathF.Sin(angle);
            weightB = MathF.Sin(t * angle) / MathF.Sin(angle);
        }
        weightB *= sign;
        var q = new Quaternion(weightA * a.x + weightB * b.x, weightA * a.y + weightB * b.y, weightA * a.z + weightB * b.z, weightA * a.w + weightB * b.w);
        var length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var turned = Multiply(Multiply(q, new Quaternion(v.x, v.y, v.z, 0)), Inverse(q));
        return new Vector3(turned.x, turned.y, turned.z);
    }
}
