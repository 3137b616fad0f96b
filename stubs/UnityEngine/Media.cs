// Stand-in for the Unity engine's sound, particles and animation (AudioSource, AudioClip, AudioMixer,
// ParticleSystem, Animation): they keep their settings and play nothing; the mixer prints what it is set to.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public float pitch = 1f;
        /// <summary>
        /// Plays nothing; Unity's AudioSource plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public sealed class ParticleSystem : Component
    {
        Color color = Color.white;

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get { return new MinMaxGradient(system.color); } set { system.color = value.color; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public void Play() { }
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public sealed class Animation : Behaviour
    {
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [NonSerialized] readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Accepts any name and returns true; Unity returns false for a name that is not an exposed
        /// parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            Console.WriteLine("AudioMixer: " + name + " = " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return true;
        }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
