// Stand-in for the Easy Movie Texture plug-in's MediaPlayerCtrl: a video that cannot be shown here; once played it runs a short while and ends.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY = 0,
		READY = 1,
		END = 2,
		PLAYING = 3,
		PAUSED = 4,
		STOPPED = 5,
		ERROR = 6,
	}

	/// <summary>How long (seconds) a played video runs before it ends.</summary>
	public const float PLAY_SECONDS = 1.0f;

	public string m_strFileName = "";

	MEDIAPLAYER_STATE m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
	float m_fPlayTime = 0f;

	public void Load(string strFileName)
	{
		m_strFileName = strFileName;
		m_fPlayTime = 0f;
		m_CurrentState = MEDIAPLAYER_STATE.READY;
	}

	public void Play()
	{
		if (m_CurrentState == MEDIAPLAYER_STATE.NOT_READY || m_CurrentState == MEDIAPLAYER_STATE.END)
			m_fPlayTime = 0f;
		m_CurrentState = MEDIAPLAYER_STATE.PLAYING;
	}

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return m_CurrentState;
	}

	/// <summary>Milliseconds played.</summary>
	public int GetSeekPosition()
	{
		return (int)(m_fPlayTime * 1000f);
	}

	/// <summary>Fits the video to the screen; nothing is shown here.</summary>
	public void Resize()
	{
	}

	void Update()
	{
		if (m_CurrentState != MEDIAPLAYER_STATE.PLAYING)
			return;
		m_fPlayTime += Time.deltaTime;
		if (m_fPlayTime >= PLAY_SECONDS)
		{
			m_fPlayTime = PLAY_SECONDS;
			m_CurrentState = MEDIAPLAYER_STATE.END;
		}
	}
}
