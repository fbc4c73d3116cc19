// Stand-in for the host game's API (not the host itself): vector, matrix and MathF members the camera effects use.
using System;

namespace TaleWorlds.Library
{
    public static partial class MathF
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
    }

    public partial struct Vec2
    {
        /// <summary>
        /// Any index other than 0 reads or writes y here, as does any index other than 0 or 1 for z
        /// in Vec3 and u in Mat3, where the game's indexers throw IndexOutOfRangeException for an
        /// index out of range.
        /// </summary>
        public float this[int i] { get => i == 0 ? x : y; set { if (i == 0) x = value; else y = value; } }
    }

    public partial struct Vec3
    {
        public float this[int i] { get => i == 0 ? x : i == 1 ? y : z; set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; } }
        public Vec3 ProjectOnUnitVector(Vec3 ov) => ov * DotProduct(this, ov);
        public static Vec3 Lerp(Vec3 v1, Vec3 v2, float alpha) => v1 + (v2 - v1) * alpha;
        public Vec3 RotateAbout(Vec3 k, float a) => this * (float)Math.Cos(a) + CrossProduct(k, this) * (float)Math.Sin(a) + k * (DotProduct(k, this) * (1f - (float)Math.Cos(a)));
    }

    public partial struct Mat3
    {
        public Vec3 this[int i] { get => i == 0 ? s : i == 1 ? f : u; set { if (i == 0) s = value; else if (i == 1) f = value; else u = value; } }
        public static Mat3 Lerp(Mat3 m1, Mat3 m2, float alpha) => new Mat3(Vec3.Lerp(m1.s, m2.s, alpha), Vec3.Lerp(m1.f, m2.f, alpha), Vec3.Lerp(m1.u, m2.u, alpha));
    }

    public partial struct MatrixFrame
    {
        public void Rotate(float radian, Vec3 axis) { Vec3 k = axis.NormalizedCopy(); rotation = new Mat3(rotation.s.RotateAbout(k, radian), rotation.f.RotateAbout(k, radian), rotation.u.RotateAbout(k, radian)); }
        public static MatrixFrame Lerp(MatrixFrame m1, MatrixFrame m2, float alpha) => new MatrixFrame(Mat3.Lerp(m1.rotation, m2.rotation, alpha), Vec3.Lerp(m1.origin, m2.origin, alpha));
        public static bool operator ==(MatrixFrame m1, MatrixFrame m2) => m1.origin == m2.origin && m1.rotation.s == m2.rotation.s && m1.rotation.f == m2.rotation.f && m1.rotation.u == m2.rotation.u;
        public static bool operator !=(MatrixFrame m1, MatrixFrame m2) => !(m1 == m2);
        public override bool Equals(object o) => o is MatrixFrame m && m == this;
        public override int GetHashCode() => origin.GetHashCode();
    }
}
