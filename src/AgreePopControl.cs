/*
 * Shows two scrollable agreement texts loaded as localized strings, and reveals the confirm button
 * and a timed notice only while both toggles are on. Each time both turn on, a three-second
 * countdown starts; Update counts it down every frame and hides the notice at zero. The confirm
 * button passes straight to the popup's OK handling.
 */
using UnityEngine;
using System.Collections;
using System;

public class AgreePopControl : PopupControl
{
	public TextLabel			m_AgreeText0;
	public TextLabel			m_AgreeText01;
	public TextLabel			m_AgreeText1;
	public tk2dUIScrollableArea	m_Scroll0;
	public tk2dUIScrollableArea	m_Scroll1;
	public tk2dUIItem			m_AgreeBtn;
	public tk2dUIToggleButton[]	m_agree;
	public GameObject			m_agreeBtnObj;

	public GameObject			m_timePopObj;
	public TextMesh				m_agreeOkText;

	private float				m_nTimePopTime;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);

		m_AgreeBtn.OnClick += AgreeBtn;

		m_AgreeText0.text 	= ResourceManager.instance.LoadLocalText("Agree_0");
		m_AgreeText01.text 	= ResourceManager.instance.LoadLocalText("Agree_01");
		m_AgreeText1.text	= ResourceManager.instance.LoadLocalText("Agree_1");

		float agree0Height = m_AgreeText0.GetHeightSize();
		// Agree_01 sits directly below Agree_0, offset by the first text's height, so both read as
		// one block in the first scroll area, whose content length is their summed height.
		m_AgreeText01.transform.localPosition = m_AgreeText0.transform.localPosition - new Vector3(0.0f, agree0Height, 0.0f);

		m_Scroll0.ContentLength = agree0Height + m_AgreeText01.GetHeightSize();
		m_Scroll1.ContentLength = m_AgreeText1.GetHeightSize();

		m_agree[0].OnToggle += agreeToggleButton;
		m_agree[1].OnToggle += agreeToggleButton;
	}

	void agreeToggleButton(tk2dUIToggleButton _btn)
	{
		// Both toggles must be on, so turning either one off hides the button and the notice
		// again.
		bool agreeOn = m_agree[0].IsOn && m_agree[1].IsOn;

		m_agreeBtnObj.SetActive(agreeOn);
		m_timePopObj.SetActive(agreeOn);
		if(agreeOn)
		{
			// Resetting the timer here restarts the full three seconds on every re-agreement.
			m_nTimePopTime = 3.0f;
			m_agreeOkText.text = string.Format(TextData.PushAgreeBase, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day) + TextData.PushAgreeOk;
		}
	}

	void AgreeBtn()
	{
		TouchOkButton();
	}
	
	IEnumerator showAgreeOk(bool bAllCheck)
	{
		yield return new WaitForSeconds(1.0f);
	}


	void Update()
	{
		if (m_timePopObj.activeSelf)
		{
			m_nTimePopTime -= Time.deltaTime;

			if(m_nTimePopTime <= 0.0f)
			{
				m_timePopObj.SetActive(false);
			}
		}
	}
	
	
}
