// A stand-in for Unity's engine: time, input, settings, maths and plain assets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public static class Time
{
    public static float time;
    public static float deltaTime;
    public static float timeScale = 1;
}

public enum KeyCode
{
    Escape,
    Q
}

public static class Input
{
    static readonly HashSet<string> _pressed = new();
    static readonly Dictionary<string, float> _axes = new();

    /// <summary>
    /// An unknown button or axis name gives false or 0 here, where Unity throws an
    /// ArgumentException for a name missing from its input settings.
    /// </summary>
    public static bool GetButtonDown(string buttonName) => _pressed.Contains(buttonName);

    public static bool GetKeyDown(KeyCode key) => _pressed.Contains(key.ToString());

    public static float GetAxisRaw(string axisName) => _axes.GetValueOrDefault(axisName);

    // host: a button or key down this frame
    public static void Press(string name) => _pressed.Add(name);

    // host: an axis held this frame
    public static void SetAxis(string name, float value) => _axes[name] = value;

    internal static void Clear()
    {
        _pressed.Clear();
        _axes.Clear();
    }
}

public enum CursorLockMode
{
    None,
    Locked
}

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Application
{
    // host: read to end the run
    public static bool quitRequested;

    /// <summary>
    /// Quit only raises the flag here, while Unity's Quit ends a built player.
    /// </summary>
    public static void Quit() => quitRequested = true;
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live in memory only, and only floats, where Unity's PlayerPrefs keep them on disk
    /// between runs.
    /// </summary>
    static readonly Dictionary<string, float> _floats = new();

    public static float GetFloat(string key, float defaultValue = 0) => _floats.GetValueOrDefault(key, defaultValue);

    public static void SetFloat(string key, float value) => _floats[key] = value;

    public static void DeleteAll() => _floats.Clear();
}

public class Camera : Behaviour
{
    /// <summary>
    /// Disabled cameras are not skipped here, unlike Unity's main, which takes the first enabled
    /// camera tagged MainCamera.
    /// </summary>
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
}

public static class Random
{
    static System.Random _random = new();

    public static void InitState(int seed) => _random = new System.Random(seed);

    public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static float Sqrt(float f) => MathF.Sqrt(f);

    public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;

    public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 right => new(1, 0, 0);

    public float magnitude => MathF.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    internal float this[int axis]
    {
        get => axis == 0 ? x : axis == 1 ? y : z;
        set => this = axis == 0 ? new(value, y, z) : axis == 1 ? new(x, value, z) : new(x, y, value);
    }

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    internal static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);

    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

// Left-handed, Y up: Euler turns about Z, then X, then Y, so Euler(0, 90, 0) takes forward to
// right.
public struct Quaternion
{
    const float Degrees = 180 / MathF.PI;

    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new(0, 0, 0, 1);

    public static Quaternion Euler(float x, float y, float z) => About(Vector3.up, y) * About(Vector3.right, x) * About(Vector3.forward, z);

    static Quaternion About(Vector3 axis, float angle)
    {
        Vector3 v = axis * MathF.Sin(angle / Degrees / 2);
        return new(v.x, v.y, v.z, MathF.Cos(angle / Degrees / 2));
    }

    // Roll stays zero: no up vector that the scripts pass is tilted sideways.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        float flat = MathF.Sqrt(forward.x * forward.x + forward.z * forward.z);
        return Euler(MathF.Atan2(-forward.y, flat) * Degrees, MathF.Atan2(forward.x, forward.z) * Degrees, 0);
    }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    public static Quaternion Inverse(Quaternion rotation) => new(-rotation.x, -rotation.y, -rotation.z, rotation.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        var u = new Vector3(rotation.x, rotation.y, rotation.z);
        Vector3 t = 2 * Vector3.Cross(u, point);
        return point + rotation.w * t + Vector3.Cross(u, t);
    }
}

public struct Color
{
    /// <summary>
    /// Color has no channels here, so white is an empty value rather than Unity's opaque white of
    /// (1, 1, 1, 1).
    /// </summary>
    public static Color white => new();
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

// Editor drawing: nothing to show here.
public static class Gizmos
{
    public static Color color;

    public static void DrawWireSphere(Vector3 center, float radius)
    {
    }
}

public class ScriptableObject : Object
{
}

public class Texture : Object
{
}

public class Texture2D : Texture
{
}

public class Sprite : Object
{
}

public class AudioClip : Object
{
    public float length;
}
