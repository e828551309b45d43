// Stand-in for Unity's renderers and render assets (own code, not the engine's): nothing is drawn;
// renderers, materials, textures, sprites and meshes keep what callers set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

        // Any name gives the same shader object each time.
        public static Shader Find(string name)
        {
            Shader s;
            if (name == null) return null;
            if (!s_Found.TryGetValue(name, out s) || s == null) s_Found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    // Properties by name; "_Color" and "_MainTex" back color and mainTexture.
    public class Material : Object
    {
        [System.NonSerialized] Dictionary<string, object> m_Props;
        public Shader shader;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            foreach (var p in source.Props) Props[p.Key] = p.Value;
        }

        Dictionary<string, object> Props { get { return m_Props ?? (m_Props = new Dictionary<string, object>()); } }

        T Get<T>(string name, T fallback)
        {
            object v;
            return name != null && Props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { Props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { Props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetTexture(string name, Texture value) { Props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex" || (name != null && Props.ContainsKey(name)); }
    }

    // A mesh is only its bounds here.
    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh
        {
            get { return sharedMesh ?? (sharedMesh = new Mesh()); }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [System.NonSerialized] bool m_Instanced;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set
            {
                if (sharedMaterials.Length == 0) sharedMaterials = new Material[1];
                sharedMaterials[0] = value;
            }
        }

        // The renderer's own copies of its materials, made on first use.
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() };
                    var own = new Material[sharedMaterials.Length];
                    for (int i = 0; i < own.Length; i++) own[i] = sharedMaterials[i] != null ? new Material(sharedMaterials[i]) : new Material();
                    sharedMaterials = own;
                    m_Instanced = true;
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value ?? new Material[0]; m_Instanced = true; }
        }

        public Material material
        {
            get { return materials[0]; }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        // A unit box at the object, scaled by it.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        [System.NonSerialized] List<Vector3> m_Points;

        List<Vector3> Points { get { return m_Points ?? (m_Points = new List<Vector3>()); } }

        public int positionCount
        {
            get { return Points.Count; }
            set
            {
                while (Points.Count < value) Points.Add(Vector3.zero);
                if (value >= 0 && Points.Count > value) Points.RemoveRange(value, Points.Count - value);
            }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        // An index outside the count is ignored.
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < Points.Count) Points[index] = position;
        }

        public Vector3 GetPosition(int index) { return index >= 0 && index < Points.Count ? Points[index] : Vector3.zero; }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; positions != null && i < positions.Length && i < Points.Count; i++) Points[i] = positions[i];
        }

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}

// DeviceQualityManage.cs only imports this namespace; one of its types makes it exist.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
