using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Values of one web request. MakeJsonData turns them into one JSON object, which form() posts in
/// the "Data" field. A form made with true also carries the session ID given at login.
/// </summary>
public class PacketForm
{
	private Dictionary<string, object> m_Data = new Dictionary<string, object>();
	private bool m_bSession = false;
	private string m_sJsonData = string.Empty;

	public PacketForm()
	{
	}

	public PacketForm(bool _bSession)
	{
		m_bSession = _bSession;
	}

	public void AddData(NetJsonKey _key, object _value)
	{
		AddData(URLData.getKey(_key), _value);
	}

	public void AddData(string _key, object _value)
	{
		m_Data[_key] = _value;
	}

	/// <summary>
	/// The session ID is read when the JSON is made, so a form built before login and sent after
	/// it carries the current session.
	/// </summary>
	public void MakeJsonData()
	{
		if (m_bSession)
		{
			m_Data[URLData.getKey(NetJsonKey.SessionID)] = URLData.SessionID;
		}
		m_sJsonData = Json.Serialize(m_Data);
	}

	public string sendJsonData
	{
		get { return m_sJsonData; }
	}

	/// <summary>
	/// A form with no values is requested with GET.
	/// </summary>
	public bool isPostData
	{
		get { return m_bSession || m_Data.Count > 0; }
	}

	public WWWForm form()
	{
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField(URLData.getKey(NetJsonKey.Data), m_sJsonData);
		return wwwForm;
	}
}
