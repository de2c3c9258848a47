// Stand-in for SFML.Net's SFML.Audio namespace (2.1 API): our own thin P/Invoke layer over
// Debian's CSFML 2.5 (libcsfml-audio), with only the members that Kinect Artillery calls.
using System;
using System.Runtime.InteropServices;

namespace SFML.Audio
{
    public enum SoundStatus
    {
        Stopped,
        Paused,
        Playing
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
        }

        [DllImport("csfml-audio")]
        private static extern IntPtr sfSoundBuffer_createFromFile(string filename);
    }

    public class Sound
    {
        private IntPtr CPointer;

        public Sound(SoundBuffer buffer)
        {
            CPointer = sfSound_create();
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
