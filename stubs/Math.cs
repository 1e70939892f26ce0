// Stand-in for the script host's GTA.Math.Vector3: a plain 3D vector with the operators the script uses.
using System;

namespace GTA.Math
{
    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public float Length() => (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).Length();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.X * f, a.Y * f, a.Z * f);

        public override string ToString() => FormattableString.Invariant($"{X:0.0} {Y:0.0} {Z:0.0}");
    }
}
