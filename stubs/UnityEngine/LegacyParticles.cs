// Stand-in for the Unity engine (UnityEngine): the legacy particle classes FastGrass uses (Particle,
// ParticleEmitter, ParticleRenderer). The emitter keeps the particles it emitted; nothing is drawn.
using System;

namespace UnityEngine
{
    public struct Particle
    {
        public Vector3 position;
        public float size;
    }

    public class ParticleEmitter : Component
    {
        Particle[] live = new Particle[0];

        public bool enabled = true;
        public float minEmission;
        public float maxEmission;

        /// <summary>A copy of the live particles; setting it replaces them.</summary>
        public Particle[] particles
        {
            get { return (Particle[])live.Clone(); }
            set { live = (Particle[])value.Clone(); }
        }

        /// <summary>Adds count particles at the emitter's position.</summary>
        public void Emit(int count)
        {
            int start = live.Length;
            Array.Resize(ref live, start + count);
            for (int i = start; i < live.Length; i++)
                live[i].position = transform.position;
        }
    }

    public class ParticleRenderer : Renderer
    {
        public Rect[] uvTiles = new Rect[0];
    }
}
