// Stand-in for Unity's UnityEngine.Matrix4x4 (engine stand-in, see README).
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    // Fields in column-major order (m<row><col>); this[row, col] and this[row + col * 4].
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        public float m00;
        public float m10;
        public float m20;
        public float m30;
        public float m01;
        public float m11;
        public float m21;
        public float m31;
        public float m02;
        public float m12;
        public float m22;
        public float m32;
        public float m03;
        public float m13;
        public float m23;
        public float m33;

        public float this[int index]
        {
            get
            {
                CheckIndex(index);
                return Unsafe.Add(ref m00, index);
            }
            set
            {
                CheckIndex(index);
                Unsafe.Add(ref m00, index) = value;
            }
        }

        public float this[int row, int column]
        {
            get { return this[Index(row, column)]; }
            set { this[Index(row, column)] = value; }
        }

        public static Matrix4x4 zero { get { return new Matrix4x4(); } }

        public static Matrix4x4 identity
        {
            get
            {
                Matrix4x4 m = new Matrix4x4();
                m.m00 = 1f;
                m.m11 = 1f;
                m.m22 = 1f;
                m.m33 = 1f;
                return m;
            }
        }

        // General inverse (Gauss-Jordan with partial pivoting); a singular matrix gives zero.
        public Matrix4x4 inverse
        {
            get
            {
                double[,] a = new double[4, 8];
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++)
                    {
                        a[r, c] = this[r, c];
                    }
                    a[r, r + 4] = 1.0;
                }
                for (int col = 0; col < 4; col++)
                {
                    int pivot = col;
                    for (int r = col + 1; r < 4; r++)
                    {
                        if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                        {
                            pivot = r;
                        }
                    }
                    if (Math.Abs(a[pivot, col]) < 1e-30)
                    {
                        return zero;
                    }
                    if (pivot != col)
                    {
                        for (int c = 0; c < 8; c++)
                        {
                            double tmp = a[col, c];
                            a[col, c] = a[pivot, c];
                            a[pivot, c] = tmp;
                        }
                    }
                    double p = a[col, col];
                    for (int c = 0; c < 8; c++)
                    {
                        a[col, c] /= p;
                    }
                    for (int r = 0; r < 4; r++)
                    {
                        if (r != col && a[r, col] != 0.0)
                        {
                            double f = a[r, col];
                            for (int c = 0; c < 8; c++)
                            {
                                a[r, c] -= f * a[col, c];
                            }
                        }
                    }
                }
                Matrix4x4 inv = new Matrix4x4();
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++)
                    {
                        inv[r, c] = (float)a[r, c + 4];
                    }
                }
                return inv;
            }
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            float x = m00 * p.x + m01 * p.y + m02 * p.z + m03;
            float y = m10 * p.x + m11 * p.y + m12 * p.z + m13;
            float z = m20 * p.x + m21 * p.y + m22 * p.z + m23;
            float w = 1f / (m30 * p.x + m31 * p.y + m32 * p.z + m33);
            return new Vector3(x * w, y * w, z * w);
        }

        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return new Vector3(
                m00 * p.x + m01 * p.y + m02 * p.z + m03,
                m10 * p.x + m11 * p.y + m12 * p.z + m13,
                m20 * p.x + m21 * p.y + m22 * p.z + m23);
        }

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(
                m00 * v.x + m01 * v.y + m02 * v.z,
                m10 * v.x + m11 * v.y + m12 * v.z,
                m20 * v.x + m21 * v.y + m22 * v.z);
        }

        // Translation * Rotation * Scale.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 m = new Matrix4x4();
            Vector3 cx = q * new Vector3(s.x, 0f, 0f);
            Vector3 cy = q * new Vector3(0f, s.y, 0f);
            Vector3 cz = q * new Vector3(0f, 0f, s.z);
            m.m00 = cx.x; m.m10 = cx.y; m.m20 = cx.z;
            m.m01 = cy.x; m.m11 = cy.y; m.m21 = cy.z;
            m.m02 = cz.x; m.m12 = cz.y; m.m22 = cz.z;
            m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 m = new Matrix4x4();
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
                }
            }
            return m;
        }

        /// <summary>
        /// Exact comparison of all sixteen floats in this stub, while Unity's == compares the
        /// columns as Vector4s, which tolerates tiny differences, so results from different
        /// arithmetic paths may match there but not here.
        /// </summary>
        public static bool operator ==(Matrix4x4 a, Matrix4x4 b) { return a.Equals(b); }
        public static bool operator !=(Matrix4x4 a, Matrix4x4 b) { return !a.Equals(b); }

        public bool Equals(Matrix4x4 other)
        {
            for (int i = 0; i < 16; i++)
            {
                if (!this[i].Equals(other[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object other) { return other is Matrix4x4 && Equals((Matrix4x4)other); }

        public override int GetHashCode()
        {
            int hash = 17;
            for (int i = 0; i < 16; i++)
            {
                hash = hash * 31 + this[i].GetHashCode();
            }
            return hash;
        }

        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            string s = "";
            for (int r = 0; r < 4; r++)
            {
                s += this[r, 0].ToString("F5", c) + "\t" + this[r, 1].ToString("F5", c) + "\t"
                    + this[r, 2].ToString("F5", c) + "\t" + this[r, 3].ToString("F5", c) + "\n";
            }
            return s;
        }

        static int Index(int row, int column)
        {
            if (row < 0 || row > 3 || column < 0 || column > 3)
            {
                throw new IndexOutOfRangeException("Invalid matrix index!");
            }
            return row + column * 4;
        }

        static void CheckIndex(int index)
        {
            if (index < 0 || index > 15)
            {
                throw new IndexOutOfRangeException("Invalid matrix index!");
            }
        }
    }
}
