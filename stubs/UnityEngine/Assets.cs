// Stand-in for the Unity engine's asset bundles: blank placeholders.
namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
    }
}
