// Stand-in for the engine's audio: a clip is a named blank asset and a source keeps what it plays
// (nothing is heard).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool _playing;

        public bool isPlaying
        {
            get { return _playing; }
        }

        public void Play()
        {
            _playing = clip != null;
        }

        public void Stop()
        {
            _playing = false;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
        }
    }
}
