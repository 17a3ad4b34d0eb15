/*
 * Plays the intro video in a popup and shows timed subtitles over it. Start sizes the screen,
 * loads and plays the clip, and mutes background music if it was on. Update then polls the player
 * each frame. While the video plays, SetSmi picks the next subtitle key, whose upper 16 bits give
 * the show time and lower 16 bits the hide time, and the text fades toward a target alpha. At END
 * the popup closes through TouchOkButton.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoviePlayer : PopupControl 
{
	public MediaPlayerCtrl mediaControl;
	public GameObject m_objVideo;
	
	int m_iOrgWidth;
	int m_iOrgHeight;

	public EasyFontTextMesh		SmiText;
	/// <summary>
	/// Key of the current subtitle in TextData.MovieSmiText: 0 means none has been chosen yet, and
	/// -1 means no later key exists, which stops all subtitle handling.
	/// </summary>
	int					 		SmiIdx;
	bool SetTxtFlag;
	
	// 시작시간.
	float	startTime;
	// 끝 시간.
	float	endTime;

	public TextMesh				PlayeTimer;
	
	float		AlphaValue;
	bool		AlphaFlg;

	public tk2dUIItem		SkipBtn;

	bool	BgmSave;

	public Transform		m_pFullScreenTrans;

	// Use this for initialization
	void Start () 
	{
		Resize();
		SkipBtn.OnClick += TouchOkButton;

		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		string _url = string.Format("file://{0}!/{1}", mainPath, "Intro.mp4");

		_url = "Intro.mp4";
		Debug.Log("_url : "+_url);

		mediaControl.Load(_url);
		
		mediaControl.Play();

		// Remembered so that Release turns music back on only when it was playing before the
		// video.
		BgmSave = SoundManager.instance.BgSoundOn;
		if( BgmSave == true )
		{
			SoundManager.instance.BgmOn( false );
		}	
	}

	void Update()
	{
		UpdateCheck();
	}

	void Init()
	{
		SmiIdx = 0;
		SetTxtFlag = false;
	}

	void Resize()
	{
		float scale = 32f;
		switch ( UIManager.instance.resolutionType ) 
		{
		case ResolutionType.Resolution16_9:		// 가로형 타입.
			scale = 29f;
			break;
		case ResolutionType.Resolution3_2:		// 세로형 타입.
			scale = 34.1f;
			break;
		case ResolutionType.Resolution4_3:		// 세로형 타입.
			scale = 38.4f;
			break;
		}
		
		m_pFullScreenTrans.localScale = new Vector3( scale, scale, 1f );
		m_objVideo.transform.GetComponent<MediaPlayerCtrl>().Resize();
	}

	void SetSmi()
	{
		bool bUpdate = false;

		string str = TextData.get_moviewSmi(0);
		foreach( KeyValuePair<int,string> kvp in TextData.MovieSmiText )
		{
			// Takes the first key larger than the current one in dictionary enumeration order, so
			// the keys must enumerate in ascending order for the subtitles to advance.
			if( kvp.Key > SmiIdx )
			{
				SmiIdx = kvp.Key;
				// For key 0x00050008 this gives startTime 5 and endTime 8, both compared against
				// the seek position divided by 100.
				startTime = SmiIdx >> 16;
				endTime = SmiIdx & 0xFFFF;
				bUpdate = true;
				break;
			}
		}
		if( bUpdate == false )
			SmiIdx = -1;
	}

	void UpdateCheck()
	{
		MediaPlayerCtrl.MEDIAPLAYER_STATE curState = mediaControl.GetCurrentState();
		switch( curState )
		{
		case MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING:
			if( SmiIdx == 0 )
				SetSmi();
			int secondValue = mediaControl.GetSeekPosition() / 100;
			if( SmiIdx > 0 ) 
			{
				if( SetTxtFlag == false )
				{
					if( secondValue >= startTime )
					{
						SetTxtFlag = true;
						AlphaFlg = true;
						AlphaValue = 1f;
						SmiText.Text = TextData.get_moviewSmi(SmiIdx);
					}
				}
				else 
				{
					if( secondValue >= endTime )
					{
						SetTxtFlag = false;
						AlphaFlg = true;
						AlphaValue =0f;
						SetSmi();
					}
				}
			}


			if( AlphaFlg == true )
			{
				Color _color = SmiText.FontColorTop;

				if( _color.a < AlphaValue )
				{
					// Alpha moves 2 units per second toward AlphaValue and is clamped at it, so a
					// full fade from 0 to 1 takes half a second; reaching the target exactly ends
					// the fade.
					_color.a += Time.deltaTime * 2f;
					if( _color.a > AlphaValue )
						_color.a = AlphaValue;
				}
				else 
				{
					_color.a -= Time.deltaTime * 2f;
					if( _color.a < AlphaValue )
						_color.a = AlphaValue;
				}
				SmiText.FontColorTop = _color;
				SmiText.FontColorBottom = _color;

				Color _outcolor = SmiText.OutlineColor;
				_outcolor.a = _color.a;
				SmiText.OutlineColor = _outcolor;

				if( _color.a == AlphaValue )
					AlphaFlg = false;
			}
			break;
		case MediaPlayerCtrl.MEDIAPLAYER_STATE.END:
			TouchOkButton();
			break;
		default:
			break;
		}
	}

	public override void TouchOkButton()
	{
		base.TouchOkButton();
	}

	public override void Release()
	{
		base.Release();
		if( BgmSave == true )
		{
			SoundManager.instance.BgmOn( true );
		}
	}



}
