/*
 * Holds one row of the misc item table, read from a positional list. It also splits the packed
 * index into an item type and a number within that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class EtcItemTableData  {
	int m_nIDX;
	EtcItemType m_type;
	int m_nNo;
	int m_nGrade;
	int m_nVal;
	int m_nSellPrice;
	int m_nStoreGold;
	int m_nStoreGoBell;

	public EtcItemTableData(List<object> values){
		int i = 0;
		// Column order differs from field declaration order: index, grade, value, store gold,
		// store GoBell, sell price, name, info.
		m_nIDX 		= System.Convert.ToInt32(values[i++]);
		m_nGrade 	= System.Convert.ToInt32(values[i++]);
		m_nVal 	 	= System.Convert.ToInt32(values[i++]);
		m_nStoreGold= System.Convert.ToInt32(values[i++]);
		m_nStoreGoBell  = System.Convert.ToInt32(values[i++]);
		m_nSellPrice= System.Convert.ToInt32(values[i++]);
		name 		= System.Convert.ToString(values[i++]);
		info 		= System.Convert.ToString(values[i++]);

		// The bits above the low four give the type and the low four bits give the number. For
		// index 37 (0x25), type is 2 and no is 37 - 32 = 5.
		m_type 		= (EtcItemType)(m_nIDX >> 4);
		m_nNo		= m_nIDX - ((int)m_type << 4);
	}

	#region get Property
	public string name {
		get;
		set;
	}	

	public string info {
		get;
		set;
	}

	public int idx {
		get { return m_nIDX; }
	}

	public int grade{
		get { return m_nGrade; }
	}

	public int val{
		get { return m_nVal; }
	}

	public int sellPrice {
		get { return m_nSellPrice; }
	}

	public EtcItemType type {
		get { return m_type; }
	}

	public int no {
		get { return m_nNo; }
	}

	public int storeGold {
		get { return m_nStoreGold; }
	}

	public int storeGoBell {
		get { return m_nStoreGoBell; }
	}
	
	#endregion
}
