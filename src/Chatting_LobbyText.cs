/*
 * Shows the newest server chat message in a box for three seconds and widens the box to the text
 * width plus 30. EnableRopRightChat(false) hides it at once and ignores further messages until it
 * is called with true.
 */
using UnityEngine;

public class Chatting_LobbyText : MonoBehaviour
{
	static Chatting_LobbyText m_instance = null;
	static public Chatting_LobbyText instance{get{return m_instance;}}

	public tk2dSlicedSprite BoxImgObj;
	public TextLabel ChattingText;
	public GameObject ChattingObj;
	private float timer = 0f;
	private bool m_enable = true;
	
	void Start()
	{
		m_instance = this;
		NetSockets.instance.delServerMessage += ShowChatting;
		ChattingObj.SetActive(false);
	}

	void Update()
	{
		if(timer>0f) {
			timer-=Time.deltaTime;
			if(timer<=0f) ChattingObj.SetActive(false);
		}
	}
	
	void ShowChatting(ChattingData _chat)
	{
		if(m_enable == false) return;
		ChattingObj.SetActive(true);
		// Each new message restarts the three-second countdown that Update uses to hide the box.
		timer = 3f;
		ChattingText.text = _chat.ViewText;
		BoxImgObj.dimensions = new Vector2(ChattingText.GetWidthSize() + 30,BoxImgObj.dimensions.y);
		
	}
	public void EnableRopRightChat(bool _show)
	{
		if(_show == false)
		{
			timer = 0f;
			ChattingObj.SetActive(false);
		}
		m_enable = _show;
	}
}
