using System.Collections.Generic;

/// <summary>
/// Orders the mail rows: unread first, then by sent time, newest first when _bNewFirst is true.
/// </summary>
public class PostListCompare : IComparer<PostListItem_Obj>
{
	bool m_bNewFirst;

	public PostListCompare(bool _bNewFirst)
	{
		m_bNewFirst = _bNewFirst;
	}

	public int Compare(PostListItem_Obj x, PostListItem_Obj y)
	{
		int nCom = x.postData.isRead.CompareTo(y.postData.isRead);
		if (nCom != 0) return nCom;

		nCom = x.postData.cTime.CompareTo(y.postData.cTime);
		if (m_bNewFirst) nCom = -nCom;
		if (nCom != 0) return nCom;

		return string.CompareOrdinal(x.postData.postIDX, y.postData.postIDX);
	}
}
