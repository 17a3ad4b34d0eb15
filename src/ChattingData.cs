using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// One chat line received over the socket: who sent it, its kind, the text or the drawn unit, and
/// the nickname and line the chat screens show (made by makeChatMsg).
/// </summary>
public class ChattingData
{
	public NETKIND NetKind = NETKIND.CHANEL_MESSAGE;
	public int UserID;
	public string NickName = string.Empty;
	// 귓속말 상대
	public int FromUserID;
	public string FromNickName = string.Empty;
	public string Msg = string.Empty;
	// 뽑기 알림
	public int UnitTableID;
	public int UnitEvol;
	public DateTime time;

	public string ViewNickName = string.Empty;
	public string ViewText = string.Empty;

	/// <summary>
	/// Builds the shown nickname and line from the kind: a whisper shows its direction, a draw
	/// notice the unit and its evolution, other lines "nickname : text".
	/// </summary>
	public void makeChatMsg()
	{
		switch (NetKind)
		{
			case NETKIND.USER_SECRET_TALK:
				if (UserID == UserMain.instance.UserID)
					ViewNickName = string.Format("[To] {0}", FromNickName);
				else
					ViewNickName = string.Format("[From] {0}", NickName);
				ViewText = string.Format("{0} : {1}", ViewNickName, Msg);
				break;
			case NETKIND.BUYCARD_MESSAGE:
				{
					ViewNickName = NickName;
					string unitName = UnitTableID.ToString();
					UnitTableData pTable = TableDataManager.instance.get_UnitTable(UnitTableID);
					if (pTable != null) unitName = pTable.name;
					ViewText = string.Format("{0} : {1} ★{2}", NickName, unitName, UnitEvol);
				}
				break;
			case NETKIND.SHOUT_MESSAGE:
			case NETKIND.CALL_SHOUT_MESSAGE:
				ViewNickName = NickName;
				ViewText = string.Format("[!] {0} : {1}", NickName, Msg);
				break;
			default:
				ViewNickName = NickName;
				ViewText = string.Format("{0} : {1}", NickName, Msg);
				break;
		}
	}

	private static List<string> m_BlockWords = null;

	/// <summary>
	/// Trims the text and covers every blocked word with '*' of the same length. The words are
	/// read once from the local texts of the current language (LocalTxt/{language}/BlockWord, a
	/// list of strings).
	/// </summary>
	public static string checkWords(string _text)
	{
		if (_text == null) return string.Empty;
		string result = _text.Trim();

		if (m_BlockWords == null)
			load_BlockWords();

		for (int i = 0; i < m_BlockWords.Count; i++)
		{
			string word = m_BlockWords[i];
			int index = result.IndexOf(word, StringComparison.OrdinalIgnoreCase);
			while (index >= 0)
			{
				result = result.Substring(0, index) + new string('*', word.Length) + result.Substring(index + word.Length);
				index = result.IndexOf(word, index + word.Length, StringComparison.OrdinalIgnoreCase);
			}
		}
		return result;
	}

	private static void load_BlockWords()
	{
		m_BlockWords = new List<string>();

		string text = ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "BlockWord");
		if (string.IsNullOrEmpty(text)) return;

		List<object> jList = Json.Deserialize(text) as List<object>;
		if (jList == null) return;

		for (int i = 0; i < jList.Count; i++)
		{
			string word = Convert.ToString(jList[i]);
			if (!string.IsNullOrEmpty(word)) m_BlockWords.Add(word);
		}
	}
}
