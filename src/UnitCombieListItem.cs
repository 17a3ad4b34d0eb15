/*
 * Shows one party combination entry: its stat icon, name, description, a row of unit icons and a
 * comma-separated list of unit names. Three setters fill it for different screens: an owner unit's
 * view, a collection book and party info. Each setter does nothing when the same combination index
 * is set again. Unit icons are pooled in m_unitIconList, where addUnitIcon reuses the icon at an
 * index or instantiates a new one at the current offset. Names build up in one StringBuilder, and
 * the trailing comma is cut off at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UnitCombieListItem : MonoBehaviour 
{
	public TextReSize 	m_title;
	public Transform 	m_unitIconTrans;
	public tk2dSprite 	m_combieIcon;
	public TextReSize	m_infoText;
	public TextLabel	m_unitText;

	public GameObject	m_UnitIconPrefab	= null;
	public GameObject	m_pCombieOnObjs;
	public GameObject	m_enableSprite;
	
	private Vector3 listPos;
	private int			m_nCombieIDX;
	
	private List<Unit_IconObj>	m_unitIconList = new List<Unit_IconObj>();
	private float				listWid = 120f;

	private StringBuilder unitNameBuilder = new StringBuilder(16);

	public void Release()
	{
		// Releases every pooled icon and empties the pool, so the next setter instantiates fresh
		// icons.
		for (int i = m_unitIconList.Count - 1; i >= 0; --i)
			m_unitIconList[i].Release();
		
		m_unitIconList.Clear();
	}

	void setBaseInfo(PartyCombieTableData _pData, bool isOn)
	{
		// Both on-state objects are hidden only when m_pCombieOnObjs is assigned. setParyInfoData
		// sets them again at its end.
		if (m_pCombieOnObjs != null)
		{
			m_pCombieOnObjs.SetActive(false);
			m_enableSprite.SetActive(false);
		}

		m_combieIcon.SetSprite(TextData.getSpriteName(TextData.CombieIcon, (int)_pData.statType));

		m_title.text = _pData.CombieName;
		m_title.color = isOn ? Color.white : Color.gray;

		m_infoText.text = _pData.getInfo();
	}
	
	Unit_IconObj make_UnitListItem()
	{
		GameObject obj = Instantiate(m_UnitIconPrefab) as GameObject;
		obj.transform.parent = m_unitIconTrans;
		obj.transform.localPosition = listPos;
		obj.transform.localScale = Vector3.one;
		return obj.GetComponent<Unit_IconObj>();
	}
	
	
	void addUnitIcon(int nIndex, UnitTableData _pTable, bool bHave)
	{
		Unit_IconObj iconObj = null;

		// An index equal to the pool size makes a new icon; a smaller index reuses the existing
		// icon and releases it before refilling. For example, with 2 pooled icons, index 2
		// instantiates and index 1 reuses.
		if (nIndex >= m_unitIconList.Count)
		{
			iconObj = make_UnitListItem();
			m_unitIconList.Add(iconObj);
		}
		else
		{
			iconObj = m_unitIconList[nIndex];
			iconObj.Release();
		}

		// The offset moves after the new icon is placed, so newly made icons sit at x 0, 120, 240
		// and so on.
		listPos.x += listWid;

		iconObj.gameObject.SetActive(true);
		// The second argument is 1 for owned units and 13 otherwise, and only units not owned are
		// locked.
		iconObj.set_UnitData(_pTable, bHave ? 1 : 13);
		iconObj.set_Lock(!bHave);			
		
		unitNameBuilder.Append(_pTable.name);
		unitNameBuilder.Append(",");
	}
	
	public void setUnitMainData(PartyCombieTableData _pData, int nOwnerTableID)
	{
		if (m_nCombieIDX != _pData.idx)
		{
			for (int i = m_unitIconList.Count - 1; i >= 0; --i)
				m_unitIconList[i].gameObject.SetActive(false);


			m_nCombieIDX = _pData.idx;
			
			setBaseInfo(_pData, true);
			
			listPos = Vector3.zero;
			
			UnitTableData pUnitTable = TableDataManager.instance.get_UnitTable(nOwnerTableID);
			
			unitNameBuilder.Remove(0, unitNameBuilder.Length);

			int count = 0;
			// The owner unit always comes first and counts as owned. Entries equal to it, or not
			// positive, are skipped below, so it is not shown twice.
			addUnitIcon(count++, pUnitTable, true);
			
			for (int i = 0; i < _pData.aCombieUnit.Length; i++)
			{
				if (_pData.aCombieUnit[i] > 0 && _pData.aCombieUnit[i] != nOwnerTableID)
				{
					pUnitTable = TableDataManager.instance.get_UnitTable(_pData.aCombieUnit[i]);
					
					addUnitIcon(count++, pUnitTable, UserMain.instance.haveUnit(_pData.aCombieUnit[i]));
				}
			}
			
			// A length over 1 means at least one name plus its comma. The comma is removed before
			// display; if nothing was added, the old text stays.
			if (unitNameBuilder.Length > 1)
			{
				unitNameBuilder.Remove(unitNameBuilder.Length - 1, 1);
				m_unitText.text = unitNameBuilder.ToString();
			}
		}
	}
	
	public void setCombieBookData(PartyCombieTableData _pData)
	{
		if (m_nCombieIDX != _pData.idx)
		{
			m_nCombieIDX = _pData.idx;
			
			setBaseInfo(_pData, true);
			
			listPos = Vector3.zero;
			
			UnitTableData pUnitTable = null;
			
			unitNameBuilder.Remove(0, unitNameBuilder.Length);
			
			for (int i = 0; i < _pData.aCombieUnit.Length; i++)
			{
				if (_pData.aCombieUnit[i] > 0)
				{					
					pUnitTable = TableDataManager.instance.get_UnitTable(_pData.aCombieUnit[i]);
					
					// Unlike the other setters, this one does not hide icons first and uses the
					// array position i as the pool index, so a zero entry leaves the icon at its
					// index unchanged.
					addUnitIcon(i, pUnitTable, UserMain.instance.haveUnit(_pData.aCombieUnit[i]));
				}
			}
			
			if (unitNameBuilder.Length > 1)
			{
				unitNameBuilder.Remove(unitNameBuilder.Length - 1, 1);
				m_unitText.text = unitNameBuilder.ToString();
			}
		}
	}
	
	public void setParyInfoData(PartyCombieTableData _pData, bool isOn, List<int> _partyUnitList)
	{
		if (m_nCombieIDX != _pData.idx)
		{
			for (int i = m_unitIconList.Count - 1; i >= 0; --i)
				m_unitIconList[i].gameObject.SetActive(false);


			m_nCombieIDX = _pData.idx;

			setBaseInfo(_pData, isOn);
			
			listPos = Vector3.zero;
			UnitTableData pUnitTable = null;

			unitNameBuilder.Remove(0, unitNameBuilder.Length);

			int count = 0;
			// Stays true only if the player owns every listed unit.
			bool isCombieActive = true;
			
			for (int i = 0; i < _pData.aCombieUnit.Length; i++)
			{
				if (_pData.aCombieUnit[i] > 0)
				{
					pUnitTable = TableDataManager.instance.get_UnitTable(_pData.aCombieUnit[i]);
					
					addUnitIcon(count++, pUnitTable, UserMain.instance.haveUnit(_pData.aCombieUnit[i]));
					
					if (isCombieActive && !UserMain.instance.haveUnit(_pData.aCombieUnit[i]))
						isCombieActive = false;
				}
			}
			
			if (unitNameBuilder.Length > 1)
			{
				unitNameBuilder.Remove(unitNameBuilder.Length - 1, 1);
				m_unitText.text = unitNameBuilder.ToString();
			}
			
			// When isOn is set, the on objects show. Otherwise the enable sprite shows if every
			// unit is owned. The title turns gray only when neither condition holds.
			m_pCombieOnObjs.SetActive(isOn);
			m_enableSprite.SetActive(!isOn && isCombieActive);
			m_title.color = (isOn || isCombieActive) ? Color.white : Color.gray;
		}
	}
}
