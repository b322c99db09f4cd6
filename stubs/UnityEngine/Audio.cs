// Stand-in for the Unity engine's audio (UnityEngine, UnityEngine.Audio): blank clips with a
// length, sources that play a clip for its length in frame time, mixers that keep their groups and
// parameters. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public partial class AudioSource : Behaviour
    {
        bool playing, paused;
        float start, played;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        /// <summary>Seconds played since the clip started.</summary>
        public float time { get { return playing ? played + Time.time - start : played; } }
        public bool isPlaying { get { return playing && clip != null && (loop || time < clip.length); } }

        /// <summary>Starts the clip from its beginning, or from where Pause left it.</summary>
        public void Play()
        {
            if (!paused) played = 0f;
            paused = false;
            playing = clip != null;
            start = Time.time;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            played = time;
            playing = false;
            paused = true;
        }

        public void Stop()
        {
            playing = paused = false;
            played = 0f;
        }

        /// <summary>Plays the clip on a new "One shot audio" object, destroyed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>The group of that name (a placeholder mixer has every group it is asked for).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!groups.TryGetValue(subPath, out var g))
                groups[subPath] = g = new AudioMixerGroup { name = subPath, audioMixer = this };
            return new[] { g };
        }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        /// <summary>The parameter's value; 0 dB until set.</summary>
        public bool GetFloat(string name, out float value)
        {
            parameters.TryGetValue(name, out value);
            return true;
        }
    }
}
