/*
 * Shows a unit's icon with an experience bar and animates that bar from the unit's current gauge
 * value to a new total that may cross several levels. set_Data must run first, because
 * testExpIncrease reads m_UnitData. testExpIncrease sets up the animation, and Update then
 * interpolates the bar each frame while UpdateFlag is set. Each time the bar fills, LvUpEffect
 * raises the shown level and plays a pop-in animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageClear_IconObj : MonoBehaviour
{
 #region 변수 
    const float MAX_EXP = 161.0f;
	UnitData m_UnitData; 
	int m_ShowLv;

    public Unit_IconObj m_UnitIcon;
    public tk2dTextMesh m_getExp;		
    public tk2dUIProgressBar  	m_ExpBar;
	public tk2dSprite			m_LvUp;			//레벨업 그림，
	public GameObject			m_expInfoObj;

	float					RunTime;		// 실행 속도
	float					RunSpeed;
	/// <summary>
	/// Whole part is the number of level-ups still to show; the fraction is how full the bar ends
	/// on the last level.
	/// </summary>
	float					TargetExp;
	float					PreExp;
	float 				    CurrentExp;

	#endregion  

    #region 일반함수 
    bool UpdateFlag;
	bool LvUpEffOn;
	bool LvUpEffFlag;

	# endregion

	// Use this for initialization
	void Start ()
    {
		m_LvUp.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(UpdateFlag)
		{
			// RunTime runs from 0 to 1 at RunSpeed per second, so with RunSpeed 1 the fill takes
			// about one second.
			RunTime += Time.deltaTime*RunSpeed;		
			CurrentExp = Mathf.Lerp(PreExp, TargetExp,RunTime);
            m_ExpBar.Value = CurrentExp;

            // A full bar restarts the next segment from 0 with one bar fewer. Example: PreExp 0.6
            // and TargetExp 2.3 pass 1.0, and TargetExp becomes 1.3.
            if (CurrentExp >= 1.0f)
            {
                m_ExpBar.Value = 0.0f;
                PreExp = 0.0f;
                TargetExp  -= 1.0f;
                LvUpEffect();
            }
            else if (CurrentExp < 0.01f)
            {
                // The fill sprite is hidden when the bar is almost empty.
                m_ExpBar.slicedSpriteBar.gameObject.SetActive(false);
            }
            else
            {
                m_ExpBar.slicedSpriteBar.gameObject.SetActive(true);
            }

		}

		if(RunTime >= 1.0f)
		{
			UpdateFlag = false;
		}
	}

 #region 내부 함수 
    public void Release()
    {
        m_UnitIcon.Release();
    }

    public void set_Data(int _tableID, bool _bShowExpInfo)
    {
        m_UnitData = UserMain.instance.get_UnitData(_tableID);
        m_UnitIcon.set_UnitData(m_UnitData);
        m_expInfoObj.SetActive(_bShowExpInfo);
        m_ExpBar.Value = m_UnitData.get_ExpGaugeValue();
        
        RunSpeed = 1.0f;
		UpdateFlag  = false;
    }

    void LvUpEffect()
    {		
		// m_ShowLv is seeded from the unit's level in testExpIncrease and counts up once per full
		// bar.
		m_UnitIcon.set_Level(++m_ShowLv);
		m_LvUp.gameObject.SetActive(true);
		AnimateScale.Do(m_LvUp.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.spring,0.5f,0f,null,null);
		StartCoroutine(LvUpEffectEndDel(0.6f));
    }

	IEnumerator LvUpEffectEndDel(float _Time)
    {
		yield return new WaitForSeconds(_Time);
		m_LvUp.gameObject.AddComponent<MoveScale>().set_Scale(1.0f, 1.1f, 0.5f);
    }

    public void testExpIncrease(int _targetExp)
    {
   		int targetExp, showLevel;

		targetExp = _targetExp;
		showLevel = m_ShowLv = m_UnitData.level;
		PreExp		 = m_UnitData.get_ExpGaugeValue();

		TargetExp = 0.0f;
		RunTime  = 0;

		// Each level threshold reached by the new total adds one full bar to the target.
		while (targetExp >= TableDataManager.instance.get_ExpTableData(showLevel).unitExp)
		{
			++showLevel;
			++TargetExp;	
		}
		
		#region 설정
		// Adds the fraction of the level that the new total reaches.
		TargetExp += TableDataManager.instance.get_ExpTableData(showLevel).get_UnitExpPer(targetExp);
		UpdateFlag = true;	
        // The label shows the gain, which is the new total minus the unit's stored exp.
        m_getExp.text = string.Format(TextData.StatInfoText[4], targetExp - m_UnitData.exp) + "E";
		#endregion
	}

    #endregion  
}
