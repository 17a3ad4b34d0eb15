/*
 * Holds one row of a ranking page, either a player or a guild. Rows are built from a positional
 * server list or from the local player's and guild's own data. Player rows fill the user fields;
 * guild rows fill the guild fields and isGuildRank.
 */
using System;
using System.Collections.Generic;

public class RankingData
{
    /**
    랭킹 - 캐릭터 랭킹
    */
    public int UserRk = 0;
    /**
    유저 ID
    */
    public long UserID = 0;
    /**
    유저 레벨
    */
    public int UserLv = 0;
    /**
    유저 닉네임
    */
    public string NkNm;
    /**
    유저 대표 몬스터
    */
    public int RepMonIdx = 0;
    /**
    유저 프레임
    */
    public int FrmIdx = 0;
    /**
    유저 스코어
    */
    public int RkVal = 0;
    /**
    길드 인덱스
    */
    public int GuildIDX = 0;
    /**
    길드 이름
    */
    public string GuildName;
    /**
    길드 랭킹
    */
    public int GuildRanking = 0;
    /**
    길드 랭킹 포인트
    */
    public int GuildRankingPoint = 0;
    /**
    길드 랭킹인지 체크
    */
    public bool isGuildRank = false;

    /**
    내 랭킹
    */
    public bool isMyRank = false;

    /**
    길드 랭킹 타입 구분 레이드 별인지, 파워랭킹인지
    */
    public int GuildRankingTypeFlag = 0;


    //////////////////////////////////////////////////////////////////////////
    public RankingData(List<object> _values)
    {
        // Fixed layout: rank, ID, level, nickname, an ignored element at index 4, then monster,
        // frame and value. A ninth element, when present, is the guild name.
        int nIdx = 0;
        UserRk = Convert.ToInt32(_values[nIdx++]);
        UserID = Convert.ToInt64(_values[nIdx++]);
        UserLv = Convert.ToInt32(_values[nIdx++]);
        NkNm = Convert.ToString(_values[nIdx++]);
        nIdx++;
        RepMonIdx = Convert.ToInt32(_values[nIdx++]);
        // A representative monster of 0 is stored as 1.
        if (RepMonIdx == 0)
            RepMonIdx = 1;
        FrmIdx = Convert.ToInt32(_values[nIdx++]);
        RkVal = Convert.ToInt32(_values[nIdx++]);
        if (_values.Count > nIdx)
        {
            GuildName = Convert.ToString(_values[nIdx++]);
        }
    }

    /// <summary>
    /// Builds the own row for player rankings. UserID stays 0, and the guild name is set only when
    /// the player has a guild and its data is loaded.
    /// </summary>
    public RankingData(int nRank, int nRankVal)
    {
        isMyRank = true;
        UserRk = nRank;
        RkVal = nRankVal;
        UserLv = UserMain.instance.playerLv;
        NkNm = UserMain.instance.playerNickName;
        RepMonIdx = UserMain.instance.RepMonIdx;
        FrmIdx = UserMain.instance.FrmIdx;
        if (UserMain.instance.GuildIdx > 0 && GuildManager.instance.myGuildData != null)
        {
            GuildName = GuildManager.instance.myGuildData.name;
        }
    }

    #region Guild Ranking Data

    /// <summary>
    /// Reads a guild list row in the order rank, guild index, name, points; _isGuildRanking and
    /// _nRankFlag are copied as given.
    /// </summary>
    public RankingData(List<object> _values, bool _isGuildRanking, int _nRankFlag)
    {
        int nIdx = 0;
        GuildRanking = Convert.ToInt32(_values[nIdx++]);
        GuildIDX = Convert.ToInt32(_values[nIdx++]);
        GuildName = Convert.ToString(_values[nIdx++]);
        GuildRankingPoint = Convert.ToInt32(_values[nIdx++]);
        isGuildRank = _isGuildRanking;
        GuildRankingTypeFlag = _nRankFlag;
    }

    public RankingData(int _idx, int _rank, int _point, string _name, bool _isMyGuildRanking, int _nRankFlag)
    {
        GuildIDX = _idx;
        GuildRanking = _rank;
        GuildRankingPoint = _point;
        GuildName = _name;
        // One flag marks the row as both the player's own row and a guild row.
        isMyRank = isGuildRank = _isMyGuildRanking;
        GuildRankingTypeFlag = _nRankFlag;
    }

    #endregion
}
