// Stand-in for SFML.Net's SFML.Audio namespace (2.1 API): our own thin P/Invoke layer over
// Debian's CSFML 2.5 (libcsfml-audio), with only the members that Kinect Artillery calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SFML.Audio
{
    public enum SoundStatus
    {
        Stopped,
        Paused,
        Playing
    }

    /// <summary>
    /// Frees every sound and buffer when the process ends, so that CSFML closes the audio device
    /// before OpenAL's own clean-up runs: a device left open can crash the process on its way out.
    /// </summary>
    internal static class AudioResources
    {
        private static readonly List<IntPtr> sounds = new List<IntPtr>();
        private static readonly List<IntPtr> buffers = new List<IntPtr>();

        static AudioResources()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                lock (sounds)
                {
                    sounds.ForEach(Sound.sfSound_destroy);
                    buffers.ForEach(SoundBuffer.sfSoundBuffer_destroy);
                    sounds.Clear();
                    buffers.Clear();
                }
            };
        }

        public static IntPtr Add(IntPtr resource, bool sound)
        {
            lock (sounds)
            {
                (sound ? sounds : buffers).Add(resource);
            }
            return resource;
        }
    }

    public class SoundBuffer
    {
        internal IntPtr CPointer;

        public SoundBuffer(string filename)
        {
            CPointer = sfSoundBuffer_createFromFile(filename);
            if (CPointer == IntPtr.Zero)
            {
                throw new Exception("Failed to load sound buffer from " + filename);
            }
            AudioResources.Add(CPointer, false);
        }

        [DllImport("csfml-audio")]
        internal static extern void sfSoundBuffer_destroy(IntPtr buffer);

        [DllImport("csfml-audio")]
        private static extern IntPtr sfSoundBuffer_createFromFile(string filename);
    }

    public class Sound
    {
        private IntPtr CPointer;

        public Sound(SoundBuffer buffer)
        {
            CPointer = AudioResources.Add(sfSound_create(), true);
            sfSound_setBuffer(CPointer, buffer.CPointer);
        }

        public SoundStatus Status
        {
            get { return sfSound_getStatus(CPointer); }
        }

        public bool Loop
        {
            set { sfSound_setLoop(CPointer, value); }
        }

        public float Volume
        {
            set { sfSound_setVolume(CPointer, value); }
        }

        public void Play()
        {
            sfSound_play(CPointer);
        }

        public void Pause()
        {
            sfSound_pause(CPointer);
        }

        public void Stop()
        {
            sfSound_stop(CPointer);
        }

        [DllImport("csfml-audio")]
        private static extern IntPtr sfSound_create();

        [DllImport("csfml-audio")]
        internal static extern void sfSound_destroy(IntPtr sound);

        [DllImport("csfml-audio")]
        private static extern void sfSound_setBuffer(IntPtr sound, IntPtr buffer);

        [DllImport("csfml-audio")]
        private static extern SoundStatus sfSound_getStatus(IntPtr sound);

        [DllImport("csfml-audio")]
        private static extern void sfSound_setLoop(IntPtr sound, bool loop);

        [DllImport("csfml-audio")]
        private static extern void sfSound_setVolume(IntPtr sound, float volume);

        [DllImport("csfml-audio")]
        private static extern void sfSound_play(IntPtr sound);

        [DllImport("csfml-audio")]
        private static extern void sfSound_pause(IntPtr sound);

        [DllImport("csfml-audio")]
        private static extern void sfSound_stop(IntPtr sound);
    }
}
