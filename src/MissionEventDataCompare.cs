using System.Collections.Generic;

/// <summary>
/// Orders mission events by state: reward ready first, then running, then rewarded, then closed;
/// ties by event idx.
/// </summary>
public class MissionEventDataCompare : IComparer<MissionEventData>
{
    static int get_StateRank(KEventComSta _sta)
    {
        switch (_sta)
        {
            case KEventComSta.Complete: return 0;
            case KEventComSta.Run: return 1;
            case KEventComSta.RewardCom: return 2;
        }
        return 3;
    }

    public int Compare(MissionEventData x, MissionEventData y)
    {
        int nCom = get_StateRank(x.getEventState()).CompareTo(get_StateRank(y.getEventState()));
        if (nCom != 0) return nCom;
        return x.nIDX.CompareTo(y.nIDX);
    }
}
