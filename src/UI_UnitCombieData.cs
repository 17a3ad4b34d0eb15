/*
 * Lists up to three party combinations for the currently selected unit. Initialize builds three
 * item slots once, stacked 126 apart, then calls Refresh. Refresh rebuilds the slots only when
 * GameData.SelectedUnit has changed, packing valid combos from the top slot down. Release releases
 * the items and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_UnitCombieData : UI_UnitMainBase
{
	public Transform m_ListTrans;
	public GameObject m_listObj;

	private Vector3 listPos;
	private UnitData m_pUnitData;
	private List<UnitCombieListItem> m_aCombieList = new List<UnitCombieListItem>();
	/// <summary>
	/// Vertical spacing between slots; listPos starts at zero, so the slots sit at y 0, -126 and
	/// -252.
	/// </summary>
	private float listHei = 126;

	public override void Initialize()
	{

		if(m_aCombieList.Count == 0)
		{
			GameObject listObj = null;

			for(int i = 0; i < 3; i++)
			{
				listObj = Instantiate(m_listObj) as GameObject;
				listObj.transform.parent = m_ListTrans;
				listObj.transform.localPosition = listPos;
				m_aCombieList.Add(listObj.GetComponent<UnitCombieListItem>());
				listPos.y -= listHei;
			}
		}

		Refresh();
	}

	public override void Refresh()
	{
		// Skips the rebuild when the same unit object is still selected.
		if(m_pUnitData != GameData.SelectedUnit)
		{
			m_pUnitData = GameData.SelectedUnit;

			int listIndex = 0;
			PartyCombieTableData pData = null;
			for(int i = 0; i < m_aCombieList.Count; i++)
			{
				m_aCombieList[i].gameObject.SetActive(false);

				// Reads the combo IDs by slot index and accepts only positive IDs that have table
				// data. listIndex advances separately, so IDs {0, 5, 7} fill slots 0 and 1 and
				// leave slot 2 hidden.
				if(m_pUnitData.unitTableData.aPartyCombie[i] > 0)
				{
					pData = TableDataManager.instance.get_PartyCombieData(m_pUnitData.unitTableData.aPartyCombie[i]);
					if(pData!=null)
					{
						m_aCombieList[listIndex].gameObject.SetActive(true);
						m_aCombieList[listIndex++].setUnitMainData(pData, m_pUnitData.unitTableID);
					}
				}
			}
		}
	}

	public override void Release()
	{
		for( int i = 0; i < m_aCombieList.Count; i ++ ) m_aCombieList[i].Release();
		// After Clear the list is empty, so the next Initialize creates three new slots.
		m_aCombieList.Clear();
	}
}
