using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Title and body of one kind of mail, keyed by the mail's pstPasIDX. Read once from the local
/// texts of the current language (LocalTxt/{language}/PostData, a list of IDX, Name and Text like
/// the other local texts).
/// </summary>
public class PostTableData
{
	private static Dictionary<int, PostTableData> m_DicPostTable = null;
	private static SupportLanguage m_TableLanguage;

	private int m_nIdx;
	private string m_sTitle;
	private string m_sContent;

	public PostTableData(Dictionary<string, object> _data)
	{
		m_nIdx = JsonDecode.toInt(JsonKey.IDX, _data);
		m_sTitle = JsonDecode.toString(JsonKey.Name, _data);
		m_sContent = JsonDecode.toString(JsonKey.Text, _data);
	}

	public int idx { get { return m_nIdx; } }
	public string title { get { return m_sTitle; } }
	public string content { get { return m_sContent; } }

	public static PostTableData get_PostTableData(int _idx)
	{
		// A language change (restartGame) reloads the texts in the new language.
		if (m_DicPostTable == null || m_TableLanguage != Main.instance.supportLanguage)
			load_Table();

		PostTableData pData = null;
		m_DicPostTable.TryGetValue(_idx, out pData);
		return pData;
	}

	private static void load_Table()
	{
		m_DicPostTable = new Dictionary<int, PostTableData>();
		m_TableLanguage = Main.instance.supportLanguage;

		string text = ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "PostData");
		if (string.IsNullOrEmpty(text)) return;

		List<object> jList = Json.Deserialize(text) as List<object>;
		if (jList == null) return;

		for (int i = 0; i < jList.Count; i++)
		{
			PostTableData pData = new PostTableData((Dictionary<string, object>)jList[i]);
			m_DicPostTable[pData.idx] = pData;
		}
	}
}
