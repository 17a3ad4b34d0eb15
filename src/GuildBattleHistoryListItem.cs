/*
 * Builds one guild battle history row from a flat list of values read by position. Initialize
 * parses the fields, instantiates a unit icon prefab under m_UnitIconTr, and picks the type icon
 * and the text by offence or defence. It then hands the kill count to GuildBattleCountObj and
 * shows the time relative to now. An empty list destroys the row instead, and Release expects the
 * icon that Initialize made.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class GuildBattleHistoryListItem : MonoBehaviour {

    GuildBattleHistoryType m_Type;

    int m_nHistoryIDX;
	int m_nKillCnt;
	int m_nAddPoint;
	string m_sEnemyGuildName;
    DateTime m_HistoryTime;
	

    //유니트리스트는
    public Transform m_UnitIconTr;
    GuildUnitIconObj m_UnitIcon;
    Vector3 TitlePos = new Vector3(0,-20,0);

  ////텍스트들
  ////히스토리텍스트(UI_label컴포넌트)
    public TextLabel m_HistoryText;
  ////히스토리 타임 텍스트
    public TextMesh m_HistoryTimeText;
  ////길드공성전 전적 표시하는 오브젝트
  public GuildBattleCountObj m_GuildBattleCountObj;
  ////아이콘 텍스쳐
    public tk2dSprite m_TypeIconSp;

    public GuildBattleHistoryType type
    {
        get
        {
            return m_Type;
        }
    }

    public DateTime historyTime
    {
        get
        {
            return m_HistoryTime;
        }
    }

    public void Initialize(List<object> _value, GuildBattleHistoryType _type) {
        // An empty list means no record, so the row removes its own GameObject and stays unfilled.
        if(_value.Count == 0) {
            Destroy(this.gameObject);
            return;
        }

        m_Type = _type;
        int index = 0;
        // Field order: 0 history index, 1 all-kill flag, 3 unit name, 4 grade, 5 level, 6 power, 7
        // kill count, 8 added points, 10 enemy guild name, 11 time; the list needs at least 12
        // entries.
        m_nHistoryIDX = Convert.ToInt32(_value[index++]); 
        
        // Only the value 1 counts as all-kill.
        bool _bAllKill = Convert.ToInt32(_value[index++]) == 1;
        // Index 2 is not used.
        ++index;
        string sName = Convert.ToString(_value[index++]);
        int nGrade = Convert.ToInt32(_value[index++]);
        int nLV = Convert.ToInt32(_value[index++]);
        int nPower = Convert.ToInt32(_value[index++]);
        m_nKillCnt = Convert.ToInt32(_value[index++]); 
        
        m_nAddPoint = Convert.ToInt32(_value[index++]);
        // Index 9 is not used.
        ++index;
        m_sEnemyGuildName = Convert.ToString(_value[index++]);
        m_HistoryTime = TimeManager.instance.ParseExact(Convert.ToString(_value[index++]));


        GameObject obj = Instantiate(Resources.Load("UI_RH/ListITem/GuildUnitIconObj")) as GameObject;
        m_UnitIcon = obj.GetComponent<GuildUnitIconObj>();
        m_UnitIcon.transform.parent = m_UnitIconTr;
        m_UnitIcon.transform.localScale = Vector3.one;
        m_UnitIcon.transform.localPosition = Vector3.zero;
        
        m_UnitIcon.set_UnitData(sName,new UnitData(nGrade,0,nPower,nLV,0)); 
        
        // Moves the nickname plate to TitlePos, 20 units below the icon centre.
        m_UnitIcon.m_NickBackTr.localPosition = TitlePos;  
        
        m_TypeIconSp.SetSprite(TextData.FormatText(TextData.ImageText, m_Type == GuildBattleHistoryType.Offence ? 108: 109));
        
        //텍스트 (어태커 / 디펜더에 따라서 포멧이 바뀜)
        if(m_Type == GuildBattleHistoryType.Offence) 
        {
            m_HistoryText.text = TextData.FormatText(TextData.GuildUIText[59],m_sEnemyGuildName, m_nAddPoint.ToString());
        }
        else if(m_Type == GuildBattleHistoryType.Defence) 
        {
            // A defence with no kills uses the text without points; types other than Offence and
            // Defence leave the text unset.
            if(m_nKillCnt == 0) m_HistoryText.text = TextData.FormatText(TextData.GuildUIText[61], m_sEnemyGuildName);
            else 		   m_HistoryText.text = TextData.FormatText(TextData.GuildUIText[60], m_sEnemyGuildName, m_nAddPoint.ToString());
        }
        
        m_GuildBattleCountObj.set_Count(m_Type == GuildBattleHistoryType.Offence, m_nKillCnt,_bAllKill);
        
        m_HistoryTimeText.text = LastLoginTimeText(m_HistoryTime);
    }

	string LastLoginTimeText(DateTime _lastLoginTime)
	{
		TimeSpan interval = TimeManager.instance.Now - _lastLoginTime;
		
		// Uses the largest whole unit: 1 day 5 hours reads as 1 day, 3 hours 20 minutes as 3
		// hours, and under a minute as 0 minutes.
		if(interval.Days >= 1) {
			return string.Format(TextData.StatInfoText[0], 
			                     string.Format(TextData.StatInfoText[7], interval.Days, TextData.TimeText[8]),
			                     TextData.TimeText[12]);
		}
		
		if(interval.Hours >= 1) {
			return string.Format(TextData.StatInfoText[0],
			                     string.Format(TextData.StatInfoText[7], interval.Hours, TextData.TimeText[9]),
			                     TextData.TimeText[12]);
		}
		
		return string.Format(TextData.StatInfoText[0],
		                     string.Format(TextData.StatInfoText[7], interval.Minutes, TextData.TimeText[10]),
		                     TextData.TimeText[12]);
	}

	public void Release()
	{
		m_UnitIcon.Release();
	}
}
