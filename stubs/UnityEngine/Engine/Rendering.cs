// Stand-in for Unity's renderers and render assets (own code, not the engine's): nothing is drawn;
// renderers, sprites and meshes keep what callers set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    // A mesh is only its bounds here.
    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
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
    }
}

// DeviceQualityManage.cs only imports this namespace; one of its types makes it exist.
namespace UnityEngine.Rendering
{
    internal static class NamespaceMarker { }
}
