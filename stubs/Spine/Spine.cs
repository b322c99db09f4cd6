// Stand-in for the Spine runtime (Spine, Spine.Unity): skeleton components whose AnimationState
// keeps each track's animation, loop flag and time, moved on with the frames; nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    public partial class Animation
    {
        public string Name { get; internal set; }
    }

    public partial class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
    }

    public partial class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any animation name is accepted here and gets a new Animation, unlike the Spine
            // runtime, which throws when the skeleton data has no animation of that name.
            return tracks[trackIndex] = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out var e) ? e : null;
        }

        public void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

        internal void Update(float delta)
        {
            foreach (var e in tracks.Values) e.TrackTime += delta;
        }
    }
}

namespace Spine.Unity
{
    public partial class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public AnimationState state = new AnimationState();
        void Update() { state.Update(UnityEngine.Time.deltaTime); }
    }

    public partial class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public AnimationState AnimationState { get; } = new AnimationState();
        void Update() { AnimationState.Update(UnityEngine.Time.deltaTime); }
    }
}
