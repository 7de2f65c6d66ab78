// Stand-in for Unity's audio: clips are named blank placeholders read from WAV files, and a
// source that plays a clip unmuted prints one line instead of making a sound.
using System;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal static AudioClip FromWav(string file)
        {
            var data = File.ReadAllBytes(file);
            int byteRate = BitConverter.ToInt32(data, 28);
            return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (data.Length - 44f) / byteRate };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend = 1f;
        public bool isPlaying { get; private set; }

        void Print(AudioClip c, string how)
        {
            if (!mute && c) Console.WriteLine($"♪ {how}{c.name} (volume {volume:0.##}, pitch {pitch:0.##})");
        }

        public void PlayOneShot(AudioClip c) => Print(c, "");

        public void Play()
        {
            isPlaying = true;
            Print(clip, loop ? "loop " : "");
        }

        public void Stop() => isPlaying = false;
    }
}
