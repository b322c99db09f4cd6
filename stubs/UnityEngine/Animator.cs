// Stand-in for the Unity engine's Animator: keeps the state it plays and that state's time, moves
// the time on with the frames and raises the clip's animation events; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        string state;
        float time;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        static Animator() { Player.AddHook(Tick); }

        /// <summary>A state is named after its clip; without a normalized time the state keeps its time if it already plays.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == state) return;
                normalizedTime = 0f;
            }
            string old = state;
            state = stateName;
            time = normalizedTime * Length;
            if (old == stateName || runtimeAnimatorController == null) return;
            foreach (var b in runtimeAnimatorController.BehavioursOf(old)) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            foreach (var b in runtimeAnimatorController.BehavioursOf(stateName)) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = state, length = Length, normalizedTime = time / Length };
        }

        AnimationClip Clip
        {
            get { return runtimeAnimatorController?.animationClips?.FirstOrDefault(c => c != null && c.name == state); }
        }

        float Length { get { var c = Clip; return c != null && c.length > 0f ? c.length : 1f; } }

        static void Tick()
        {
            foreach (var a in FindObjectsOfType<Animator>())
                if (a.enabled && a.state != null)
                {
                    float from = a.time;
                    a.time += Time.deltaTime;
                    var clip = a.Clip;
                    if (clip != null)
                        foreach (var e in clip.events.Where(e => e.time >= from && e.time < a.time).ToArray())
                            a.SendMessage(e.functionName);
                }
        }
    }

    public partial struct AnimatorStateInfo
    {
        internal string name;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string n) { return n == name; }
    }
}
