// Stand-in for the MoviePlayer asset's MovieStreamer: plays its source, if it has one, while enabled
// (keeps the state only; streams nothing).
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
        m_isPlaying = !string.IsNullOrEmpty(sourceUrl);
    }

    private void OnDisable()
    {
        m_isPlaying = false;
    }
}
