// Stand-in for the Unity engine's UI mesh effects (UnityEngine.UI): the vertices and triangles of a
// graphic's mesh that the effects change; a test or the host gives the vertices, nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public partial struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public abstract partial class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>Vertices and triangle indices; the stream form lists the vertex of every index.</summary>
    public partial class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return verts.Count; } }
        public int currentIndexCount { get { return indices.Count; } }

        public void Clear() { verts.Clear(); indices.Clear(); }
        public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }

        /// <summary>Four corners clockwise from bottom left, as two triangles (0,1,2) and (2,3,0).</summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int s = this.verts.Count;
            this.verts.AddRange(verts);
            indices.AddRange(new[] { s, s + 1, s + 2, s + 2, s + 3, s });
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            foreach (var v in verts) { indices.Add(this.verts.Count); this.verts.Add(v); }
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in indices) stream.Add(verts[i]);
        }
    }
}
