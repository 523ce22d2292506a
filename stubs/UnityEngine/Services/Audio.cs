// Stand-in for Unity's UnityEngine.AudioSource (engine stand-in, see README). No sound: the source is
// "playing" from Play until Stop.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
