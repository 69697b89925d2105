// Stand-in for Managed DirectX 9 core maths (Microsoft.DirectX): Vector2/3/4, Matrix, Quaternion,
// Plane and GraphicsStream, with only the members the game calls. The maths are computed for real
// in DirectX conventions: left-handed, row vectors (v * M), translation in M41..M43.
// Also declares the empty namespace Microsoft.DirectX.Direct3DX, which the game only names in `using` lines.
using System;
using System.Linq;

namespace Microsoft.DirectX
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Empty => new Vector2();
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Empty => new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        /// <summary>The vector scaled to length 1 (the zero vector stays zero).</summary>
        public static Vector3 Normalize(Vector3 v)
        {
            float len = (float)Math.Sqrt(Dot(v, v));
            return len == 0 ? v : new Vector3(v.X / len, v.Y / len, v.Z / len);
        }

        /// <summary>Scales this vector to length 1.</summary>
        public void Normalize() { this = Normalize(this); }

        /// <summary>(X, Y, Z, 1) * m.</summary>
        public static Vector4 Transform(Vector3 v, Matrix m) => new Vector4(
            v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41,
            v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42,
            v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43,
            v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + m.M44);

        /// <summary>(X, Y, Z, 1) * m, divided by the resulting W.</summary>
        public static Vector3 TransformCoordinate(Vector3 v, Matrix m)
        {
            Vector4 r = Transform(v, m);
            float w = r.W == 0 ? 1 : r.W;
            return new Vector3(r.X / w, r.Y / w, r.Z / w);
        }

        /// <summary>Object space to screen space: this becomes (pixel X, pixel Y, depth in MinZ..MaxZ).</summary>
        public void Project(Direct3D.Viewport viewport, Matrix projection, Matrix view, Matrix world)
        {
            Vector3 c = TransformCoordinate(this, world * view * projection);
            X = viewport.X + (1 + c.X) * viewport.Width / 2;
            Y = viewport.Y + (1 - c.Y) * viewport.Height / 2;
            Z = viewport.MinZ + c.Z * (viewport.MaxZ - viewport.MinZ);
        }

        /// <summary>Screen space (pixel X, pixel Y, depth) back to object space; the inverse of Project.</summary>
        public static Vector3 Unproject(Vector3 v, Direct3D.Viewport viewport, Matrix projection, Matrix view, Matrix world)
        {
            float depth = viewport.MaxZ - viewport.MinZ;
            var c = new Vector3(
                (v.X - viewport.X) * 2 / viewport.Width - 1,
                1 - (v.Y - viewport.Y) * 2 / viewport.Height,
                depth == 0 ? 0 : (v.Z - viewport.MinZ) / depth);
            return TransformCoordinate(c, Matrix.Invert(world * view * projection));
        }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        /// <summary>Scales this vector by s.</summary>
        public void Multiply(float s) { X *= s; Y *= s; Z *= s; W *= s; }
    }

    public struct Quaternion
    {
        public float X, Y, Z, W;

        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        /// <summary>The rotation of Matrix.RotationYawPitchRoll: roll about Z, then pitch about X, then yaw about Y.</summary>
        public static Quaternion RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            double sy = Math.Sin(yaw / 2), cy = Math.Cos(yaw / 2);
            double sp = Math.Sin(pitch / 2), cp = Math.Cos(pitch / 2);
            double sr = Math.Sin(roll / 2), cr = Math.Cos(roll / 2);
            return new Quaternion(
                (float)(cy * sp * cr + sy * cp * sr),
                (float)(sy * cp * cr - cy * sp * sr),
                (float)(cy * cp * sr - sy * sp * cr),
                (float)(cy * cp * cr + sy * sp * sr));
        }

        /// <summary>Spherical interpolation from a (t = 0) to b (t = 1) along the shorter arc.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W;
            double sign = 1;
            if (dot < 0) { dot = -dot; sign = -1; }
            double wa, wb;
            if (dot > 0.9999)
            {
                wa = 1 - t;
                wb = t;
            }
            else
            {
                double angle = Math.Acos(dot), sin = Math.Sin(angle);
                wa = Math.Sin((1 - t) * angle) / sin;
                wb = Math.Sin(t * angle) / sin;
            }
            wb *= sign;
            return new Quaternion(
                (float)(wa * a.X + wb * b.X), (float)(wa * a.Y + wb * b.Y),
                (float)(wa * a.Z + wb * b.Z), (float)(wa * a.W + wb * b.W));
        }
    }

    /// <summary>The plane A*x + B*y + C*z + D = 0.</summary>
    public struct Plane
    {
        public float A, B, C, D;

        public Plane(float a, float b, float c, float d) { A = a; B = b; C = c; D = d; }

        public static Plane Empty => new Plane();

        /// <summary>The plane through three points, normal = normalized (p2 - p1) x (p3 - p1).</summary>
        public static Plane FromPoints(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            Vector3 n = Vector3.Normalize(Vector3.Cross(p2 - p1, p3 - p1));
            return new Plane(n.X, n.Y, n.Z, -Vector3.Dot(n, p1));
        }

        /// <summary>Scales the plane so that its normal (A, B, C) has length 1.</summary>
        public void Normalize()
        {
            float len = (float)Math.Sqrt(A * A + B * B + C * C);
            if (len == 0) return;
            A /= len; B /= len; C /= len; D /= len;
        }

        /// <summary>Where the line through p1 and p2 meets the plane; the zero vector when they are parallel.</summary>
        public static Vector3 IntersectLine(Plane plane, Vector3 p1, Vector3 p2)
        {
            var n = new Vector3(plane.A, plane.B, plane.C);
            Vector3 dir = p2 - p1;
            float denom = Vector3.Dot(n, dir);
            if (denom == 0) return Vector3.Empty;
            float t = -(Vector3.Dot(n, p1) + plane.D) / denom;
            return new Vector3(p1.X + t * dir.X, p1.Y + t * dir.Y, p1.Z + t * dir.Z);
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity => new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 };

        public static Matrix Multiply(Matrix a, Matrix b)
        {
            Matrix r;
            r.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41;
            r.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42;
            r.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43;
            r.M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44;
            r.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41;
            r.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42;
            r.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43;
            r.M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44;
            r.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41;
            r.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42;
            r.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43;
            r.M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44;
            r.M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41;
            r.M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42;
            r.M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43;
            r.M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44;
            return r;
        }

        public static Matrix operator *(Matrix a, Matrix b) => Multiply(a, b);

        public static Matrix operator +(Matrix a, Matrix b) => Combine(a, b, 1);

        public static Matrix operator -(Matrix a, Matrix b) => Combine(a, b, -1);

        public static bool operator ==(Matrix a, Matrix b) => a.Equals(b);

        public static bool operator !=(Matrix a, Matrix b) => !a.Equals(b);

        public override bool Equals(object obj) =>
            obj is Matrix m && ToArray().SequenceEqual(m.ToArray());

        public override int GetHashCode()
        {
            int h = 17;
            foreach (float f in ToArray()) h = h * 31 + f.GetHashCode();
            return h;
        }

        /// <summary>The inverse of m; a singular m is returned unchanged.</summary>
        public static Matrix Invert(Matrix m)
        {
            float[] a = m.ToArray(), inv = new float[16];
            inv[0] = a[5] * a[10] * a[15] - a[5] * a[11] * a[14] - a[9] * a[6] * a[15] + a[9] * a[7] * a[14] + a[13] * a[6] * a[11] - a[13] * a[7] * a[10];
            inv[4] = -a[4] * a[10] * a[15] + a[4] * a[11] * a[14] + a[8] * a[6] * a[15] - a[8] * a[7] * a[14] - a[12] * a[6] * a[11] + a[12] * a[7] * a[10];
            inv[8] = a[4] * a[9] * a[15] - a[4] * a[11] * a[13] - a[8] * a[5] * a[15] + a[8] * a[7] * a[13] + a[12] * a[5] * a[11] - a[12] * a[7] * a[9];
            inv[12] = -a[4] * a[9] * a[14] + a[4] * a[10] * a[13] + a[8] * a[5] * a[14] - a[8] * a[6] * a[13] - a[12] * a[5] * a[10] + a[12] * a[6] * a[9];
            inv[1] = -a[1] * a[10] * a[15] + a[1] * a[11] * a[14] + a[9] * a[2] * a[15] - a[9] * a[3] * a[14] - a[13] * a[2] * a[11] + a[13] * a[3] * a[10];
            inv[5] = a[0] * a[10] * a[15] - a[0] * a[11] * a[14] - a[8] * a[2] * a[15] + a[8] * a[3] * a[14] + a[12] * a[2] * a[11] - a[12] * a[3] * a[10];
            inv[9] = -a[0] * a[9] * a[15] + a[0] * a[11] * a[13] + a[8] * a[1] * a[15] - a[8] * a[3] * a[13] - a[12] * a[1] * a[11] + a[12] * a[3] * a[9];
            inv[13] = a[0] * a[9] * a[14] - a[0] * a[10] * a[13] - a[8] * a[1] * a[14] + a[8] * a[2] * a[13] + a[12] * a[1] * a[10] - a[12] * a[2] * a[9];
            inv[2] = a[1] * a[6] * a[15] - a[1] * a[7] * a[14] - a[5] * a[2] * a[15] + a[5] * a[3] * a[14] + a[13] * a[2] * a[7] - a[13] * a[3] * a[6];
            inv[6] = -a[0] * a[6] * a[15] + a[0] * a[7] * a[14] + a[4] * a[2] * a[15] - a[4] * a[3] * a[14] - a[12] * a[2] * a[7] + a[12] * a[3] * a[6];
            inv[10] = a[0] * a[5] * a[15] - a[0] * a[7] * a[13] - a[4] * a[1] * a[15] + a[4] * a[3] * a[13] + a[12] * a[1] * a[7] - a[12] * a[3] * a[5];
            inv[14] = -a[0] * a[5] * a[14] + a[0] * a[6] * a[13] + a[4] * a[1] * a[14] - a[4] * a[2] * a[13] - a[12] * a[1] * a[6] + a[12] * a[2] * a[5];
            inv[3] = -a[1] * a[6] * a[11] + a[1] * a[7] * a[10] + a[5] * a[2] * a[11] - a[5] * a[3] * a[10] - a[9] * a[2] * a[7] + a[9] * a[3] * a[6];
            inv[7] = a[0] * a[6] * a[11] - a[0] * a[7] * a[10] - a[4] * a[2] * a[11] + a[4] * a[3] * a[10] + a[8] * a[2] * a[7] - a[8] * a[3] * a[6];
            inv[11] = -a[0] * a[5] * a[11] + a[0] * a[7] * a[9] + a[4] * a[1] * a[11] - a[4] * a[3] * a[9] - a[8] * a[1] * a[7] + a[8] * a[3] * a[5];
            inv[15] = a[0] * a[5] * a[10] - a[0] * a[6] * a[9] - a[4] * a[1] * a[10] + a[4] * a[2] * a[9] + a[8] * a[1] * a[6] - a[8] * a[2] * a[5];
            float det = a[0] * inv[0] + a[1] * inv[4] + a[2] * inv[8] + a[3] * inv[12];
            if (det == 0) return m;
            for (int i = 0; i < 16; i++) inv[i] /= det;
            return FromArray(inv);
        }

        /// <summary>Replaces this matrix by its inverse.</summary>
        public void Invert() { this = Invert(this); }

        public static Matrix Translation(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M41 = x; m.M42 = y; m.M43 = z;
            return m;
        }

        public static Matrix Translation(Vector3 v) => Translation(v.X, v.Y, v.Z);

        public static Matrix Scaling(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M11 = x; m.M22 = y; m.M33 = z;
            return m;
        }

        public static Matrix Scaling(Vector3 v) => Scaling(v.X, v.Y, v.Z);

        public static Matrix RotationZ(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix m = Identity;
            m.M11 = c; m.M12 = s;
            m.M21 = -s; m.M22 = c;
            return m;
        }

        /// <summary>Roll about Z, then pitch about X, then yaw about Y.</summary>
        public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll) =>
            RotationQuaternion(Quaternion.RotationYawPitchRoll(yaw, pitch, roll));

        public static Matrix RotationQuaternion(Quaternion q)
        {
            float xx = q.X * q.X, yy = q.Y * q.Y, zz = q.Z * q.Z;
            float xy = q.X * q.Y, xz = q.X * q.Z, yz = q.Y * q.Z;
            float wx = q.W * q.X, wy = q.W * q.Y, wz = q.W * q.Z;
            Matrix m = Identity;
            m.M11 = 1 - 2 * (yy + zz); m.M12 = 2 * (xy + wz); m.M13 = 2 * (xz - wy);
            m.M21 = 2 * (xy - wz); m.M22 = 1 - 2 * (xx + zz); m.M23 = 2 * (yz + wx);
            m.M31 = 2 * (xz + wy); m.M32 = 2 * (yz - wx); m.M33 = 1 - 2 * (xx + yy);
            return m;
        }

        /// <summary>Left-handed view matrix of a camera at eye looking at target.</summary>
        public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
        {
            Vector3 z = Vector3.Normalize(target - eye);
            Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
            Vector3 y = Vector3.Cross(z, x);
            Matrix m = Identity;
            m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
            m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
            m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
            m.M41 = -Vector3.Dot(x, eye); m.M42 = -Vector3.Dot(y, eye); m.M43 = -Vector3.Dot(z, eye);
            return m;
        }

        /// <summary>Left-handed perspective projection; depth 0 at the near plane, 1 at the far plane.</summary>
        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znear, float zfar)
        {
            float yScale = (float)(1 / Math.Tan(fieldOfViewY / 2));
            var m = new Matrix();
            m.M11 = yScale / aspectRatio;
            m.M22 = yScale;
            m.M33 = zfar / (zfar - znear);
            m.M34 = 1;
            m.M43 = -znear * zfar / (zfar - znear);
            return m;
        }

        // The instance forms below replace this matrix (they do not multiply into it).

        public void Translate(float x, float y, float z) { this = Translation(x, y, z); }

        public void Translate(Vector3 v) { this = Translation(v); }

        public void Scale(float x, float y, float z) { this = Scaling(x, y, z); }

        public void Scale(Vector3 v) { this = Scaling(v); }

        public void RotateZ(float angle) { this = RotationZ(angle); }

        public void RotateYawPitchRoll(float yaw, float pitch, float roll) { this = RotationYawPitchRoll(yaw, pitch, roll); }

        private static Matrix Combine(Matrix a, Matrix b, float sign)
        {
            float[] x = a.ToArray(), y = b.ToArray();
            for (int i = 0; i < 16; i++) x[i] += sign * y[i];
            return FromArray(x);
        }

        private float[] ToArray() => new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };

        private static Matrix FromArray(float[] a) => new Matrix
        {
            M11 = a[0], M12 = a[1], M13 = a[2], M14 = a[3],
            M21 = a[4], M22 = a[5], M23 = a[6], M24 = a[7],
            M31 = a[8], M32 = a[9], M33 = a[10], M34 = a[11],
            M41 = a[12], M42 = a[13], M43 = a[14], M44 = a[15],
        };
    }

    /// <summary>What VertexBuffer.Lock hands out: Write stores the written array in the buffer.</summary>
    public class GraphicsStream : IDisposable
    {
        private readonly Direct3D.VertexBuffer buffer;

        internal GraphicsStream(Direct3D.VertexBuffer buffer) { this.buffer = buffer; }

        /// <summary>
        /// Each call replaces the buffer's whole Data with this array, so a second Write discards
        /// the first, and no position is kept or advanced; the real GraphicsStream is a
        /// System.IO.Stream over the locked memory that writes at its current position and moves
        /// that position forward.
        /// </summary>
        public void Write(Array data) { buffer.Data = data; }

        public void Dispose() { }
    }
}

namespace Microsoft.DirectX.Direct3DX
{
    // A namespace exists in a compiled assembly only through a type in it.
    internal static class NamespaceMarker { }
}
