// Stand-in for Unity's UnityEngine.Material, Mesh, MeshFilter, Renderer, MeshRenderer, SkinnedMeshRenderer,
// LineRenderer, OcclusionPortal, GL, Graphics, Gizmos, GUI, ScaleMode and the UnityEngine.Rendering
// namespace (engine stand-in, see README). Rendering keeps values only and draws nothing.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off, On, TwoSided, ShadowsOnly
    }
}

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        // Float, colour and vector properties by name (floats in x); textures with their scale (xy) and offset (zw).
        [SerializeField] private List<string> m_Names = new List<string>();
        [SerializeField] private List<Vector4> m_Values = new List<Vector4>();
        [SerializeField] private List<string> m_TexNames = new List<string>();
        [SerializeField] private List<Texture> m_Textures = new List<Texture>();
        [SerializeField] private List<Vector4> m_TexST = new List<Vector4>();
        [SerializeField] private List<string> m_Keywords = new List<string>();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            m_Names.AddRange(source.m_Names);
            m_Values.AddRange(source.m_Values);
            m_TexNames.AddRange(source.m_TexNames);
            m_Textures.AddRange(source.m_Textures);
            m_TexST.AddRange(source.m_TexST);
            m_Keywords.AddRange(source.m_Keywords);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value)
        {
            SetVector(name, new Vector4(value, 0f, 0f, 0f));
        }

        public void SetInt(string name, int value)
        {
            SetFloat(name, value);
        }

        public void SetColor(string name, Color value)
        {
            SetVector(name, new Vector4(value.r, value.g, value.b, value.a));
        }

        public Color GetColor(string name)
        {
            Vector4 v = GetVector(name);
            return new Color(v.x, v.y, v.z, v.w);
        }

        public void SetVector(string name, Vector4 value)
        {
            int i = m_Names.IndexOf(name);
            if (i < 0)
            {
                m_Names.Add(name);
                m_Values.Add(value);
            }
            else
            {
                m_Values[i] = value;
            }
        }

        public Vector4 GetVector(string name)
        {
            int i = m_Names.IndexOf(name);
            return i < 0 ? new Vector4(0f, 0f, 0f, 0f) : m_Values[i];
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[TexIndex(name)] = value;
        }

        public Texture GetTexture(string name)
        {
            int i = m_TexNames.IndexOf(name);
            return i < 0 ? null : m_Textures[i];
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            int i = TexIndex(name);
            Vector4 st = m_TexST[i];
            m_TexST[i] = new Vector4(st.x, st.y, value.x, value.y);
        }

        public Vector2 GetTextureOffset(string name)
        {
            int i = m_TexNames.IndexOf(name);
            return i < 0 ? new Vector2(0f, 0f) : new Vector2(m_TexST[i].z, m_TexST[i].w);
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            int i = TexIndex(name);
            Vector4 st = m_TexST[i];
            m_TexST[i] = new Vector4(value.x, value.y, st.z, st.w);
        }

        public void EnableKeyword(string keyword)
        {
            if (!m_Keywords.Contains(keyword))
            {
                m_Keywords.Add(keyword);
            }
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return m_Keywords.Contains(keyword);
        }

        // Activates a pass for drawing; nothing is drawn.
        public bool SetPass(int pass)
        {
            return true;
        }

        private int TexIndex(string name)
        {
            int i = m_TexNames.IndexOf(name);
            if (i < 0)
            {
                m_TexNames.Add(name);
                m_Textures.Add(null);
                m_TexST.Add(new Vector4(1f, 1f, 0f, 0f));
                i = m_TexNames.Count - 1;
            }
            return i;
        }
    }

    public class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

        public Mesh()
        {
        }

        internal Mesh(Mesh source)
        {
            name = source.name;
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_Normals = (Vector3[])source.m_Normals.Clone();
            m_UV = (Vector2[])source.m_UV.Clone();
            m_SubMeshes = new List<int[]>();
            foreach (int[] s in source.m_SubMeshes)
            {
                m_SubMeshes.Add((int[])s.Clone());
            }
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_UV.Clone(); }
            set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        // All sub-meshes' triangles; setting replaces them with one sub-mesh.
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] s in m_SubMeshes)
                {
                    all.AddRange(s);
                }
                return all.ToArray();
            }
            set
            {
                m_SubMeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() };
            }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])m_SubMeshes[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            // The indices are stored without checks. Unity rejects, with a logged error, triangle
            // lists whose indices reach past the vertex count or whose length is not a multiple of
            // three.
            m_SubMeshes[submesh] = (int[])triangles.Clone();
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        private bool m_Owned;

        // The filter's own copy of the shared mesh, made on first use (an empty mesh if there is none).
        public Mesh mesh
        {
            get
            {
                if (!m_Owned)
                {
                    // The copy keeps the shared mesh's name unchanged; Unity names its instanced
                    // copy after the original with " Instance" appended.
                    m_Mesh = m_Mesh != null ? new Mesh(m_Mesh) : new Mesh();
                    m_Owned = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_Owned = true;
            }
        }

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                m_Owned = false;
            }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        private bool m_Owned;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { SetAll(value); }
        }

        // The renderer's own copies of its materials, made on first use, as Unity does.
        public Material material
        {
            get
            {
                Own();
                return m_Materials.Length > 0 ? m_Materials[0] : null;
            }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get
            {
                Own();
                return (Material[])m_Materials.Clone();
            }
            set { SetAll(value); }
        }

        private void Own()
        {
            if (m_Owned)
            {
                return;
            }
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] != null)
                {
                    Material copy = new Material(m_Materials[i]);
                    copy.name = m_Materials[i].name + " (Instance)";
                    m_Materials[i] = copy;
                }
            }
            m_Owned = true;
        }

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            else
            {
                m_Materials = (Material[])m_Materials.Clone();
            }
            m_Materials[0] = value;
            m_Owned = false;
        }

        private void SetAll(Material[] value)
        {
            m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
            m_Owned = false;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[2];
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private float m_EndWidth = 1f;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, value); }
        }

        public float startWidth
        {
            get { return m_StartWidth; }
            set { m_StartWidth = value; }
        }

        public float endWidth
        {
            get { return m_EndWidth; }
            set { m_EndWidth = value; }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        public void SetWidth(float start, float end)
        {
            m_StartWidth = start;
            m_EndWidth = end;
        }
    }

    public class OcclusionPortal : Component
    {
        [SerializeField] private bool m_Open = true;

        public bool open
        {
            get { return m_Open; }
            set { m_Open = value; }
        }
    }

    // Immediate-mode drawing calls: nothing is drawn.
    public static class GL
    {
        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void Viewport(Rect pixelRect)
        {
        }
    }

    // Blits and draws copy and draw nothing.
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
        }

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// Gizmo calls draw nothing in this stub; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public enum ScaleMode
    {
        StretchToFill, ScaleAndCrop, ScaleToFit
    }

    public static class GUI
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
        }

        // True in the frame the left mouse button is released over the button (GUI space: y down,
        // through GUI.matrix).
        public static bool Button(Rect position, string text)
        {
            // Any left-button release inside the rectangle counts, wherever the press began.
            // Unity's GUI.Button is true only when the press also started on the button. The text
            // is ignored, and the check reads Input rather than the current GUI event, so it works
            // outside OnGUI.
            if (!Input.GetMouseButtonUp(0))
            {
                return false;
            }
            Vector3 mouse = Input.mousePosition;
            Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(mouse.x, Screen.height - mouse.y, 0f));
            return p.x >= position.x && p.x < position.x + position.width && p.y >= position.y && p.y < position.y + position.height;
        }
    }
}
