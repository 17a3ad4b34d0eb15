/*
 * Plays background music and sound effects through AudioSources on one persistent GameObject,
 * which instance creates on first use. Settings are read from PlayerPrefs once in init. BgmOn and
 * EffectOn change only the in-memory flags. Music and effect clips are loaded from Resources by
 * SoundIndex name, and unit sounds through AssetManager by table name. One-shot effects share one
 * source, and each looping SoundIndex gets its own source, kept for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 배경음과 효과음. 켜기/끄기 설정은 PlayerPrefs(TextData.BGSoundkey, FXSoundKey)에 있고 옵션 창이 바꾼다.
/// 배경음은 Resources "Sound/BGM/", 효과음은 "Sound/FX/", 유닛 소리는 "Sound/Unit/" 아래 SoundIndex 이름 또는 테이블의 이름이다.
/// </summary>
public class SoundManager : MonoBehaviour
{
	// 유닛 사운드 테이블(UnitSound, BossSound) 키
	public static string US_Natk = "US_Natk";
	public static string US_MainSk = "US_MainSk";
	public static string[] US_Sk = { "US_Sk1", "US_Sk2", "US_Sk3", "US_Sk4", "US_Sk5", "US_Sk6" };
	public static string US_Die = "US_Die";
	public static string US_Hit = "US_Hit";
	public static string US_Enter = "US_Enter";

	const string BGMPath = "Sound/BGM/";
	const string FXPath = "Sound/FX/";

	private static SoundManager m_instance = null;
	public static SoundManager instance
	{
		get
		{
			// DontDestroyOnLoad keeps the object through scene loads; init must run here because
			// the audio sources used by every play call are created there.
			if (m_instance == null)
			{
				GameObject go = new GameObject("SoundManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<SoundManager>();
				m_instance.init();
			}
			return m_instance;
		}
	}

	private bool m_bBgSoundOn = true;
	private bool m_bEffSoundOn = true;

	private AudioSource m_BgmSource;
	private AudioSource m_FxSource;
	private Dictionary<SoundIndex, AudioSource> m_LoopFxDic = new Dictionary<SoundIndex, AudioSource>();

	private SoundIndex m_NowBgm = SoundIndex.NONE;

	void init()
	{
		// A missing key counts as on; any stored value other than 1 counts as off.
		m_bBgSoundOn = !PlayerPrefs.HasKey(TextData.BGSoundkey) || PlayerPrefs.GetInt(TextData.BGSoundkey) == 1;
		m_bEffSoundOn = !PlayerPrefs.HasKey(TextData.FXSoundKey) || PlayerPrefs.GetInt(TextData.FXSoundKey) == 1;

		m_BgmSource = gameObject.AddComponent<AudioSource>();
		m_BgmSource.loop = true;
		m_FxSource = gameObject.AddComponent<AudioSource>();
	}

	#region 설정
	public bool BgSoundOn
	{
		get { return m_bBgSoundOn; }
	}

	public bool EffSoundOn
	{
		get { return m_bEffSoundOn; }
	}

	public void BgmOn(bool _bOn)
	{
		m_bBgSoundOn = _bOn;
		if (_bOn)
		{
			// Turning music back on restarts the last requested track from the beginning, because
			// PlayBgm records the track even while music is off.
			if (m_NowBgm != SoundIndex.NONE) PlayBgm(m_NowBgm);
		}
		else
		{
			m_BgmSource.Stop();
		}
	}

	public void EffectOn(bool _bOn)
	{
		m_bEffSoundOn = _bOn;
		if (!_bOn)
		{
			EffectSoundRelease();
		}
	}
	#endregion

	#region 배경음
	public void PlayBgm(SoundIndex _index)
	{
		// Stored before the off check so BgmOn(true) can resume it later.
		m_NowBgm = _index;
		if (!m_bBgSoundOn) return;

		m_BgmSource.Stop();
		m_BgmSource.clip = Resources.Load(BGMPath + _index.ToString()) as AudioClip;
		m_BgmSource.Play();
	}
	#endregion

	#region 효과음
	public void playFxSound(SoundIndex _index)
	{
		playFxSound(_index, false);
	}

	/// <summary>
	/// 반복음은 그 소리 전용 AudioSource 로 stopFxSound 까지 돈다.
	/// </summary>
	public void playFxSound(SoundIndex _index, bool _bLoop)
	{
		// While effects are off nothing is recorded, so a loop asked for now won't start when
		// effects are turned on again.
		if (!m_bEffSoundOn) return;

		AudioClip clip = Resources.Load(FXPath + _index.ToString()) as AudioClip;
		if (_bLoop)
		{
			AudioSource source;
			// Each SoundIndex has at most one loop source; replaying it reloads the clip and
			// restarts that source instead of adding another.
			if (!m_LoopFxDic.TryGetValue(_index, out source))
			{
				source = gameObject.AddComponent<AudioSource>();
				source.loop = true;
				m_LoopFxDic.Add(_index, source);
			}
			source.clip = clip;
			source.Play();
		}
		else if (clip != null)
		{
			// One-shots overlap on the shared source, and m_FxSource.Stop in EffectSoundRelease
			// cuts them all at once.
			m_FxSource.PlayOneShot(clip, 1f);
		}
	}

	public void stopFxSound(SoundIndex _index)
	{
		AudioSource source;
		// Stopping a loop that never started does nothing; a stopped source stays in the
		// dictionary for reuse.
		if (m_LoopFxDic.TryGetValue(_index, out source))
		{
			source.Stop();
		}
	}

	public void stopAllLoopSound()
	{
		foreach (AudioSource source in m_LoopFxDic.Values)
		{
			source.Stop();
		}
	}

	// 유닛 공격, 스킬, 피격, 사망 소리. 이름은 유닛 사운드 테이블 값.
	public void playUnitFxSound(string _name)
	{
		playUnitFxSound(_name, 1f);
	}

	public void playUnitFxSound(string _name, float _volume)
	{
		// With effects off or an empty name the call returns silently.
		if (!m_bEffSoundOn || string.IsNullOrEmpty(_name)) return;

		AudioClip clip = AssetManager.instance.LoadFxSound(_name);
		if (clip != null)
		{
			m_FxSource.PlayOneShot(clip, _volume);
		}
	}

	// 나고 있는 효과음을 모두 멈춘다.
	public void EffectSoundRelease()
	{
		m_FxSource.Stop();
		stopAllLoopSound();
	}
	#endregion
}
