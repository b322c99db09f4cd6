// Stand-in for the Unity engine's Material and the materials of renderers and UI graphics: the
// values set on them are kept; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        public Material() { }
        /// <summary>A new material with source's values, as Unity's copy constructor makes.</summary>
        public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; vectors = new Dictionary<string, Vector4>(source.vectors); }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out var v) ? v : Vector4.zero; }
    }

    public partial class Renderer
    {
        Material materialField;
        /// <summary>The renderer's own material, made on first use as Unity does.</summary>
        public Material material { get { return materialField ?? (materialField = new Material { name = name + " (Instance)" }); } set { materialField = value; } }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic
    {
        static readonly Material defaultMaterial = new Material { name = "Default UI Material" };
        Material materialField;
        /// <summary>Without a material of its own, a graphic uses the one default material that all share.</summary>
        public virtual Material material { get { return materialField ?? defaultMaterial; } set { materialField = value; } }
    }
}
