// Stand-in for Unity (UnityEngine): Vector3, Quaternion and Color, with only the members that the scripts use;
// the rotation math is System.Numerics'.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Equality is the struct's exact field-by-field Equals with no == operator, unlike Unity's ==,
    /// which counts vectors within a tiny distance as equal.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z)
        {
        }

        internal N.Vector3 n => new N.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => n.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public struct Quaternion
    {
        const float Deg2Rad = MathF.PI / 180;
        public float x, y, z, w;

        internal Quaternion(N.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        N.Quaternion n => new N.Quaternion(x, y, z, w);

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        // Unity's order: z, then x, then y; positive x tilts the forward down.
        public static Quaternion Euler(Vector3 euler) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(euler.y * Deg2Rad, euler.x * Deg2Rad, euler.z * Deg2Rad));

        // Up is Vector3.up; a zero forward gives the identity.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Euler(new Vector3(-MathF.Asin(f.y) / Deg2Rad, MathF.Atan2(f.x, f.z) / Deg2Rad, 0));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.n, b.n, Math.Clamp(t, 0, 1)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.n * b.n);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(N.Vector3.Transform(v.n, q.n));
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
