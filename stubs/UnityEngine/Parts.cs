// Stand-in for the Unity engine, not the engine itself: vectors and rotations in Unity's conventions
// (degrees, Y up, Z forward, Euler angles applied Z, X, Y), colliders, the animator and the rest.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
    public float sqrMagnitude => x * x + y * y;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    static Quaternion Turn(float ax, float ay, float az, float degrees)
    {
        float s = (float)Math.Sin(degrees * Math.PI / 360), c = (float)Math.Cos(degrees * Math.PI / 360);
        return new Quaternion(ax * s, ay * s, az * s, c);
    }

    public Vector3 eulerAngles => new Vector3(
        Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
        Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
        Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

    static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    // Interpolates along the shorter way and normalizes, t clamped to 0..1.
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        t = Math.Clamp(t, 0, 1);
        float u = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t;
        var q = new Quaternion(a.x * (1 - t) + b.x * u, a.y * (1 - t) + b.y * u, a.z * (1 - t) + b.z * u, a.w * (1 - t) + b.w * u);
        var n = 1 / (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x * n, q.y * n, q.z * n, q.w * n);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public class Collider : Component { public bool isTrigger; }

public class BoxCollider : Collider
{
    public Vector3 center, size = new Vector3(1, 1, 1);
}

public class CapsuleCollider : Collider
{
    public float radius = 0.5f, height = 2;
}

public struct Ray
{
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit
{
    public Collider collider;
    public float distance;
}

public static class Physics
{
    // Sweeps the sphere along the ray against the active, solid box colliders on the mask's layers
    // (each box taken along the world axes and grown by the radius), and reports the nearest hit.
    public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = default;
        var boxes = Engine.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0).SelectMany(o => o.components).OfType<BoxCollider>();
        foreach (var box in boxes.Where(b => !b.isTrigger))
        {
            var center = box.transform.position + box.center;
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float low = center[i] - box.size[i] / 2 - radius, high = center[i] + box.size[i] / 2 + radius;
                float from = ray.origin[i], step = ray.direction[i];
                near = Math.Max(near, Math.Min((low - from) / step, (high - from) / step));
                far = Math.Min(far, Math.Max((low - from) / step, (high - from) / step));
            }
            if (near <= far && (!hitInfo.collider || near < hitInfo.distance)) hitInfo = new RaycastHit { collider = box, distance = near };
        }
        return hitInfo.collider;
    }
}

// No clips or state graph: a cross-fade makes the state current, in transition for the fade's
// length, and every state lasts one second. stateName and normalizedTime are the stand-in's own.
public class Animator : Behaviour
{
    public string stateName { get; private set; } = "";
    float start, transitionEnd;
    readonly Dictionary<string, int> integers = new Dictionary<string, int>();

    public float normalizedTime => Time.time - start;
    public bool IsInTransition(int layerIndex) => Time.time < transitionEnd;

    public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
    {
        this.stateName = stateName;
        start = Time.time;
        transitionEnd = start + fixedTransitionDuration;
    }

    public void SetInteger(string name, int value) => integers[name] = value;
    public int GetInteger(string name) => integers.TryGetValue(name, out var value) ? value : 0;
}

public class Canvas : Behaviour { }

public class Texture : Object { }

public class Material
{
    public Color color = new Color(1, 1, 1);
    public Texture mainTexture;
}

public class MeshRenderer : Component
{
    public bool enabled = true;
    public Material material = new Material();
}

public static class Cursor
{
    public static bool visible = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
}
