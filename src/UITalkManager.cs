using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 튜토리얼 대화창 (UI_RH/Tutorial/TutoTalk). 대사를 차례로 보여 주고, 창을 누르면 지금 대사를 닫고
/// 그 대사의 EndDel 을 부른 뒤 다음 대사로 간다. 대사가 없으면 창을 숨긴다.
/// </summary>
public class UITalkManager : MonoBehaviour
{
	public TextLabel m_Text;
	public tk2dSprite m_UnitImg;		// 말하는 유닛 (0 번은 해설이라 숨긴다)
	public tk2dUIItem m_TouchBtn;

	private static UITalkManager m_instance = null;
	public static UITalkManager instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = Instantiate(Resources.Load("UI_RH/Tutorial/TutoTalk")) as GameObject;
				DontDestroyOnLoad(go);
				m_instance = go.GetComponent<UITalkManager>();
				m_instance.m_TouchBtn.OnClick += m_instance.TouchTalk;
				go.SetActive(false);
			}
			return m_instance;
		}
	}

	private List<TalkData> m_TalkList = new List<TalkData>();

	public TalkData Add(string _text, int _unitIndex)
	{
		TalkData talk = new TalkData(_text, _unitIndex);
		m_TalkList.Add(talk);
		if (m_TalkList.Count == 1)
		{
			showTalk();
		}
		return talk;
	}

	void showTalk()
	{
		if (m_TalkList.Count == 0)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);
		TalkData talk = m_TalkList[0];
		m_Text.text = talk.text;
		m_UnitImg.gameObject.SetActive(talk.unitIndex != 0);
		if (talk.unitIndex != 0)
		{
			m_UnitImg.SetSprite(TextData.getSpriteName(TextData.Hero_thumbnail, talk.unitIndex));
		}
	}

	void TouchTalk()
	{
		if (m_TalkList.Count == 0) return;

		TalkData talk = m_TalkList[0];
		m_TalkList.RemoveAt(0);
		showTalk();

		if (talk.EndDel != null)
		{
			talk.EndDel();
		}
	}

	// 튜토리얼이 끝나면 남은 대사를 버리고 창을 닫는다.
	public void DeleteTuto()
	{
		m_TalkList.Clear();
		gameObject.SetActive(false);
	}
}
