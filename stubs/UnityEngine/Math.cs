// Stand-in for the Unity engine: math types.
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    internal N.Vector3 N => new(x, y, z);
    internal static Vector3 From(N.Vector3 v) => new(v.X, v.Y, v.Z);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion
{
    internal N.Quaternion q;
    Quaternion(N.Quaternion q) => this.q = q;
    public static Quaternion identity => new(N.Quaternion.Identity);
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
    public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.From(N.Vector3.Transform(v.N, a.q));

    // Unity's order: z first, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        new(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg, x * Mathf.Deg, z * Mathf.Deg));

    public static Quaternion FromToRotation(Vector3 from, Vector3 to) => from.N == default || to.N == default ? identity
        : new(N.Quaternion.Normalize(new(N.Vector3.Cross(from.N, to.N), from.N.Length() * to.N.Length() + N.Vector3.Dot(from.N, to.N))));

    public Vector3 eulerAngles
    {
        get
        {
            float x = q.X, y = q.Y, z = q.Z, w = q.W;
            float Angle(double r) => ((float)(r / Mathf.Deg) % 360 + 360) % 360;
            return new(Angle(Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1))),
                Angle(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
                Angle(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        }
    }
}

public static class Mathf
{
    public const float PI = MathF.PI;
    internal const float Deg = PI / 180;
    public static float Sin(float f) => MathF.Sin(f);
}

public static class Random
{
    static readonly System.Random random = new();
    /// <summary>
    /// NextSingle never returns 1, while Unity's Random.value can return both 0 and 1.
    /// </summary>
    public static float value => random.NextSingle();
    public static int Range(int min, int max) => random.Next(min, max);
}

public struct LayerMask
{
    int value;
    public static implicit operator int(LayerMask m) => m.value;
    public static implicit operator LayerMask(int v) => new() { value = v };
}
