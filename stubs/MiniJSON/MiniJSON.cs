// Stand-in for MiniJSON: the namespace the ad helper imports; none of its members is called.
namespace MiniJSON
{
    public static partial class Json { }
}
