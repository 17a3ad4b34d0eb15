/*
 * Hooks the chat, post and option buttons to open their menus, ignores taps while a tutorial
 * plays, and shows the post alarm from the user's new-post flag.
 */
using UnityEngine;

public class TopRightUIControl : MonoBehaviour {

	public tk2dUIItem m_ChattingBtn;
	public tk2dUIItem m_PostBtn;
	public tk2dUIItem m_OptionBtn;
	public GameObject m_PostAlarm;

	void Start () {
		m_ChattingBtn.OnClick += TouchChatBtn;
		m_OptionBtn.OnClick += TouchOpBtn;
		m_PostBtn.OnClick		+= TouchPostBtn;
	}

	/// <summary>
	/// TopUIControl calls this for Post and All updates.
	/// </summary>
	public void refreshUI(){
		m_PostAlarm.SetActive(UserMain.instance.isNewPost);
	}

	// Touch Event
	private void TouchChatBtn(){
		if(TutoManager.instance.IsPlay){
			return;
		}
		UIManager.instance.addUIMenu(UI_InfoType.ChattingUI);
	}
	private void TouchOpBtn(){
		if(TutoManager.instance.IsPlay){
			return;
		}
		UIManager.instance.addUIMenu(UI_InfoType.OptionSetting_Window);
	}
	private void TouchPostBtn(){
		if(TutoManager.instance.IsPlay){
			return;
		}
		UIManager.instance.addUIMenu(UI_InfoType.Post_Main);
	}
}
