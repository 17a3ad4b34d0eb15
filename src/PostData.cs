using System;
using System.Collections.Generic;

/// <summary>
/// One mail of the post box, read by position from a PostLst row: mail idx, mail kind
/// (pstPasIDX), sender name, mail text, five attachment slots of type, idx and count, sent time,
/// read flag.
/// </summary>
public class PostData
{
	public const int MAX_ITEM = 5;

	public string postIDX;
	public int pstPasIDX;
	public string sendName;
	public string pstTxt;
	public MoneyType[] itemType = new MoneyType[MAX_ITEM];
	public int[] itemIDX = new int[MAX_ITEM];
	public long[] itemNum = new long[MAX_ITEM];
	public DateTime cTime;
	public bool isRead;

	private PostTableData m_TableData;

	public PostData(List<object> _data)
	{
		int i = 0;
		postIDX = Convert.ToString(_data[i++]);
		pstPasIDX = Convert.ToInt32(_data[i++]);
		sendName = Convert.ToString(_data[i++]);
		pstTxt = Convert.ToString(_data[i++]);
		for (int j = 0; j < MAX_ITEM; j++)
		{
			itemType[j] = (MoneyType)Convert.ToInt32(_data[i++]);
			itemIDX[j] = Convert.ToInt32(_data[i++]);
			itemNum[j] = Convert.ToInt64(_data[i++]);
		}
		cTime = TimeManager.instance.ParseExact(Convert.ToString(_data[i++]));
		isRead = Convert.ToInt32(_data[i++]) != 0;

		m_TableData = PostTableData.get_PostTableData(pstPasIDX);
	}

	public PostTableData tableData
	{
		get { return m_TableData; }
	}

	public string content
	{
		get { return m_TableData != null ? m_TableData.content : string.Empty; }
	}

	/// <summary>
	/// The sent day, as the list shows it.
	/// </summary>
	public string date
	{
		get { return cTime.ToString("yyyy.MM.dd"); }
	}

	/// <summary>
	/// True while an attachment is waiting to be received.
	/// </summary>
	public bool bHaveItem
	{
		get
		{
			for (int j = 0; j < MAX_ITEM; j++)
			{
				if (itemType[j] != MoneyType.None && itemNum[j] != 0)
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Guild reward mails (kinds 11 and 28) carry their values in the mail text, separated by
	/// commas; they fill the places {0}, {1}, ... of the kind's body.
	/// </summary>
	public string get_ReplaceGuildRewardText(int _pstPasIDX, string _pstTxt)
	{
		PostTableData pTable = PostTableData.get_PostTableData(_pstPasIDX);
		if (pTable == null)
			return _pstTxt;

		string[] values = _pstTxt.Split(',');
		return string.Format(pTable.content, values);
	}
}
