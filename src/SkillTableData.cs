/*
 * Describes one skill's table data and turns it into numbers and text for a given skill level.
 * Data arrives either as typed constructor arguments or as a positional value list. Both paths
 * store the same fields, scale the first skill value by 0.1 for time-based command types, take the
 * level-up step as a tenth of its raw number, and set isSkillView. Damage, skill values and
 * cooldown grow with level according to lvUpType, and get_InfoText puts these level-dependent
 * numbers into the description template. Several numeric fields are held in ObscuredInt or
 * ObscuredFloat.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SkillTableData
{
    private int m_nSkillIdx;

    private SkillMainType m_mainType;
    private int m_nMainRefValue;

    private SkillTarget m_target;
    private SkillTargetCondi m_targetCondi;

    private SkillDamageType m_damageType;

    private SkillCommandType m_commandType;

    private ObscuredFloat m_nSkillCoolTime;
    private float m_nShapeArea;

    private ObscuredInt m_nDamage;
    private ObscuredFloat[] m_fValues = new ObscuredFloat[3];
    
    private SkillLvUpType m_LvUpType;
    private ObscuredFloat m_fLvUpAddValue;

    private string m_sSkillName;
    private string m_sSkillInfo;
    private string m_sSkillUpInfo;

    /// <summary>
    /// Shared buffer reused by get_InfoText, which clears it on each call.
    /// </summary>
    StringBuilder makeInfoText = new StringBuilder(256);

    public SkillViewData m_pSkillViewData;

    private bool m_bChangeText = false;
    public SkillTableData(int _skillIndex,
                          SkillMainType _mainType, int _mainRefValue,
                          SkillTarget _target,
                          SkillTargetCondi _targetCondi,
                          SkillDamageType _dmgType,
                          SkillCommandType _cmdType,
                          float _coolTime,                          
                          int _SkillRange,
                          int _dmage,
                          int[] skillValue,
                          SkillLvUpType _upType,
                          int _adSkValNum,
                          string _skillName,
                          string _skillInfo,
                          string _skillUpInfo)
    {
        m_nSkillIdx = _skillIndex;

        m_mainType = _mainType;
        m_nMainRefValue = _mainRefValue;
        m_target = _target;
        m_targetCondi = _targetCondi;
        m_damageType = _dmgType;
        m_commandType = _cmdType;

        m_nSkillCoolTime = _coolTime;

        m_nShapeArea = _SkillRange;
        m_nDamage = _dmage;

        for (int i = 0; i < m_fValues.Length; i++)
        {
            m_fValues[i] = (ObscuredFloat)skillValue[i];
        }
        // Must run after m_fValues and the command type are set. It scales the first value in
        // place, so running it twice would scale twice.
        get_SkillTimeValue();

        m_LvUpType = _upType;
        // The raw number is in tenths: 15 becomes a level-up step of 1.5.
        m_fLvUpAddValue = _adSkValNum * 0.1f;

        m_sSkillName = _skillName;
        m_sSkillInfo = _skillInfo;
        m_sSkillUpInfo = _skillUpInfo;

        // Shown only for main types whose int value is below 20, excluding Passive and
        // RoundStartBuff.
        isSkillView = (int)m_mainType < 20 && m_mainType != SkillMainType.Passive && m_mainType != SkillMainType.RoundStartBuff ? true : false;
    }

    /// <summary>
    /// Expects 19 values: index, main type, reference value, target, target condition, damage type,
    /// command type, cooldown, one ignored column, area, damage, three skill values, level-up type,
    /// level-up step, name, info and level-up info.
    /// </summary>
    public SkillTableData(List<object> _value)
    {
        int cnt = 0;
        m_nSkillIdx = System.Convert.ToInt32(_value[cnt++]);

        m_mainType      = (SkillMainType)System.Convert.ToInt32(_value[cnt++]);        
        m_nMainRefValue = System.Convert.ToInt32(_value[cnt++]);
        m_target        = (SkillTarget)System.Convert.ToInt32(_value[cnt++]);
        m_targetCondi   = (SkillTargetCondi)System.Convert.ToInt32(_value[cnt++]);
        m_damageType    = (SkillDamageType)System.Convert.ToInt32(_value[cnt++]);
        m_commandType   = (SkillCommandType)System.Convert.ToInt32(_value[cnt++]);
        // The cooldown column is in tenths, so 25 becomes 2.5; the typed constructor stores its
        // cooldown unscaled.
        m_nSkillCoolTime = System.Convert.ToInt32(_value[cnt++]) * 0.1f;        
        cnt++;        
        m_nShapeArea    = System.Convert.ToInt32(_value[cnt++]);
        m_nDamage       = System.Convert.ToInt32(_value[cnt++]);

        for (int i = 0; i < m_fValues.Length; i++)
        {
            m_fValues[i] = System.Convert.ToInt32(_value[cnt++]);
        }
        get_SkillTimeValue();

        m_LvUpType              = (SkillLvUpType)System.Convert.ToInt32(_value[cnt++]);        
        m_fLvUpAddValue         = System.Convert.ToInt32(_value[cnt++]) * 0.1f;        
        m_sSkillName            = System.Convert.ToString(_value[cnt++]);
        m_sSkillInfo            = System.Convert.ToString(_value[cnt++]);
        m_sSkillUpInfo          = System.Convert.ToString(_value[cnt++]);

        isSkillView = (int)m_mainType < 20 && m_mainType != SkillMainType.Passive && m_mainType != SkillMainType.RoundStartBuff ? true : false;
    }


    public int maxSkillLv { get; set; }
    public bool isSkillView { get; set; }

    public int idx
    {
        get { return m_nSkillIdx; }
    }

    public string skillName
    {
        get { return m_sSkillName; }
    }

    public string skillInfo
    {
        get { return m_sSkillInfo; }
    }

    public string skillUpInfo
    {
        get { return m_sSkillUpInfo; }
    }

    public SkillMainType mainType
    {
        get { return m_mainType; }
    }

    public int mainRefValue
    {
        get { return m_nMainRefValue; }
    }

    public SkillTarget target
    {
        get { return m_target; }
    }

    public SkillTargetCondi targetCondi
    {
        get { return m_targetCondi; }
    }

    public SkillDamageType damageType
    {
        get { return m_damageType; }
    }

    public SkillCommandType cmdType
    {
        get { return m_commandType; }
    }

    public ObscuredFloat[] aValues
    {
        get { return m_fValues; }
    }

    public int skillDamage
    {
        get { return m_nDamage; }
    }    

    public float lvUpAddValue
    {
        get { return m_fLvUpAddValue; }
    }

    public SkillLvUpType lvUpType
    {
        get { return m_LvUpType; }
    }

    public float skillArea
    {
        get { return m_nShapeArea; }
    }    
    

    /// <summary>
    /// Level growth applies only when lvUpType is 0 and the level is above 0. Example: damage 100,
    /// step 1.5 and level 3 give 100 + ceil(4.5) = 105.
    /// </summary>
    private int get_SkillPower(int _nSkillLv)
    {
        if (_nSkillLv == 0 || (int)lvUpType != 0)
        {
            return skillDamage;
        }

        int value = skillDamage + Mathf.CeilToInt(lvUpAddValue * _nSkillLv);

        return value;
    }

    /// <summary>
    /// Same growth rule as get_SkillPower, with the type check made first.
    /// </summary>
    private int get_SkillPowerPer(int _nSkillLv)
    {
        if ((int)lvUpType != 0)
        {
            return skillDamage;
        }

        if (_nSkillLv == 0)
        {
            return skillDamage;
        }

        int value = skillDamage + Mathf.CeilToInt(lvUpAddValue * _nSkillLv);

        return value;
    }

    /// <summary>
    /// damageType is tested as bit flags in the order ADPer, ADFixed, ADTargetHpPer, and the first
    /// set bit decides; with none set the result is 0. ADPer scales base AD by the power as a
    /// percentage: AD 250 and power 105 give ceil(262.5) = 263.
    /// </summary>
    public int get_ADSkillDamage(int _nBaseAD, int _nSkillLv)
    {
        
        //AD, %
        if ((damageType & SkillDamageType.ADPer) != 0)
        {
            return Mathf.CeilToInt(_nBaseAD * get_SkillPower(_nSkillLv) * 0.01f);
        }
        else if ((damageType & SkillDamageType.ADFixed) != 0)
        {
            return get_SkillPower(_nSkillLv);
        }
        else if ((damageType & SkillDamageType.ADTargetHpPer) != 0)
        {
            return get_SkillPowerPer(_nSkillLv);
        }
        
        return 0;
        
    }

    /// <summary>
    /// Same order and rules as get_ADSkillDamage, using the AP flags and base AP.
    /// </summary>
    public int get_APSkillDamage(int _nBaseAP, int _nSkillLv)
    {
        //AP, %
        if ((damageType & SkillDamageType.APPer) != 0)
        {
            return Mathf.CeilToInt(_nBaseAP * get_SkillPower(_nSkillLv) * 0.01f);
        }
        else if ((damageType & SkillDamageType.APFixed) != 0)
        {
            return get_SkillPower(_nSkillLv);
        }
        else if ((damageType & SkillDamageType.APTargetHpPer) != 0)
        {
            return get_SkillPowerPer(_nSkillLv);
        }
        
        return 0;
    }

    public float get_SkillValue(int _index, int _nSkillLv)
    {
        float value = aValues[_index];

        // A nonzero lvUpType other than CoolTime picks which value grows: the value at index
        // lvUpType minus 1 gains step times level. For example, a step of 0.5 at level 4 adds 2.
        // The other values stay at their table numbers.
        if (lvUpType != SkillLvUpType.CoolTime && (int)lvUpType != 0)
        {
            if (_nSkillLv > 0 && _index == (int)lvUpType - 1)
            {
                value += (lvUpAddValue * _nSkillLv);
            }           
            
        }

        return value;
    }

    public float get_coolTime(int _nSkillLv)
    {
        // Only the CoolTime level-up type shortens the cooldown: base 10, step 0.5 and level 4
        // give 8.
        if(lvUpType == SkillLvUpType.CoolTime && _nSkillLv > 0)
        {
            return m_nSkillCoolTime - (lvUpAddValue * _nSkillLv);
        }
        return m_nSkillCoolTime;
    }

    public float coolTime
    {
        get { return m_nSkillCoolTime; }
    }

    /// <summary>
    /// Scales the first skill value by 0.1 for the listed command types, so 30 becomes 3; other
    /// command types keep the raw value.
    /// </summary>
    private void get_SkillTimeValue()
    {
        switch (cmdType)
        {
            case SkillCommandType.SecBoostBuff:
            case SkillCommandType.SecBuffAll:
            case SkillCommandType.SecBuffSelf:
            case SkillCommandType.SecDeBuffAll:
            case SkillCommandType.SpdAddRandomSelf:
            case SkillCommandType.AtkSpdAddBuff:
            case SkillCommandType.AtkDefUp:
            case SkillCommandType.SpdDel:
            case SkillCommandType.AtkDefDebuff:
            case SkillCommandType.SpdBoost:
            case SkillCommandType.SpdAdd:
            case SkillCommandType.AtkSpdAdd:
            case SkillCommandType.LifeTimeBuff:
            case SkillCommandType.SpdLifeTimeBuff:
            case SkillCommandType.AtkSpdAddAllBuff:
            case SkillCommandType.AtkSpdAddAllDebuff:
            case SkillCommandType.SpaMoveSpdUp:
            case SkillCommandType.SpaMoveSpdDown:
            case SkillCommandType.AtkSpdDel:
            case SkillCommandType.AtkDel:
            case SkillCommandType.SpaRepeat:
            case SkillCommandType.ADFlyingSealFrontBack:
            case SkillCommandType.APFlyingSealFrontBack:
            case SkillCommandType.RapidStartHp:
            case SkillCommandType.RapidDie:
            case SkillCommandType.FirePillar:
            case SkillCommandType.CCRangeDmg:
            case SkillCommandType.StonePillar:
            case SkillCommandType.DieTransformLv:
            case SkillCommandType.AtkBoost:
            case SkillCommandType.NuckBackRange:
            case SkillCommandType.NuckBackRangeDmg:
            case SkillCommandType.NuckBackDashRangeIceStun:
            case SkillCommandType.RandomSelfSelfBuff:
            case SkillCommandType.NuckBackDashRangeFireDmg:
            case SkillCommandType.NuckBackDashRangeFireCCRangeFireDmg:
            case SkillCommandType.SkillCoolOrSilence:
            case SkillCommandType.RandomRapidDmgBuff:
            case SkillCommandType.HpPerAtkAdd:
            case SkillCommandType.HpPerAtkAdd1:
            case SkillCommandType.HpPerDmgAdd:
                aValues[0] = ((float)aValues[0] * 0.1f);
                break;
        }
    }

    public string get_InfoText(int _nSkillLv, int nSlotIndex)
    {
        // Clears the shared builder and starts again from the raw info template.
        makeInfoText.Remove(0, makeInfoText.Length);
        makeInfoText.Append(m_sSkillInfo);

        for (int i = 0; i < TextData.UnitSkillInfoKey.Length; i++)
        {
            // Keys are checked against the unmodified template, and each key found is replaced
            // with its level-dependent value. nSlotIndex must be a valid index into
            // DefineClass.SKILL_OPEN_LV, whose entry is added to the displayed level.
            if (m_sSkillInfo.Contains(TextData.UnitSkillInfoKey[i]))
            {
                makeInfoText = makeInfoText.Replace(TextData.UnitSkillInfoKey[i], infoValueToString(i, _nSkillLv, DefineClass.SKILL_OPEN_LV[nSlotIndex]));
            }
        }

        return makeInfoText.ToString();
    }

    public string get_SkillUpText(int _lvUpCnt)
    {
        string tempString = m_sSkillUpInfo;

        for (int i = 0; i < TextData.UnitSkillInfoKey.Length; i++)
        {
            if (tempString.Contains(TextData.UnitSkillInfoKey[i]))
            {
                // Every key present is replaced with the same number, step times count; for
                // example, step 1.5 and 2 level-ups give 3.
                tempString = tempString.Replace(TextData.UnitSkillInfoKey[i], (lvUpAddValue * _lvUpCnt).ToString());
            }
        }
        return tempString;
    }

    /// <summary>
    /// Maps a key position to its text: power, one of three skill values, the displayed level
    /// (level plus slot offset), the first value wrapped in green, or the cooldown. Other positions
    /// return null, which StringBuilder.Replace treats as removing the key.
    /// </summary>
    private string infoValueToString(int _idx, int _SkillLv, int _nSkillAddLv)
    {
        switch (_idx)
        {
            case (int)TextData.UnitSkillInfo.Power:
                return get_SkillPower(_SkillLv).ToString();                

            case (int)TextData.UnitSkillInfo.SkillValueA:
                return get_SkillValue(0, _SkillLv).ToString();

            case (int)TextData.UnitSkillInfo.SkillValueB:
                return get_SkillValue(1, _SkillLv).ToString();

            case (int)TextData.UnitSkillInfo.SkillValueC:
                return get_SkillValue(2, _SkillLv).ToString();

            case (int)TextData.UnitSkillInfo.SkillLevel:
                return (_SkillLv + _nSkillAddLv).ToString();

            case (int)TextData.UnitSkillInfo.SkillValueGreen:
                return TextData.UI_Green(get_SkillValue(0, _SkillLv).ToString());

            case (int)TextData.UnitSkillInfo.SkillCoolTime:
                return get_coolTime(_SkillLv).ToString();
        }
        return null;
    }

    public SkillViewData getSkillViewData()
    {
        // Looks up the view data on first use and caches it; a null result is looked up again on
        // the next call.
        if (m_pSkillViewData == null)
        {
            m_pSkillViewData = TableDataManager.instance.getUnitSkillViewData(idx);
        }
        return m_pSkillViewData;
    }
}
