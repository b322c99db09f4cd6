// Stand-in for the Unity engine's ParticleSystem: keeps whether it plays; nothing is drawn.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
