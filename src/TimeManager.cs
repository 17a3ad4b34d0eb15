using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 서버 시간 기준의 현재 시간, 서버 시간 문자열 변환, 남은 시간/지난 시간 문구, 요일·시간 비트 검사,
/// 게임 속도(Time.timeScale) 상태를 맡는다.
/// </summary>
public class TimeManager : MonoBehaviour
{
	private static TimeManager m_instance = null;
	public static TimeManager instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("TimeManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<TimeManager>();
			}
			return m_instance;
		}
	}

	// 서버와 주고받는 시간 문자열 형식
	public string m_sTimeParser = "yyyy-MM-dd HH:mm:ss";

	private const string NickTimeKey = "ChgNickTime";

	// 서버 시간 - 기기 시간
	private TimeSpan m_ServerGap = TimeSpan.Zero;
	private DateTime m_JoinTime = DateTime.MinValue;

	private TimeState m_TimeState = TimeState.Normal;
	private TimeState m_PauseBeforeState = TimeState.Normal;

	// 일일 미션 이벤트를 받은 날 (-1 이면 아직 받지 않음)
	private int m_nDayMissionDay = -1;

	#region 서버 시간
	public DateTime Now
	{
		get { return DateTime.Now + m_ServerGap; }
	}

	public void GetServerTime()
	{
		NetManager.instance.getServerTime(ReceiveServerTime);
	}

	void ReceiveServerTime(Dictionary<string, object> _data)
	{
		if (_data != null && _data.ContainsKey(JsonKey.ServerTime))
		{
			m_ServerGap = ParseExact(JsonDecode.toString(JsonKey.ServerTime, _data)) - DateTime.Now;
		}
	}

	/// <summary>
	/// 서버 시간 문자열(m_sTimeParser 형식)을 읽는다. 빈 문자열은 DateTime.MinValue.
	/// </summary>
	public DateTime ParseExact(string _time)
	{
		if (string.IsNullOrEmpty(_time)) return DateTime.MinValue;

		DateTime result;
		if (DateTime.TryParseExact(_time, m_sTimeParser, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
			return result;
		return DateTime.Parse(_time, CultureInfo.InvariantCulture);
	}

	// 오늘을 yyyyMMdd 숫자로. 하루에 한번 보기 저장값에 쓴다.
	public int TodayValue
	{
		get
		{
			DateTime now = Now;
			return now.Year * 10000 + now.Month * 100 + now.Day;
		}
	}

	/// <summary>
	/// 오늘 baseTime 시부터 resetTerm 시간씩 더해 지금 이후가 되는 첫 초기화 시간.
	/// </summary>
	public DateTime get_ResetTime(int _baseTime, int _resetTerm)
	{
		DateTime now = Now;
		DateTime resetTime = new DateTime(now.Year, now.Month, now.Day, _baseTime, 0, 0);
		while (now > resetTime)
		{
			resetTime = resetTime.AddHours(_resetTerm);
		}
		return resetTime;
	}
	#endregion

	#region 가입일
	public void setJoinTime(string _time)
	{
		m_JoinTime = ParseExact(_time);
	}

	// 가입한 날부터 지난 날 수 (가입 당일 0)
	public int getJoinAfterDay()
	{
		return (Now.Date - m_JoinTime.Date).Days;
	}
	#endregion

	#region 문구
	/// <summary>
	/// 목표 시간까지 남은 시간. 하루 이상이면 "N일  HH:MM:SS", 아니면 "HH:MM:SS". 지났으면 0.
	/// </summary>
	public string getCountDownText(DateTime _target)
	{
		TimeSpan span = _target - Now;
		if (span < TimeSpan.Zero) span = TimeSpan.Zero;

		if (span.Days >= 1)
		{
			return string.Format(TextData.TimeInfoTextDay, span.Days, TextData.TimeText[8],
			                     span.Hours.ToString(TextData.TimeNumFormat), span.Minutes.ToString(TextData.TimeNumFormat), span.Seconds.ToString(TextData.TimeNumFormat));
		}
		return string.Format(TextData.TimeInfoText, span.Hours.ToString(TextData.TimeNumFormat),
		                     span.Minutes.ToString(TextData.TimeNumFormat), span.Seconds.ToString(TextData.TimeNumFormat));
	}

	/// <summary>
	/// 지난 시간 "N일 전", "N시간 전", "N분 전". 가장 큰 단위 하나만.
	/// </summary>
	public string getPassTimeText(DateTime _time)
	{
		TimeSpan span = Now - _time;
		if (span.Days >= 1)
		{
			return string.Format(TextData.StatInfoText[0], string.Format(TextData.StatInfoText[7], span.Days, TextData.TimeText[8]), TextData.TimeText[12]);
		}
		if (span.Hours >= 1)
		{
			return string.Format(TextData.StatInfoText[0], string.Format(TextData.StatInfoText[7], span.Hours, TextData.TimeText[9]), TextData.TimeText[12]);
		}
		return string.Format(TextData.StatInfoText[0], string.Format(TextData.StatInfoText[7], Math.Max(0, span.Minutes), TextData.TimeText[10]), TextData.TimeText[12]);
	}

	/// <summary>
	/// 이벤트 시작 전이면 시작까지, 진행 중이면 끝까지 남은 시간.
	/// </summary>
	public string GetEventTimeString(DateTime _startTime, DateTime _endTime)
	{
		return getCountDownText(Now < _startTime ? _startTime : _endTime);
	}

	// 남은 날 수
	public string TimeLeftString(DateTime _endTime)
	{
		int nDay = (_endTime.Date - Now.Date).Days;
		if (nDay < 0) nDay = 0;
		return nDay.ToString();
	}

	// 전투 남은 시간(초) "MM:SS"
	public string get_BattleTimeText(int _nSec)
	{
		if (_nSec < 0) _nSec = 0;
		return string.Format(TextData.StatInfoText[28], _nSec / 60, _nSec % 60);
	}
	#endregion

	#region 요일, 시간 비트
	public int get_HourBit(int _hour)
	{
		return 1 << _hour;
	}

	int get_WeekBit(DayOfWeek _day)
	{
		return 1 << (int)_day;
	}

	/// <summary>
	/// 지금 요일 비트(일요일 0번 비트부터)와 시간 비트(0시 0번 비트부터)가 모두 켜져 있으면 true.
	/// 0 은 전부 열림.
	/// </summary>
	public bool checkDayWeekHourBit(int _weekValue, int _hourValue)
	{
		return check_OpenTime(Now, _weekValue, _hourValue);
	}

	bool check_OpenTime(DateTime _time, int _weekValue, int _hourValue)
	{
		bool bWeek = _weekValue == 0 || (_weekValue & get_WeekBit(_time.DayOfWeek)) != 0;
		bool bHour = _hourValue == 0 || (_hourValue & get_HourBit(_time.Hour)) != 0;
		return bWeek && bHour;
	}

	// 열려 있는 지금부터 닫히는 첫 시간 (정시)
	public DateTime checkDayWeekHourCloseTime(int _weekValue, int _hourValue)
	{
		return find_Time(_weekValue, _hourValue, false);
	}

	// 닫혀 있는 지금부터 열리는 첫 시간 (정시)
	public DateTime checkDayWeekHourOpenTime(int _weekValue, int _hourValue)
	{
		return find_Time(_weekValue, _hourValue, true);
	}

	DateTime find_Time(int _weekValue, int _hourValue, bool _bOpen)
	{
		DateTime now = Now;
		DateTime time = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
		// 일주일 안에 바뀌지 않으면 일주일 뒤.
		for (int i = 0; i < 24 * 7; i++)
		{
			time = time.AddHours(1);
			if (check_OpenTime(time, _weekValue, _hourValue) == _bOpen)
				break;
		}
		return time;
	}
	#endregion

	#region 닉네임 변경
	public void saveNickTime(int _nDay)
	{
		PlayerPrefs.SetString(NickTimeKey, Now.AddDays(_nDay).ToString(m_sTimeParser));
	}

	public void removeNickTime()
	{
		PlayerPrefs.DeleteKey(NickTimeKey);
	}

	/// <summary>
	/// 변경 가능 시간이 지났으면 true. 아직이면 남은 시간을 알리고 false.
	/// </summary>
	public bool isNickChange()
	{
		if (PlayerPrefs.HasKey(NickTimeKey))
		{
			DateTime changeTime = ParseExact(PlayerPrefs.GetString(NickTimeKey));
			if (changeTime > Now)
			{
				PopUpManager.instance.addTimePopDialog(string.Format(TextData.UserInfoText[14], getCountDownText(changeTime)));
				return false;
			}
		}
		return true;
	}
	#endregion

	#region 일일 미션
	// 일일 이벤트 미션을 받은 날. 날이 바뀌면 로비에서 다시 받는다.
	public void reciveDayMissionEventData()
	{
		m_nDayMissionDay = Now.Day;
	}

	void Update()
	{
		if (m_nDayMissionDay != -1 && Now.Day != m_nDayMissionDay && Main.instance != null && Main.instance.mainState == MainState.Menu)
		{
			m_nDayMissionDay = -1;
			MissionManager.instance.updateDailyEventMission();
		}
	}
	#endregion

	#region 게임 속도
	public TimeState timeState
	{
		get { return m_TimeState; }
	}

	public void set_TimeState(TimeState _state)
	{
		if (_state == TimeState.GamePause && m_TimeState != TimeState.GamePause)
		{
			m_PauseBeforeState = m_TimeState;
		}
		else if (_state == TimeState.GameResume)
		{
			// 멈추기 전 속도로 돌아간다.
			_state = m_PauseBeforeState;
		}

		m_TimeState = _state;
		switch (_state)
		{
			case TimeState.GamePause:	Time.timeScale = 0f;	break;
			case TimeState.Slow:		Time.timeScale = 0.3f;	break;
			case TimeState.SpeedUp:		Time.timeScale = 2f;	break;
			case TimeState.UIFast:		Time.timeScale = 3f;	break;
			case TimeState.UserControl:	Time.timeScale = 0.2f;	break;
			default:					Time.timeScale = 1f;	break;
		}
	}
	#endregion
}
