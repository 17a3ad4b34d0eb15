/*
 * Package sale event decoded from a positional list. It does not derive from GSEventData and keeps
 * its state in the public comSta field. The constructor reads the index, key item, five reward
 * slots, view value, popup flag and date window, then evaluates state.
 * updateEventState(KEventComSta) forces a state and then re-evaluates it.
 */
using System;
using System.Collections.Generic;

public class PackageEventData {
    public int                      nIDX;
    public int                      nBuyItIdx;
    public int                      nVwCh;
    public bool                     bPopFlg;
    public DateTime                 StartTime;
    public DateTime                 EndTime;
    public KEventComSta             comSta;
    public List<EventRewardData>    rewardItemList = new List<EventRewardData>();

    public PackageEventData(List<object> _values)
    {
        int i = 0;
        nIDX = System.Convert.ToInt32(_values[i++]);		//이벤트 IDX
        nBuyItIdx = System.Convert.ToInt32(_values[i++]);		//이벤트 구매 핵심 아이템 인덱스

        // All five three-value slots are always read so the columns after them stay at fixed
        // offsets. Slots with type 0 or count 0 are skipped.
        for (int j = 0; j < 5; j++)
        {
            int nType = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 종류
            int nIDX = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 인덱스
            int nNum = System.Convert.ToInt32(_values[i++]);	//이벤트 아이템 갯수
            if (nType == 0 || nNum == 0) continue;

            rewardItemList.Add(new EventRewardData(nType, nIDX, nNum));
        }

        nVwCh       = System.Convert.ToInt32(_values[i++]);
        // Only the value 1 sets the popup flag.
        bPopFlg     = System.Convert.ToInt32(_values[i++]) == 1;

        StartTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));
        EndTime = TimeManager.instance.ParseExact(System.Convert.ToString(_values[i++]));

        comSta = KEventComSta.Run;
        updateEventState();
    }

    public void updateEventState()
    {
        // 기간 만료 된 이벤트는 이벤트 상태 Closed로 마크
        if (StartTime > TimeManager.instance.Now || EndTime < TimeManager.instance.Now)
        {
            comSta = KEventComSta.Closed;
            // A package outside its dates also turns off its popup flag.
            bPopFlg = false;
            return;
        }

        // Inside the window, RewardCom and Closed are kept and any other state becomes Run.
        if (comSta != KEventComSta.RewardCom && comSta != KEventComSta.Closed)
            comSta = KEventComSta.Run;
    }

    public void updateEventState(KEventComSta _ComSta)
    {
        comSta = _ComSta;

        updateEventState();
    }

    public string saveKey()
    {
        // The two indexes are added as integers before the start date's short date string is
        // appended. For example, index 3 and item 40 give "43" followed by the date.
        return nIDX + nBuyItIdx + StartTime.ToShortDateString();
    }
}
