// Stand-in for the Unity engine: the UI's text and slider, and the parts that do no work here
// (sound, particles, navigation).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
        public float maxValue;
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // There is no navigation mesh here, so no point is found on it.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            return false;
        }
    }

    public class NavMeshAgent : Component
    {
        public Vector3 destination;

        // The agent keeps its destination but does not walk there.
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
