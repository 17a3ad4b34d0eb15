/*
 * Popup for editing one of three guild texts (name, intro or notice). Initialize sets the title,
 * prompt and input length limit for the chosen type, and keeps the caller's TextReSize as the
 * target. The OK button goes through Change: a name change waits for the server reply, which
 * updates GoBell and the guild name before the text is copied, while intro and notice are copied
 * at once. Copying writes m_InputText into the target and destroys the window, which is also what
 * Cancel does.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeGuildInfoWindow : MonoBehaviour {
	public TextMesh m_TitleText;
	public TextMesh m_InputText;
	public tk2dUITextInput m_SearchText;
	public TextMesh m_MainText;
	public TextLabel m_SubText;
	public GameObject m_GoBellIcon;
	
	public tk2dUIItem m_OKBtn;
	public tk2dUIItem m_CancelBtn;
	
	TextReSize m_OutputText;
	
	GuildChangeTextType m_ChangeType;
	
	void Start()
	{
		m_OKBtn.OnClick += Change;
		m_CancelBtn.OnClick += Close;
	}
	
	public void Initialize( ref TextReSize _textMesh, GuildChangeTextType _type )
	{
		// ChangeText writes into this stored reference, so Initialize must run before OK is
		// pressed.
		m_OutputText = _textMesh;
		m_ChangeType = _type;
		switch( m_ChangeType)
		{
			case GuildChangeTextType.Name:
				m_TitleText.text = string.Format( TextData.GuildUIText[45], TextData.GuildUIText[38]);
				m_MainText.text = string.Format( TextData.GuildUIText[46], TextData.GuildUIText[38]);
				
				m_SubText.gameObject.SetActive(true);
				// Only a name change shows the cost line and bell icon.
				m_SubText.text = string.Format( TextData.GuildUIText[47], 50 );
				// The icon sits half the sub text's width plus 18 units left of the origin; a
				// width of 200 gives x = -118.
				m_GoBellIcon.transform.localPosition = new Vector3(-(m_SubText.GetWidthSize()/2) - 18, 0, 0);
				m_SearchText.maxCharacterLength = 9;
				break;
			
			case GuildChangeTextType.Intro:
				m_TitleText.text = string.Format( TextData.GuildUIText[45], TextData.GuildUIText[39]);
				m_MainText.text = string.Format( TextData.GuildUIText[46], TextData.GuildUIText[39]);
				m_SubText.gameObject.SetActive(false);
				m_SearchText.maxCharacterLength = 13;
				break;
				
			case GuildChangeTextType.Notice:
				m_TitleText.text = string.Format( TextData.GuildUIText[45], TextData.GuildUIText[50]);
				m_MainText.text = string.Format( TextData.GuildUIText[46], TextData.GuildUIText[50]);
				m_SubText.gameObject.SetActive(false);
				m_SearchText.maxCharacterLength = 18;
				break;
		}
	}
	
	void Change()
	{
		if(m_ChangeType == GuildChangeTextType.Name)
		{
			// A name change returns here, and the text is copied only when the reply reaches
			// ChangeNameReceive.
			NetManager.instance.SendSetGuildName( m_InputText.text, ChangeNameReceive);
			return;
		}
		
		ChangeText();
	}
	
	void ChangeNameReceive( Dictionary<string, object> data )
	{
		int gobell = JsonDecode.toInt( JsonKey.GoBell, data);
		UserMain.instance.updateSeverPoint( MoneyType.GoBell, gobell);
		
		string gudNm = JsonDecode.toString( JsonKey.GudNm, data);
		GuildManager.instance.update_MyGuildName( gudNm );
		
		PopUpManager.instance.addTimePopDialog( TextData.PopUpText[84] );
		ChangeText();
	}
	
	void ChangeText()
	{
		m_OutputText.text = m_InputText.text;
		Close();
	}
	
	void Close()
	{
		Destroy(gameObject);
	}
}
