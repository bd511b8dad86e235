// Stand-in for Unity's Animator (parameters and the state asked for kept in fields) and ParticleSystem (play state against game time).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        public int layerCount
        {
            // layerCount is fixed at 1 in this stub, while Unity reports the layers of the
            // assigned controller.
            get { return 1; }
        }

        // The state last asked for by Play or CrossFade (its name hash), 0 before any.
        internal int currentStateHash { get; private set; }

        public static int StringToHash(string name)
        {
            byte[] b = Encoding.UTF8.GetBytes(name ?? "");
            return (int)ImageCodec.Crc32(b, 0, b.Length);
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            return bools.TryGetValue(id, out bool v) && v;
        }

        public void SetTrigger(string name)
        {
            // A trigger set here stays true until ResetTrigger or Rebind, whereas in Unity a
            // transition that consumes the trigger resets it.
            SetBool(name, true);
        }

        public void SetTrigger(int id)
        {
            SetBool(id, true);
        }

        public void ResetTrigger(string name)
        {
            SetBool(name, false);
        }

        public void ResetTrigger(int id)
        {
            SetBool(id, false);
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            floats[id] = value;
        }

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            // dampTime and deltaTime are ignored and the value is set at once, while Unity moves
            // the parameter toward it over dampTime.
            SetFloat(name, value);
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            return floats.TryGetValue(id, out float v) ? v : 0f;
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            ints[id] = value;
        }

        public int GetInteger(string name)
        {
            return GetInteger(StringToHash(name));
        }

        public int GetInteger(int id)
        {
            return ints.TryGetValue(id, out int v) ? v : 0;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Layer and normalizedTime are ignored in this stub, which only records the hash;
            // Unity uses them to pick the layer and the start point.
            currentStateHash = stateNameHash;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // The transition duration is ignored, so the state changes at once instead of blending
            // as in Unity.
            Play(stateName, layer, normalizedTime);
        }

        public void Rebind()
        {
            bools.Clear();
            floats.Clear();
            ints.Clear();
            currentStateHash = 0;
        }
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        [NonSerialized] bool paused;
        [NonSerialized] float startedAt;
        [NonSerialized] float pausedAt;
        float duration = 5f;
        bool looping = true;
        bool playOnAwakeField = true;
        float simulationSpeedField = 1f;
        int maxParticlesField = 1000;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }

            public bool loop
            {
                get { return system.looping; }
                set { system.looping = value; }
            }

            public bool playOnAwake
            {
                get { return system.playOnAwakeField; }
                set { system.playOnAwakeField = value; }
            }

            public float simulationSpeed
            {
                get { return system.simulationSpeedField; }
                set { system.simulationSpeedField = value; }
            }

            public int maxParticles
            {
                get { return system.maxParticlesField; }
                set { system.maxParticlesField = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public float time
        {
            get { return playing ? Math.Max(0f, ((paused ? pausedAt : Time.time) - startedAt) * simulationSpeedField) : 0f; }
        }

        public bool isPlaying
        {
            get { return playing && !paused && (looping || time < duration); }
        }

        public bool isEmitting
        {
            get { return isPlaying; }
        }

        public bool isPaused
        {
            get { return playing && paused; }
        }

        public bool isStopped
        {
            get { return !isPlaying && !isPaused; }
        }

        // Nothing is drawn, so no particles are counted.
        public int particleCount
        {
            get { return 0; }
        }

        IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            if (withChildren && gameObject != null)
                return gameObject.GetComponentsInChildren<ParticleSystem>(true);
            return new[] { this };
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                if (p.paused)
                {
                    p.startedAt += Time.time - p.pausedAt;
                    p.paused = false;
                }
                else if (!p.isPlaying)
                {
                    p.playing = true;
                    p.startedAt = Time.time;
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
                p.playing = p.paused = false;
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
                if (p.playing && !p.paused)
                {
                    p.paused = true;
                    p.pausedAt = Time.time;
                }
        }

        public void Clear(bool withChildren = true)
        {
        }

        public void Emit(int count)
        {
        }

        void OnEnable()
        {
            if (playOnAwakeField)
                Play(false);
        }

        void OnDisable()
        {
            Stop(false);
        }
    }
}
