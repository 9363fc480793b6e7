// Stand-in for the Unity engine, not the engine itself: only the members this project calls.
// Clips hold their samples as floats; nothing is heard.
using System;
using System.Text;

namespace UnityEngine
{
    public enum AudioType
    {
        WAV
    }

    public class AudioClip : Object
    {
        float[] data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The stream argument is ignored. The clip is always a plain buffer of lengthSamples ×
            // channels floats.
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(data, 0, this.data, start, Math.Min(data.Length, this.data.Length - start));
            return true;
        }

        /// <summary>
        /// Fills data from offsetSamples on; past the end of the clip it reads silence.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            // Unity's GetData wraps around and reads the rest of the samples from the start of the
            // clip. This stub zero-fills the whole buffer first and copies only what lies before
            // the end.
            Array.Clear(data, 0, data.Length);
            if (start < this.data.Length) Array.Copy(this.data, start, data, 0, Math.Min(data.Length, this.data.Length - start));
            return true;
        }

        /// <summary>
        /// Reads a 16-bit PCM WAV file; null when the bytes are not one.
        /// </summary>
        internal static AudioClip FromWav(byte[] wav, string name)
        {
            if (wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wav, 8, 4) != "WAVE") return null;
            int channels = 0, frequency = 0, bits = 0;
            for (int pos = 12; pos + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && BitConverter.ToInt16(wav, body) == 1)
                {
                    channels = BitConverter.ToInt16(wav, body + 2);
                    frequency = BitConverter.ToInt32(wav, body + 4);
                    bits = BitConverter.ToInt16(wav, body + 14);
                }
                if (id == "data" && bits == 16 && channels > 0)
                {
                    int count = Math.Min(size, wav.Length - body) / 2;
                    float[] samples = new float[count - count % channels];
                    for (int i = 0; i < samples.Length; i++) samples[i] = BitConverter.ToInt16(wav, body + i * 2) / 32768f;
                    AudioClip clip = Create(name, samples.Length / channels, channels, frequency, false);
                    clip.SetData(samples, 0);
                    return clip;
                }
                pos = body + size + size % 2;
            }
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        bool paused;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            paused = false;
            isPlaying = clip != null;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = paused;
            paused = false;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            time += deltaTime;
            if (time < clip.length) return;
            time = 0f;
            isPlaying = false;
        }
    }
}
