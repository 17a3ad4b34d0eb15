using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Messages for the server's error codes and result codes, read from the local texts of the
/// current language (LocalTxt/{language}/ErrCode and LocalTxt/{language}/ResultCode, lists of
/// IDX and Text like TextData). NetManager makes it again after a language change.
/// </summary>
public class NetErrData
{
	private Dictionary<int, string> m_ErrText = new Dictionary<int, string>();
	private Dictionary<int, string> m_ResultCodeText = new Dictionary<int, string>();

	public NetErrData()
	{
		load_Text(m_ErrText, "ErrCode");
		load_Text(m_ResultCodeText, "ResultCode");
	}

	private void load_Text(Dictionary<int, string> _dic, string _fileName)
	{
		string text = ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, _fileName);
		if (string.IsNullOrEmpty(text)) return;

		List<object> jList = Json.Deserialize(text) as List<object>;
		if (jList == null) return;

		for (int i = 0; i < jList.Count; i++)
		{
			Dictionary<string, object> jData = (Dictionary<string, object>)jList[i];
			_dic[JsonDecode.toInt(JsonKey.IDX, jData)] = JsonDecode.toString(JsonKey.Text, jData);
		}
	}

	public string getErrMsg(int _errCode)
	{
		if (m_ErrText.ContainsKey(_errCode))
			return m_ErrText[_errCode];

		return string.Format("ErrCode : {0}", _errCode);
	}

	public string getResultCodeMsg(int _resultCode)
	{
		if (m_ResultCodeText.ContainsKey(_resultCode))
			return m_ResultCodeText[_resultCode];

		return string.Format("ResultCode : {0}", _resultCode);
	}
}
