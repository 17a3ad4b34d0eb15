/*
 * Holds rows of the tap and tap special-skill tables, each parsed from a positional list of
 * values, and fills a description template with a number. TapSpSkillTableData wraps its own
 * TapTableData and exposes that row's values through read-only properties.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class TapTableData
{
    public int  TapIdx;
    public int  UseVal;     // 주는데미지? 회복량
    public ObscuredInt  BaseVal;    // 포인트 0일*상승가치
    public ObscuredFloat   MinAddVal;
    public string   TapSkNm;
    public string   TapSkDes;
    public TapTableData(int _nIdx)
    {
        TapIdx = _nIdx;
    }
    /// <summary>
    /// Reads six values in a fixed order: index, UseVal, BaseVal, MinAddVal, name and description.
    /// MinAddVal is read as a whole number.
    /// </summary>
    public TapTableData(List<object> _values)
    {
        int	iter = 0;
        TapIdx  = System.Convert.ToInt32(_values[iter++]);
        UseVal  = System.Convert.ToInt32(_values[iter++]);
        BaseVal = System.Convert.ToInt32(_values[iter++]);
        MinAddVal = System.Convert.ToInt32(_values[iter++]);
        TapSkNm = System.Convert.ToString(_values[iter++]);
        TapSkDes = System.Convert.ToString(_values[iter++]);
    }

    /// <summary>
    /// Replaces the placeholder TextData.MissionReplaceText[0] in the description with the value's
    /// default ToString text.
    /// </summary>
    public string get_SkillText(float _nVal)
    {
        return TapSkDes.Replace(TextData.MissionReplaceText[0], _nVal.ToString());
    }
}
public class TapSpSkillTableData
{
    public int      TapIdx;
    private  TapTableData   m_pTapTableData;
    public SkillTarget SkTarget;
    public SkillCommandType SkCmd;
    public float      SkValue;

    /// <summary>
    /// Reads nine values: index, target, command and SkValue, then the five fields of the wrapped
    /// row.
    /// </summary>
    public TapSpSkillTableData(List<object> _values)
    {
        int    iter = 0;
        TapIdx     = System.Convert.ToInt32(_values[iter++]);
        m_pTapTableData = new TapTableData(TapIdx);
        SkTarget        = (SkillTarget)System.Convert.ToInt32(_values[iter++]);
        SkCmd           = (SkillCommandType)System.Convert.ToInt32(_values[iter++]);
        SkValue         = System.Convert.ToInt32(_values[iter++]);
        //-------------
        m_pTapTableData.UseVal = System.Convert.ToInt32(_values[iter++]);
        m_pTapTableData.BaseVal = System.Convert.ToInt32(_values[iter++]);
        // The stored raw value is scaled by 0.1, so 5 becomes 0.5, unlike TapTableData, where it
        // stays whole.
        m_pTapTableData.MinAddVal = System.Convert.ToInt32(_values[iter++]) * 0.1f;
        m_pTapTableData.TapSkNm = System.Convert.ToString(_values[iter++]);
        m_pTapTableData.TapSkDes = System.Convert.ToString(_values[iter++]);
    }
    public int UseVal
    { get {return m_pTapTableData.UseVal ;} }
    public ObscuredInt BaseVal
    { get {return m_pTapTableData.BaseVal ;} }
    public ObscuredFloat MinAddVal
    { get {return m_pTapTableData.MinAddVal ;} }
    public string TapSkNm
    { get {return m_pTapTableData.TapSkNm ;} }
    public string get_SkillText(float _nVal)
    {
        return m_pTapTableData.TapSkDes.Replace(TextData.MissionReplaceText[0], _nVal.ToString());
    }
}
