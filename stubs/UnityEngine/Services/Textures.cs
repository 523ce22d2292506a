// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture, TextureWrapMode, Sprite and Shader
// (engine stand-in, see README). They keep their values; Texture2D reads the size of PNG/JPEG data.
namespace UnityEngine
{
    /// <summary>
    /// Keep texture, sprite and shader data as plain values: a Texture2D takes its size from its
    /// constructor or from PNG or JPEG data given to LoadEncoded, and the other types hold only
    /// what is set on them. This enum has only Repeat and Clamp, unlike Unity, which also has
    /// Mirror and MirrorOnce.
    /// </summary>
    public enum TextureWrapMode
    {
        Repeat, Clamp
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width;
        [SerializeField] protected int m_Height;
        [SerializeField] private TextureWrapMode m_WrapMode;

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }

        public TextureWrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }
    }

    public class Texture2D : Texture
    {
        private byte[] m_Encoded;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        // Keeps PNG or JPEG data and takes its size; anything else gives Unity's 8x8 error image.
        internal bool LoadEncoded(byte[] data)
        {
            int w, h;
            if (data != null && (ReadPngSize(data, out w, out h) || ReadJpegSize(data, out w, out h)))
            {
                m_Width = w;
                m_Height = h;
                m_Encoded = (byte[])data.Clone();
                return true;
            }
            m_Width = 8;
            m_Height = 8;
            m_Encoded = null;
            return false;
        }

        private static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < sig.Length; i++)
            {
                if (d[i] != sig[i])
                {
                    return false;
                }
            }
            w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return w > 0 && h > 0;
        }

        private static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int p = 2;
            while (p + 9 < d.Length)
            {
                if (d[p] != 0xFF)
                {
                    return false;
                }
                int marker = d[p + 1];
                int len = (d[p + 2] << 8) | d[p + 3];
                // Start-of-frame markers carry the size (C4, C8 and CC are other segments).
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[p + 5] << 8) | d[p + 6];
                    w = (d[p + 7] << 8) | d[p + 8];
                    return w > 0 && h > 0;
                }
                p += 2 + len;
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        [SerializeField] private int m_Depth;
        [SerializeField] private bool m_AutoGenerateMips = true;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            m_Depth = depth;
        }

        public int depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        public bool autoGenerateMips
        {
            get { return m_AutoGenerateMips; }
            set { m_AutoGenerateMips = value; }
        }
    }

    public class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        /// <summary>
        /// The pivot is ignored in this stub, unlike Unity, where it sets the sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            return sprite;
        }
    }

    public class Shader : Object
    {
    }
}
