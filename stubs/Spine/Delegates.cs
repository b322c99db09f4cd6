// Stands in for the Spine runtime's delegate types (Spine.Unity), named by the project's DelegateFactory; none is called.
namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(SkeletonRenderer animated);
    public delegate void MeshGeneratorDelegate(object buffers);

    public partial class SkeletonRenderer : UnityEngine.MonoBehaviour
    {
        public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);
        public delegate void InstructionDelegate(object instruction);
    }
}
