// Stand-in for the Easy Movie Texture asset's MediaPlayerCtrl: keeps the loaded file and the
// playing state; decodes nothing.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR
    }

    public string m_strFileName = "";
    public bool m_bAutoPlay = true;

    private MEDIAPLAYER_STATE m_state = MEDIAPLAYER_STATE.NOT_READY;

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return m_state;
    }

    // Enabling a player that has a file but was never loaded opens that file.
    private void OnEnable()
    {
        if (m_state == MEDIAPLAYER_STATE.NOT_READY && !string.IsNullOrEmpty(m_strFileName))
        {
            Load(m_strFileName);
        }
    }

    public void Load(string strFileName)
    {
        m_strFileName = strFileName;
        if (string.IsNullOrEmpty(strFileName))
        {
            m_state = MEDIAPLAYER_STATE.ERROR;
        }
        else
        {
            m_state = m_bAutoPlay ? MEDIAPLAYER_STATE.PLAYING : MEDIAPLAYER_STATE.READY;
        }
    }

    public void Stop()
    {
        if (m_state != MEDIAPLAYER_STATE.NOT_READY && m_state != MEDIAPLAYER_STATE.ERROR)
        {
            m_state = MEDIAPLAYER_STATE.STOPPED;
        }
    }
}
