/*
 * Stores one buff icon's type and slot index, and shows the sprite named after the type's numeric
 * value.
 */
using UnityEngine;

public class InGameBuffIcon : MonoBehaviour 
{
	BuffSkillType m_BuffSkillType;
    public tk2dSprite m_BuffImgSp;
	int m_nIconIndex;

	public BuffSkillType buffSkillType
	{
		get { return m_BuffSkillType; }
	}

	public int iconIndex
	{
		get { return m_nIconIndex; }
		set{ m_nIconIndex = value;}
	}

	public void set_BuffIcon(BuffSkillType _buffSkillType, int _iconIndex)
	{
		m_BuffSkillType = _buffSkillType;
		m_nIconIndex = _iconIndex;
		// For example, a type with value 3 selects sprite "BuffSkillType_3".
		string tex = "BuffSkillType_" + (int)_buffSkillType;
        m_BuffImgSp.SetSprite(tex);
	}

	public void reset_IconPos(int _iconIndex)
	{
		if ( m_nIconIndex == _iconIndex)
			return;
	}


}
