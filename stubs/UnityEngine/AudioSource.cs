// Stand-in for the Unity engine (UnityEngine): AudioSource. Nothing is heard: it keeps its settings and
// whether it is playing. A clip stops after its length (in game time).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        bool playing;
        bool paused;
        float startedAt;
        float pausedAt;

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && Time.time - startedAt < clip.length; }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.time;
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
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
                paused = false;
                startedAt += Time.time - pausedAt;
            }
        }
    }
}
