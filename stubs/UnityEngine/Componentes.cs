// Sustituto sencillo del motor de Unity: sprite, animación, partículas y sonido, sin dibujo ni sonido.
namespace UnityEngine
{
    public class SpriteRenderer : Component { }

    /// <summary>
    /// Empty bodies: unlike Unity, nothing plays.
    /// </summary>
    public class Animator : Component
    {
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class AudioSource : Component
    {
        public void Play() { }
    }
}
