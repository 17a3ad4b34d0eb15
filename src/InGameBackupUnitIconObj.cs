/*
 * Binds a backup-slot icon to a unit controller: it stores the controller and table ID, shows the
 * unit icon by table ID and upgrade number, and sets the job icon from the attack type when one is
 * assigned.
 */
using UnityEngine;


public class InGameBackupUnitIconObj : MonoBehaviour 
{
	public InGameUnitIcon m_UnitIcon;
	
	
	public JobIcon m_JobIcon;
	
	private ComponentController m_pComponentCon;
	public ComponentController con		{ get{ return m_pComponentCon; } }
	
	private int m_nTableID;
	public int tableID		{ get{return m_nTableID;} set{m_nTableID = value;} }
	
	private bool m_bMoveChange;
	public bool bMoveChange		{ get{return m_bMoveChange;} set{m_bMoveChange = value;} }
	
	
	public void Release()
	{
		m_UnitIcon.Release();
		
	}
	
	public void set_InGameBackupUnitIcon(ComponentController _unitCon)
	{
		m_pComponentCon = _unitCon;
		
		tableID = con.get_UnitTable().tableID;
		
		m_UnitIcon.set_UnitIcon(con.get_UnitTable().tableID, con.get_UnitData().upgradeNum);
		
		if(m_JobIcon != null)
		{
			m_JobIcon.set_JobIcon(con.get_UnitTable().attackType);
		}
	}
}
