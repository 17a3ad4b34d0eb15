/*
 * Shout popup that springs open on Start. Its send button checks the typed length and filters the
 * text with ChattingData.checkWords. It sends through NetSockets.ShoutMessageSend only if UserMain
 * confirms the player has 10 GoBell. The mask, the close button and any frame during a tutorial
 * all run the closing animation, whose completion destroys the popup.
 */
using UnityEngine;

public class Chatting_Shout : MonoBehaviour {

	public TextMesh InfoText;
	public tk2dUITextInput m_InputText;
	public tk2dUIItem m_ShoutBtn;
	public tk2dUIItem m_Mask;
	public tk2dUIItem m_outBtn;
	public GameObject m_Window;


	void Start () {
		InfoText.text = TextData.ChattingText[8];
		this.transform.localPosition = new Vector3(-2000.0f,0f,-1200.0f);
		m_ShoutBtn.OnClick += BtnEventShoutChatting;
		m_Mask.OnClick += OutEvent;
		m_outBtn.OnClick += OutEvent;
		AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one, new EZAnimation.Interpolator(EZAnimation.spring), 0.3f);
	}

	void Update()
	{
		if(TutoManager.instance.IsPlay)
			OutEvent();
	}

	void BtnEventShoutChatting()
	{
		string inText = m_InputText.Text;
		if(inText.Length == 0){
			PopUpManager.instance.addTimePopDialog(TextData.ChattingUIText[0]);
		}
		else if(inText.Length > 60){
			PopUpManager.instance.addTimePopDialog(TextData.ChattingUIText[6]);
		}
		else{
			inText = ChattingData.checkWords(inText);
			// Once the length checks pass, the window closes whether or not the point check let
			// the message go out.
			if(UserMain.instance.checkPlayerPoint(MoneyType.GoBell,10))
				NetSockets.instance.ShoutMessageSend(inText);
			OutEvent();
		}
	}

	void OutEvent()
	{
		AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, Vector3.one, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.spring), 0.2f, 0,
			null, new EZAnimation.CompletionDelegate(AnimateComDel));
	}

	void AnimateComDel(EZAnimation _anim)
	{
		Destroy(gameObject);
	}
}
