/*
 * Shows one special tap skill row: its icon, name and effect text. The effect text is built from
 * the current skill value that TapManager reports.
 */
using UnityEngine;

public class TapSpSkillListItem : MonoBehaviour
{
	public tk2dSprite	m_skillIcon;
	public TextMesh		m_TapName;
	public TextLabel	m_tapInfoText;
	
	TapSpSkillTableData	m_pTableData;
	
	public void setTapData( TapSpSkillTableData _pData )
	{
		m_pTableData = _pData;
		if( m_pTableData != null )
		{
			m_skillIcon.SetSprite(TextData.getSpriteName(TextData.TapSkill ,m_pTableData.TapIdx - 1 ));
			
			m_TapName.text = m_pTableData.TapSkNm;
			
			updateData();
		}
	}
	
	
	
	/// <summary>
	/// Relies on setTapData having stored non-null data.
	/// </summary>
	public void updateData()
	{
		m_tapInfoText.text = m_pTableData.get_SkillText( TapManager.instance.getSpSkillVal( m_pTableData.TapIdx ) );
	}
}
