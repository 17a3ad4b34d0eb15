/*
 * Shows one post on a unit board: author level and name, the text, good and bad counts, a best
 * marker, and a delete button on the player's own posts. setBoardData fills the row and sizes its
 * background to the text height. The good and bad buttons send a vote to the server. The reply
 * updates the board state held in UnitBoardMain, which then decides whether this row is redrawn.
 * Delete asks for confirmation in a popup first.
 */
using UnityEngine;

public class UnitBoardListItem : MonoBehaviour 
{
	public tk2dSlicedSprite m_backSprite;
	public GameObject	m_bestIcon;

	public tk2dUIItem	m_deleteBtn;
	public TextMesh		m_UserName;

	public TextLabel	m_text;

	public tk2dUIItem	m_goodBtn;
	public TextMesh		m_goodText;
	public TextMesh		m_goodCnt;
	public tk2dSprite	m_goodIcon;

	public tk2dUIItem	m_badBtn;
	public TextMesh		m_badText;
	public TextMesh		m_badCnt;
	public tk2dSprite	m_badIcon;

	/// <summary>
	/// The name position is reused, and only its x changes: -409 when the best icon shows, -447
	/// when it does not.
	/// </summary>
	Vector3 NamePos = new Vector3(-409f, -28f, -2f);
	private float bestOnX = -409f;
	private float bestOffX = -447;
	
	
	private BoardData m_pBoardData;
	private bool m_bGoodOn = false;
	private bool m_bBadOn = false;
	
	private string m_translateText;
	// Use this for initialization
	void Start () 
	{
		m_deleteBtn.OnClick += TouchDelete;
		m_goodBtn.OnClick += TouchGood;
		m_badBtn.OnClick += TouchBad;
		
		m_goodText.text = TextData.GlovalText[59];
		m_badText.text = TextData.GlovalText[60];
	}
	
	void TouchDelete()
	{
		// Opens a Choise popup; only a Yes result calls deleteMyWrite.
		PopUpManager.instance.addPopDialog(PopUpUI.NormalPop,
			new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[14], ReulstDeletePop));
	}

	void ReulstDeletePop(PopResult _res, object _param)
	{
		if (_res == PopResult.Yes)
		{
			UnitBoardMain.instance.deleteMyWrite();
		}
	}

	public BoardData boardData
	{
		get
		{
			return m_pBoardData;
		}
	}
	
	public void setBoardData(bool isBest, BoardData _pData)
	{
		m_pBoardData = _pData;
		m_bestIcon.SetActive(isBest);

		m_UserName.text = TextData.FormatText(TextData.StatInfoText[0], TextData.FormatText(TextData.StatInfoText[16], _pData.UserLv), _pData.NkNm);

		NamePos.x = isBest ? bestOnX : bestOffX;
		m_UserName.transform.localPosition = NamePos;

		m_text.text = _pData.BrdTxt;
		
		m_goodCnt.text = _pData.NcNum.ToString();
		m_badCnt.text = _pData.BadNum.ToString();
		
		
		bool isMy = UnitBoardMain.instance.checkMyBoard(_pData);
		m_deleteBtn.gameObject.SetActive(isMy);
		m_backSprite.color = isMy ? DefineClass.MyBoardColor : Color.white; 
		
		// The background height is 80 plus the laid-out text height, so m_text must be set before
		// this line.
		m_backSprite.dimensions = new Vector2(950f, 80 + m_text.GetHeightSize());
		
		// Each icon sprite is swapped only when its state changes. Both flags start false, so a
		// row that is off on first use keeps the sprite its prefab already has.
		bool isOn = UnitBoardMain.instance.checkMyGoodBoard(m_pBoardData);
		if (m_bGoodOn != isOn)
		{
			m_bGoodOn = isOn;
			m_goodIcon.SetSprite(TextData.FormatText(m_bGoodOn ? TextData.HeroBoard_on : TextData.HeroBoard_off, 1));
		}			

		isOn = UnitBoardMain.instance.checkMyBadBoard(m_pBoardData);
		if (m_bBadOn != isOn)
		{
			m_bBadOn = isOn;
			m_badIcon.SetSprite(TextData.FormatText(m_bBadOn ? TextData.HeroBoard_on : TextData.HeroBoard_off, 2));
		}
			
	}
	
	void TouchGood()
	{
		// When goodBoardInfo[1] is nonzero, only a row with the good mark on can send, and it
		// sends as BtnOnOff; any other row shows a timed popup. When it is zero, the plain Btn
		// request is sent.
		if (UnitBoardMain.instance.goodBoardInfo[1] != 0)
		{
			if (m_bGoodOn)
			{
				NetManager.instance.Send_ChkUnitBoard(UnitBoardMain.instance.nTableID, m_pBoardData.In_Date, m_pBoardData.BrdIdx, 
				                                      (int)McType.Nice, (int)McButtonType.BtnOnOff, reciveGoodBadResult);
			}
			else
			{
				PopUpManager.instance.addTimePopDialog(TextData.PopUpText[15]);
			}				
		}
		else
		{
			NetManager.instance.Send_ChkUnitBoard(UnitBoardMain.instance.nTableID, m_pBoardData.In_Date, m_pBoardData.BrdIdx, 
			                                      (int)McType.Nice, (int)McButtonType.Btn, reciveGoodBadResult);
		}
	}
	
	void reciveGoodBadResult(System.Collections.Generic.Dictionary<string, object> _pData)
	{
		// The counts from the reply are stored first. setCheckBoardResult then decides whether the
		// row is still shown, and only then is the row redrawn with a freshly checked best flag.
		UnitBoardMain.instance.updateGoodBad(m_pBoardData, JsonDecode.toInt(JsonKey.NcNum, _pData), JsonDecode.toInt(JsonKey.BadNum, _pData));
		bool bVisible = UnitBoardMain.instance.setCheckBoardResult(m_pBoardData, _pData);
		
		if (bVisible)
		{
			setBoardData(UnitBoardMain.instance.checkBest(m_pBoardData), m_pBoardData);
		}
	}
	
	void TouchBad()
	{
		// Follows the same rules as TouchGood, using badBoardInfo, the bad mark and McType.Not.
		if (UnitBoardMain.instance.badBoardInfo[1] != 0)
		{
			if (m_bBadOn)
			{
				NetManager.instance.Send_ChkUnitBoard(UnitBoardMain.instance.nTableID, m_pBoardData.In_Date, m_pBoardData.BrdIdx, 
				                                      (int)McType.Not, (int)McButtonType.BtnOnOff, reciveGoodBadResult);
			}
			else
			{
				PopUpManager.instance.addTimePopDialog(TextData.PopUpText[15]);
			}				
		}
		else
		{
			NetManager.instance.Send_ChkUnitBoard(UnitBoardMain.instance.nTableID, m_pBoardData.In_Date, m_pBoardData.BrdIdx, 
			                                      (int)McType.Not, (int)McButtonType.Btn, reciveGoodBadResult);
		}
	}
}
