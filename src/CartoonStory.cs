/*
 * Shows a world's cartoon one panel at a time. init gathers the texts and shows the first panel.
 * After that, a tap on the next button or PageTime seconds in Update moves to the next panel, and
 * isEnd turns true once the index passes the last text. Release unhooks the button and destroys
 * the object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 보스 스테이지 전에 나오는 월드 만화 (UI_RH/CartoonStory/CartoonStory_{월드}).
/// 칸마다 TextData.CartoonText 의 글을 보여 주고 누르거나 PageTime 초가 지나면 다음 칸으로 간다. 마지막 칸이 끝나면 isEnd.
/// </summary>
public class CartoonStory : MonoBehaviour
{
	public GameObject[] m_PageObjs;
	public TextLabel m_Text;
	public tk2dUIItem m_NextBtn;

	const float PageTime = 4f;

	private List<string> m_PageTextList = new List<string>();
	private int m_nPage;
	private float m_fTime;
	private bool m_bEnd;

	public void init(int _nWorld)
	{
		TextData.get_CartoonStroy(_nWorld);
		List<int> keyList = new List<int>(TextData.CartoonText.Keys);
		// Sorting makes the pages follow ascending keys, whatever order the dictionary enumerates
		// in.
		keyList.Sort();
		m_PageTextList.Clear();
		for (int i = 0; i < keyList.Count; i++)
		{
			m_PageTextList.Add(TextData.CartoonText[keyList[i]]);
		}

		m_nPage = 0;
		m_bEnd = false;
		m_NextBtn.OnClick += NextPage;
		showPage();
	}

	void Update()
	{
		if (m_bEnd) return;

		m_fTime += Time.deltaTime;
		if (m_fTime >= PageTime)
		{
			NextPage();
		}
	}

	void NextPage()
	{
		m_nPage++;
		showPage();
	}

	void showPage()
	{
		// Every page, whether reached by a tap or by timeout, starts a fresh PageTime count.
		m_fTime = 0f;
		if (m_nPage >= m_PageTextList.Count)
		{
			m_bEnd = true;
			return;
		}

		if (m_PageObjs != null)
		{
			for (int i = 0; i < m_PageObjs.Length; i++)
			{
				// Only the object at the current page index stays active, so pages beyond the
				// array show just the text.
				if (m_PageObjs[i] != null) m_PageObjs[i].SetActive(i == m_nPage);
			}
		}
		m_Text.text = m_PageTextList[m_nPage];
	}

	public bool isEnd()
	{
		return m_bEnd;
	}

	public void Release()
	{
		m_NextBtn.OnClick -= NextPage;
		Destroy(gameObject);
	}
}
