// Stand-in for Unity's audio: AudioClip (samples kept in memory, WAV data read) and AudioSource (play state kept against game time; nothing is heard).
using System;
using System.Text;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24
    }

    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        float[] data;
        byte[] pcm;
        int pcmOffset;
        int pcmBits;
        bool pcmFloat;

        public AudioClip()
        {
        }

        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

        public float length
        {
            get { return frequency == 0 ? 0f : (float)samples / frequency; }
        }

        public bool preloadAudioData
        {
            // Fixed at true in this stub, as ambisonic is fixed at false; Unity reports the clip's
            // import settings for both.
            get { return true; }
        }

        public bool ambisonic
        {
            get { return false; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0)
                throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0)
                throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0)
                throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, stream);
        }

        float[] Data
        {
            get
            {
                if (data == null)
                {
                    data = new float[samples * channels];
                    if (pcm != null)
                        for (int i = 0; i < data.Length; i++)
                            data[i] = Decode(pcmOffset + i * pcmBits / 8);
                    pcm = null;
                }
                return data;
            }
        }

        float Decode(int o)
        {
            switch (pcmBits)
            {
                case 8:
                    return (pcm[o] - 128) / 128f;
                case 16:
                    return BitConverter.ToInt16(pcm, o) / 32768f;
                case 24:
                    return ((pcm[o] << 8 | pcm[o + 1] << 16 | pcm[o + 2] << 24) >> 8) / 8388608f;
                default:
                    return pcmFloat ? BitConverter.ToSingle(pcm, o) : BitConverter.ToInt32(pcm, o) / 2147483648f;
            }
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0 || offsetSamples > samples)
                return false;
            float[] d = Data;
            Array.Copy(data, 0, d, offsetSamples * channels, Math.Min(data.Length, d.Length - offsetSamples * channels));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0 || offsetSamples > samples)
                return false;
            float[] d = Data;
            int count = Math.Min(data.Length, d.Length - offsetSamples * channels);
            Array.Copy(d, offsetSamples * channels, data, 0, count);
            return true;
        }

        public bool LoadAudioData()
        {
            // Nothing is loaded here; it only reports whether the clip is already marked Loaded,
            // so a failed clip from FromData gives false, while Unity starts loading the data.
            return loadState == AudioDataLoadState.Loaded;
        }

        public bool UnloadAudioData()
        {
            // The samples stay in memory and nothing is freed, unlike Unity, which releases the
            // clip's audio data.
            return true;
        }

        // A clip from downloaded sound data: WAV (PCM or float) is read; other kinds cannot be decoded here and give a failed, empty clip.
        internal static AudioClip FromData(byte[] bytes, AudioType type, string name)
        {
            var clip = new AudioClip { name = name ?? "" };
            if (bytes == null || bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
            {
                clip.loadState = AudioDataLoadState.Failed;
                return clip;
            }
            int format = 0, bits = 0;
            for (int i = 12; i + 8 <= bytes.Length;)
            {
                string id = Encoding.ASCII.GetString(bytes, i, 4);
                int size = BitConverter.ToInt32(bytes, i + 4);
                if (id == "fmt " && i + 24 <= bytes.Length)
                {
                    format = BitConverter.ToInt16(bytes, i + 8);
                    clip.channels = Math.Max(1, (int)BitConverter.ToInt16(bytes, i + 10));
                    clip.frequency = BitConverter.ToInt32(bytes, i + 12);
                    bits = BitConverter.ToInt16(bytes, i + 22);
                }
                else if (id == "data" && bits > 0)
                {
                    int len = Math.Max(0, Math.Min(size, bytes.Length - i - 8));
                    clip.pcm = bytes;
                    clip.pcmOffset = i + 8;
                    clip.pcmBits = bits;
                    clip.pcmFloat = format == 3;
                    clip.samples = len / (clip.channels * bits / 8);
                    if ((format != 1 && format != 3 && format != -2) || (bits != 8 && bits != 16 && bits != 24 && bits != 32))
                    {
                        clip.pcm = null;
                        clip.samples = 0;
                        clip.loadState = AudioDataLoadState.Failed;
                    }
                    return clip;
                }
                i += 8 + size + (size & 1);
            }
            clip.loadState = AudioDataLoadState.Failed;
            return clip;
        }
    }

    // Plays against game time: a clip counts as playing until its length has passed (looping clips until stopped).
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;
        [NonSerialized] float startedAt;
        [NonSerialized] float pausedAt;
        [NonSerialized] float oneShotUntil = float.MinValue;
        float vol = 1f;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;

        public float volume
        {
            get { return vol; }
            set { vol = Mathf.Clamp01(value); }
        }

        float Elapsed
        {
            get { return Math.Max(0f, ((paused ? pausedAt : Time.time) - startedAt) * Math.Abs(pitch)); }
        }

        public bool isPlaying
        {
            get
            {
                bool main = playing && !paused && clip != null && clip.length > 0f && (loop || Elapsed < clip.length);
                return main || Time.time < oneShotUntil;
            }
        }

        public float time
        {
            get
            {
                if (!playing || clip == null || clip.length <= 0f)
                    return 0f;
                return loop ? Elapsed % clip.length : Math.Min(Elapsed, clip.length);
            }
            set { startedAt = (paused ? pausedAt : Time.time) - value / Math.Max(0.0001f, Math.Abs(pitch)); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void Play(ulong delay)
        {
            PlayDelayed(delay / 44100f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
                return;
            playing = true;
            paused = false;
            startedAt = Time.time + delay;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // volumeScale is ignored and nothing is heard; the one-shot only keeps isPlaying true
            // for the clip's length at the current pitch.
            if (clip == null)
                return;
            oneShotUntil = Math.Max(oneShotUntil, Time.time + clip.length / Math.Max(0.0001f, Math.Abs(pitch)));
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotUntil = float.MinValue;
        }

        public void Pause()
        {
            if (playing && !paused)
            {
                paused = true;
                pausedAt = Time.time;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                startedAt += Time.time - pausedAt;
                paused = false;
            }
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null)
                Play();
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
