/*
 * Client-side records for servers and accounts, built from decoded JSON dictionaries. ServerData
 * holds one entry of the server list and gives its name, status and a level line, each colored by
 * Status through TextData. AccountData holds the character summary for one server and can be
 * rebuilt from, or written to, a JSON string with MiniJSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;

public class ServerData
{
	public int Index;
	public string Name;
	public int JoinOnOff = 1;
	public int Status;
	public string WebUrl;
	public string Msg;
	public DateTime EndTime;
    public string SocketIP;
    public int SocketPort;

    public string serverText
    {
        get
        {
            // Any Status outside the four named cases gets the green color, the same as New.
            switch( (ServerStatus)Status ) 
            {
            case ServerStatus.Busy:		return TextData.Yellow(Name );
            case ServerStatus.Close:	return TextData.UI_Gray(Name );
            case ServerStatus.New:		return TextData.Green(Name );
            case ServerStatus.Full:		return TextData.Red(Name );
            default:					return TextData.Green(Name );
            }
        }
    }
    public string statusText
    {
        get
        {
            switch( (ServerStatus)Status ) 
            {
            // Status is used directly as an index into ServerStatusText, so it must lie within
            // that table's range.
            case ServerStatus.Busy:		return TextData.Yellow(TextData.ServerStatusText[Status] );
            case ServerStatus.Close:	return TextData.UI_Gray(TextData.ServerStatusText[Status] );
            case ServerStatus.New:		return TextData.Green(TextData.ServerStatusText[Status] );
            case ServerStatus.Full:		return TextData.Red(TextData.ServerStatusText[Status] );
            default:					return TextData.Green(TextData.ServerStatusText[Status] );
            }
        }
    }

	public string statusLvText( int _nLv )
	{
		switch( (ServerStatus)Status ) 
		{
		case ServerStatus.Busy:		return TextData.Yellow(TextData.FormatText( TextData.StatInfoText[16], _nLv ) );
		case ServerStatus.Close:	return TextData.UI_Gray(TextData.FormatText( TextData.StatInfoText[16], _nLv ) );
		case ServerStatus.New:		return TextData.Green(TextData.FormatText( TextData.StatInfoText[16], _nLv ) );
		case ServerStatus.Full:		return TextData.Red(TextData.FormatText( TextData.StatInfoText[16], _nLv ) );
		default:					return TextData.Green(TextData.FormatText( TextData.StatInfoText[16], _nLv ) );
		}
	}

	public List<int>	ChID = new List<int>();

	public ServerData( Dictionary<string, object> _pData)
	{
		Index = JsonDecode.toInt("Index", _pData);
		// The sequence "@$" in the server text is turned into a space; Msg below gets the same
		// treatment.
		Name = JsonDecode.toString("Name", _pData).Replace("@$", " ");
		JoinOnOff = JsonDecode.toInt("JoinOnOff", _pData);
		Status = JsonDecode.toInt("Status", _pData);
		WebUrl = JsonDecode.toString("WebUrl", _pData);

        JsonDecode.CheckDecode(ref SocketIP, "SocketIP", _pData);
        JsonDecode.CheckDecode(ref SocketPort, "SocketPort", _pData);
        
        // Only Status 2 reads a message and a remaining time. Len is taken as seconds from now, so
        // 3600 sets EndTime one hour after decoding.
        if( Status == 2 )
		{
			if( _pData.ContainsKey(JsonKey.Msg) )
				Msg = JsonDecode.toString(JsonKey.Msg, _pData).Replace("@$", " ");
			if( _pData.ContainsKey(JsonKey.Len) )
			{
				int second = JsonDecode.toInt(JsonKey.Len, _pData );
				EndTime = DateTime.Now.AddSeconds((double)second);
			}
		}
	}

	/// <summary>
	/// Builds an entry with Status 0 and no socket address, message or end time.
	/// </summary>
	public ServerData( int _index, string _name, string _url )
	{
		Index = _index;
		Name = _name;
		WebUrl = _url;
		Status = 0;
	}

	/// <summary>
	/// Status 3 marks the row with the new icon in the server list.
	/// </summary>
	public bool isNewServer
	{
		get	{ return Status == 3; }
	}
}

public class AccountData
{
	public int		m_nServerID;
	public string	m_sNickName;
	public int		m_nLv;
	public int		m_nRepMonIdx;			// 대표 몬스터 인덱스.
	
	public AccountData( int _nServerID )
	{
		m_nServerID = _nServerID;
	}

	public AccountData( Dictionary<string, object> _pData  )
	{
		JsonDecode.CheckDecode( ref m_nServerID, JsonKey.ServerID, _pData );
		// This constructor reads the nickname under NkNm, while the string constructor and
		// getJsonStr use Name.
		JsonDecode.CheckDecode( ref m_sNickName, JsonKey.NkNm, _pData );
		JsonDecode.CheckDecode( ref m_nLv, JsonKey.UserLv, _pData );
		JsonDecode.CheckDecode( ref m_nRepMonIdx, JsonKey.RepMonIdx, _pData );
	}

	public AccountData( string _pData )
	{
		// An empty or null string, or a parse that yields null, leaves all fields at their
		// defaults.
		if( string.IsNullOrEmpty( _pData ) == false )
		{
			Dictionary<string, object> deserialized = (Dictionary<string, object>) MiniJSON.Json.Deserialize( _pData );
			if( deserialized != null )
			{
				JsonDecode.CheckDecode( ref m_nServerID, JsonKey.ServerID, deserialized );
				JsonDecode.CheckDecode( ref m_sNickName, JsonKey.Name, deserialized );
				JsonDecode.CheckDecode( ref m_nLv, JsonKey.UserLv, deserialized );
				JsonDecode.CheckDecode( ref m_nRepMonIdx, JsonKey.RepMonIdx, deserialized );
			}
		}
	}

	/// <summary>
	/// Writes the same four keys that the string constructor reads, so the output round-trips
	/// through it.
	/// </summary>
	public string getJsonStr()
	{
		Dictionary<string, object>	deserialized = new Dictionary<string, object>();
		deserialized.Add( JsonKey.ServerID, m_nServerID);
		deserialized.Add( JsonKey.Name, m_sNickName);
		deserialized.Add( JsonKey.UserLv, m_nLv);
		deserialized.Add( JsonKey.RepMonIdx, m_nRepMonIdx);
		
		return MiniJSON.Json.Serialize( deserialized );
	}
}
