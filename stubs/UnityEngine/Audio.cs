// Stand-in for the Unity engine (UnityEngine): silent AudioClip placeholders and an AudioSource that records what played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name) { return new AudioClip { name = name }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        // Names of the clips played, by Play and PlayOneShot, in order.
        public List<string> played = new List<string>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null)
                return;
            isPlaying = true;
            played.Add(clip.name);
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip) { played.Add(clip.name); }
    }
}
