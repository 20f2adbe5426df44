// Stands in for the Unity engine (UnityEngine.dll): its vectors. Equality is exact, as BugPathScript keys a Dictionary by Vector3.
using System;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public Vector3(float x, float y) : this(x, y, 0.0f)
        {
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => MathF.Sqrt(Dot(this, this));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        /// <summary>
        /// A zero vector gives NaN components here, where Unity returns zero for a vector too small
        /// to normalize.
        /// </summary>
        public static Vector3 Normalize(Vector3 value) => value * (1.0f / value.magnitude);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0.0f, 1.0f);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public record struct Vector3Int(int x, int y, int z);
}
