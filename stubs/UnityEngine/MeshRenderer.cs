// Stand-in for the Unity engine's MeshRenderer: a Renderer that draws nothing.
namespace UnityEngine
{
    public partial class MeshRenderer : Renderer { }
}
