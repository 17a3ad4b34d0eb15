/*
 * Mission event decoded from a positional list, tracking a progress count against a goal.
 * InitEventData reads the mission code, goal and rewards, takes the text from the mission code
 * table when an entry exists, and evaluates state. updateMissionEventData stores a new count and
 * re-evaluates. updateEventState(KEventComSta) forces a state and then re-evaluates it.
 */
using System;
using System.Collections.Generic;

public class MissionEventData : GSEventData
{
    public int nCode;

    public MissionEventData(KEventType _type) :base(_type)
    {
    }

    public override void InitEventData(List<object> _values, EventTitleData _titleData)
    {
        int i = 0;
        nIDX = System.Convert.ToInt32(_values[i++]);
        nTitleCode = System.Convert.ToInt32(_values[i++]);
        nCode = System.Convert.ToInt32(_values[i++]);
        // Replaces the base default goal of 1 with the mission's own goal.
        nGlCount = System.Convert.ToInt32(_values[i++]);
        nEventPoint = System.Convert.ToInt32(_values[i++]);
        for (int j = 0; j < 5; j++)
        {
            int nType = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 종류
            int nIDX = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 인덱스
            int nNum = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 갯수
            if (nType == 0 || nNum == 0) continue;

            rewardItemList.Add(new EventRewardData(nType, nIDX, nNum));
        }
        nUIFlag = System.Convert.ToInt32(_values[i++]);
        StartTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));
        EndTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));

        if (_titleData != null)
        {
            Title = _titleData.title;
            Text = _titleData.text;
            // When found, the mission code table's text replaces the title record's text. It is
            // looked up only when a title record is passed.
            MissionCodeTable codeData = TableDataManager.instance.get_MissionCodeTable(nCode);
            if (codeData != null)
                Text = codeData.text;

            URL = _titleData.URL;
        }
        m_ComSta = KEventComSta.Run;
        updateEventState();
    }

    /// <summary>
    /// Unlike the login event, Closed is not sticky here: an in-window call turns Closed back into
    /// Run or Complete, while RewardCom is kept. With nGlCount 5, nCount 5 gives Complete and
    /// nCount 4 gives Run.
    /// </summary>
    public override void updateEventState()
    {
        // 기간 만료 된 이벤트는 이벤트 상태 Closed로 마크
        if (StartTime > TimeManager.instance.Now || EndTime < TimeManager.instance.Now)
        {
            m_ComSta = KEventComSta.Closed;
            return;
        }

        // 완료조건 만족 시 완료 상태로 마크
        if (m_ComSta != KEventComSta.RewardCom)
            m_ComSta = nCount >= nGlCount ? KEventComSta.Complete : KEventComSta.Run;
    }

    public override void updateEventState(KEventComSta _ComSta)
    {
        m_ComSta = _ComSta;

        updateEventState();
    }

    public void updateMissionEventData(int _nCount)
    {
        // The count is replaced, not added to.
        nCount = _nCount;

        updateEventState();
    }

    public string get_MissionEventKey()
    {
        // Builds a key from the mission code and title code using a format string from
        // TextData.StatInfoText.
        return string.Format(TextData.StatInfoText[15], nCode, nTitleCode);
    }
}
