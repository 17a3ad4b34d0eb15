/*
 * Draws one tap skill icon with its level text and background in several modes: tree, learn, equip
 * list, equip view and in-game. Most modes end in refreshTreeUIData, which turns the background on
 * and shows the level that TapManager reports for the stored table entry. Button down, release and
 * click events go to the TapSkillIconDel callbacks set by setTouchDel, each with this icon as its
 * argument.
 */
using UnityEngine;

public class TapSkillIconUI : MonoBehaviour
{
	public tk2dSprite m_backSprite;
	public tk2dSprite m_skillIcon;
	public tk2dTextMesh m_skillLvText;

	public tk2dUIItem m_btn;

	public TextMesh m_emptyText;

	TapTableData m_pTabledata;
	int m_nEquipSlot;
	int m_nEquipSlotIdx;
	TapSkillIconDel TouchDownDel;
	TapSkillIconDel TouchUpDel;
	TapSkillIconDel TouchClickDel;

	void Start()
	{
		m_btn.OnDown += TouchDownBtn;
		m_btn.OnRelease += TouchReleaseBtn;
		m_btn.OnClick += TouchClickBtn;
	}

	public TapTableData tableData
	{
		get
		{
			return m_pTabledata;
		}
	}

	public void setTouchDel(TapSkillIconDel _TapDownDel, TapSkillIconDel _TapUpDel, TapSkillIconDel _ClickDel)
	{
		TouchDownDel = _TapDownDel;
		TouchUpDel = _TapUpDel;
		TouchClickDel = _ClickDel;
	}

	void setIconSprite(bool isActive)
	{
		// The background is Tap_Back_on when active and Tap_Back_off otherwise.
		m_backSprite.SetSprite(isActive ? "Tap_Back_on" : "Tap_Back_off");
	}

	//트리용
	public void setTreeUIData(TapTableData _pData)
	{
		m_pTabledata = _pData;
		refreshTreeUIData();

		// The button collider is turned off, so tree icons take no taps.
		m_btn.collider.enabled = false;
	}

	public void refreshTreeUIData()
	{
		setIconSprite(true);
		m_skillLvText.gameObject.SetActive (true);
		// Needs a non-null m_pTabledata, since it reads TapIdx to look up the level.
		m_skillLvText.text = string.Format(TextData.StatInfoText[16], TapManager.instance.getSkillLv(m_pTabledata.TapIdx));
		m_emptyText.gameObject.SetActive(false);
	}

	public void setLearnUIData(TapType _type ,int TapNo, int TapLv)
	{
		// With a level above 0, the background turns on and the level is shown; at 0 the level
		// text hides and the icon sprite is picked by _type instead.
		m_skillLvText.gameObject.SetActive(TapLv > 0);
		
		if(TapLv > 0)
		{
			setIconSprite(true);
			m_skillLvText.text = string.Format(TextData.StatInfoText[16], TapLv);
		}
		else
		{
			m_skillIcon.SetSprite(TextData.getSpriteName(TextData.TapIDX, (int)_type));
		}

		m_btn.collider.enabled = false;
	}

	public void setEquipListData(TapTableData _pData)
	{
		m_pTabledata = _pData;
		refreshTreeUIData();
	}

	public void setEquipViewData(TapTableData _pData, int _nTextID)
	{
		m_pTabledata = _pData;

		// A null entry shows the empty-slot text from UnitUIText[_nTextID] on an off background;
		// otherwise the normal icon view is drawn.
		m_emptyText.gameObject.SetActive(m_pTabledata == null);
		m_skillIcon.gameObject.SetActive(m_pTabledata != null);
		m_skillLvText.gameObject.SetActive(m_pTabledata != null);

		if(m_pTabledata == null)
		{
			m_emptyText.text = TextData.UnitUIText[_nTextID];
			m_backSprite.SetSprite("Tap_Back_off");
		}
		else
		{
			refreshTreeUIData();
		}
	}

	public bool setGameUIData(TapTableData _pData)
	{
		m_pTabledata = _pData;

		refreshTreeUIData();
		
		// The result is false in every case.
		return false;
	}

	/// <summary>
	/// A touch with no callback set does nothing; the same holds for release and click.
	/// </summary>
	void TouchDownBtn()
	{
		if(TouchDownDel != null)
		{
			TouchDownDel(this);
		}
	}

	void TouchReleaseBtn()
	{
		if(TouchUpDel != null)
		{
			TouchUpDel(this);
		}
	}

	void TouchClickBtn()
	{
		if(TouchClickDel != null)
		{
			TouchClickDel(this);
		}
	}

	void setIngameIconLock()
	{
		m_btn.collider.enabled = false;
	}

}
