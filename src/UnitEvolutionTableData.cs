/*
 * Holds one evolution-table row: the evolution step, the pieces and gold it needs, and the
 * equipment type it unlocks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnitEvolutionTableData
{
    int  m_nEvolutionNum;
    public int evolutionNum { get { return m_nEvolutionNum; } }
    
    int m_nNeedPieceNum;
    public int needPieceNum { get { return m_nNeedPieceNum; } }
    
    int m_nNeedGold;
    public int needGold { get { return m_nNeedGold; } }

    EquipmentType m_UnlockEquipment;
    public EquipmentType unlockEquipment { get { return m_UnlockEquipment; } }

    public UnitEvolutionTableData(List<object> values)
    {
        int idx = 0;

        // Columns are read as step, pieces, unlock equipment, then gold, which differs from the
        // field order.
        m_nEvolutionNum = Convert.ToInt32(values[idx++]);
        m_nNeedPieceNum = Convert.ToInt32(values[idx++]);
        m_UnlockEquipment = (EquipmentType)Convert.ToInt32(values[idx++]);
        m_nNeedGold =  Convert.ToInt32(values[idx++]);
    }
}
