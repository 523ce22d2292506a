// Stand-in for Unity's UnityEngine.AudioSource and AudioClip (engine stand-in, see README). No sound:
// the source keeps clip and volume and is "playing" from Play until Stop or until the clip's length
// has passed (a clip of unknown length plays until Stopped).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;

        public float length
        {
            get { return m_Length; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (m_Playing && m_Clip != null && m_Clip.length > 0f && Time.time - m_StartTime >= m_Clip.length)
                {
                    m_Playing = false;
                }
                return m_Playing;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
