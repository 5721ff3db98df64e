// Stand-in for Unity's animation, audio and UI components. AudioSource prints the clip it plays:
// that is the speaker.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour { }

    public class AudioClip : Object
    {
        public AudioClip(string _name) { name = _name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Stays true from Play until Stop; in Unity it turns false once an unlooped clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("♪ " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("♪ " + clip.name + " stops");
            isPlaying = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn = true;
    }
}
