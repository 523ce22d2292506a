// Stand-in for the MoviePlayer asset's MovieStreamer: plays its source while enabled (keeps the
// state only; streams nothing).
using UnityEngine;

public class MovieStreamer : MonoBehaviour
{
    public string sourceUrl = "";

    private bool m_isPlaying;

    public bool IsPlaying
    {
        get { return m_isPlaying; }
    }

    private void OnEnable()
    {
        m_isPlaying = true;
    }

    private void OnDisable()
    {
        m_isPlaying = false;
    }
}
