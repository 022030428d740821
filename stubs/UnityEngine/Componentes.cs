// Sustituto sencillo del motor de Unity: sprite, animación, partículas y sonido, sin dibujo ni sonido.
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Component { }

    public class Animator : Component
    {
        public HashSet<string> disparadores = new HashSet<string>();

        public void SetTrigger(string name) => disparadores.Add(name);
        public void ResetTrigger(string name) => disparadores.Remove(name);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }
}
