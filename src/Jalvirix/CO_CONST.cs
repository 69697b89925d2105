/*
 * Shared constants and vertex layouts for Direct3D rendering. It provides an identity matrix, a
 * NOCHANGE value of -1, and indices 0 to 11 naming slots for size, position, yaw/pitch/roll,
 * ALPHA, TEXNUM and ISDEST. It also provides three vertex structs, each with a static Format whose
 * flags must match the order and types of its fields.
 */
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using Jalvirix;
using WMPLib;


namespace Jalvirix
{
    public class CO_CONST
    {
        /// <summary>
        /// Holds the identity matrix, not an all-zero matrix.
        /// </summary>
        public static Matrix ZEROMAT = Matrix.Identity;

        public const int NOCHANGE = -1;

        public static int SIZE_X = 0;

        public static int SIZE_Y = 1;

        public static int SIZE_Z = 2;

        public static int POSI_X = 3;

        public static int POSI_Y = 4;

        public static int POSI_Z = 5;

        public static int ROTATE_YAW = 6;

        public static int ROTATE_PITCH = 7;

        public static int ROTATE_ROLL = 8;

        public static int ALPHA = 9;

        public static int TEXNUM = 10;

        public static int ISDEST = 11;
    }

    public struct NormalMesh
    {
        public Vector3 p;
        public Vector3 n;
        public Vector2 tex1;
        public Vector2 tex2;
        public static readonly VertexFormats Format =
            VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture1 | VertexFormats.Texture2;
    }

    public struct NormalMeshShadow
    {
        public Vector3 p;
        public Vector3 n;
        public int col;

        public static readonly VertexFormats Format = 
            VertexFormats.Position | VertexFormats.Normal | VertexFormats.Diffuse;
    }

    public struct SkinnedMesh
    {
        public Vector3	p;
		public float	blend1;
		public float	blend2;
		public float	blend3;
		public float	blend4;
		public int		index;
		public int		col;
		public Vector2  tex1;

        /// <summary>
        /// PositionBlend5 with LastBetaUByte4 reads the four blend floats as weights, and the index
        /// field as four packed byte indices. The field order position, blends, index, colour,
        /// texture must stay as declared.
        /// </summary>
        public static readonly VertexFormats Format =
            VertexFormats.PositionBlend5 | VertexFormats.LastBetaUByte4 | VertexFormats.Diffuse | VertexFormats.Texture1;

    }
}
