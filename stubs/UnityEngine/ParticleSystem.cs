// Stand-in for Unity's engine (not Unity's code): particles are drawing only, so playing makes nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { }
    }
}
