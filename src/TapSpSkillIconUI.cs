/*
 * An icon for a tap special skill that counts a touch as a click only when the finger did not
 * slide sideways. Touch_Down records the start position and subscribes Touch_Move to
 * tk2dUIManager's input update. Touch_Release unsubscribes it and fires the callback if the touch
 * still counts as a tap and the icon is not already selected.
 */
using UnityEngine;

public class TapSpSkillIconUI : MonoBehaviour
{
	public GameObject m_SelectSprite;
	public tk2dSprite m_skillIcon;

	public tk2dUIItem m_btn;

	TapSpSkillTableData m_pTabledata;
	TapSpSkillIconDel TouchClickDel;
	bool m_bSelect;
	
	
	bool bTouch;
	Vector3 touchStartPos;

	void Start()
	{
		m_btn.OnDown += Touch_Down;
		m_btn.OnRelease += Touch_Release;
	}
	
	public TapSpSkillTableData tableData { 
		get { return m_pTabledata; } 
	}
	
	public void setData(TapSpSkillTableData _pData, TapSpSkillIconDel _del, bool bSelect)
	{

		
		m_pTabledata = _pData;

		TouchClickDel = _del;
		m_skillIcon.SetSprite(
			TextData.getSpriteName(TextData.TapSkill,m_pTabledata.TapIdx - 1));
		selectIcon = bSelect;
	}
	
	
	public bool selectIcon
	{
		get 
		{
			return m_bSelect;
		}
		
		set 
		{
			m_bSelect = value;
			m_SelectSprite.SetActive(value);
		}
	}

	void Touch_Down()
	{
		bTouch = true;
		touchStartPos = Input.mousePosition;
		tk2dUIManager.Instance.OnInputUpdate += Touch_Move;

		Debug.Log("Touch_Down() : " + touchStartPos);
	}

	void Touch_Move()
	{
		if(bTouch)
		{
			float diff = Mathf.Abs(touchStartPos.x - Input.mousePosition.x);
			
			// A horizontal move of 16 pixels or more, such as from x 100 to x 120, cancels the tap
			// for this touch.
			if(diff >= 16.0f)
			{
				bTouch = false;
			}
		}
	}
	
	void Touch_Release()
	{
		tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;
		Debug.Log("Touch_Release()");

		
		// Releasing an icon that is already selected never fires the callback.
		if(selectIcon)
			return;
		
		if(bTouch)
		{

			if(TouchClickDel != null)
			{
				TouchClickDel(m_pTabledata);
			}
		}
	}
}
