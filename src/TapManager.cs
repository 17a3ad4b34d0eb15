/*
 * Tracks the player's tap-skill levels, turns them into per-skill values, gauge costs and
 * multipliers, and runs a per-stage tap gauge that battle code spends on attacks, heals and a
 * special skill. Levels come in through set_TapData, setServerTapSkill or setTutoTapSkill, and
 * each of these ends in updateTapData, which recomputes the derived fields from the tap tables and
 * the player level. At stage start, initStageTapData fills the gauge. setUnitKill refills it and
 * the spend methods drain it. One lazily created instance holds all of this state.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class TapManager
{
    /// <summary>
    /// Unspent points, recomputed in updateTapData as player level minus the sum of all skill
    /// levels.
    /// </summary>
    private ObscuredInt m_nHavTapPoint;
    private TapTableData m_pUISelectTapTable = null;
    /// <summary>
    /// Skill level per tap index. updateTapData reads an entry for every key of TableDataManager's
    /// tap table, so each of those keys must exist here first.
    /// </summary>
    private Dictionary<int, ObscuredInt>    Dic_TapData = new Dictionary<int, ObscuredInt>();
    /// <summary>
    /// Derived value per tap index, equal to BaseVal + MinAddVal * level, before any attack or heal
    /// multiplier is applied.
    /// </summary>
    private Dictionary<int, ObscuredFloat>     m_TapValueList = new Dictionary<int, ObscuredFloat>();

    private int m_nMaxTapGauge;
    /// <summary>
    /// Gauge for the current stage. The atk, heal and sp fields below are what one use of each
    /// skill costs from it.
    /// </summary>
    private int m_nGameTapGauge;
    private int m_nTapAtkGauge;
    private int m_nTapHealGauge;
    private int m_nTapSpGauge;

    /// <summary>
    /// Whole-number factor applied to both the cost and the effect once a skill reaches level 10.
    /// It stays 1 below that level.
    /// </summary>
    private int m_nTapAtkMultiple;
    private int m_nTapHealMultiple;
    //-----------------------------------------------
    // 생성/소멸 함수
    //-----------------------------------------------
    // 클래스의 생성자 함수
    public TapManager()	{}
    
    private static TapManager  m_pMain = null;
    public static TapManager instance
    {
        get
        {
            if(null == m_pMain){
                m_pMain = new TapManager();
            }
            return m_pMain;
        }
    }

    /// <summary>
    /// Drops the shared instance, so the next access to instance builds a new one with every field
    /// zeroed.
    /// </summary>
    public void releaseTapManager()
    {
        m_pMain = null;
    }
    //==================================================================
    private void initData()
    {
        // Resets every table index to level 0 and value 0, adding any missing keys. Entries the
        // server does not send therefore stay at 0.
        Dictionary<int, TapTableData>.Enumerator iter = TableDataManager.instance.Dic_TapTableData.GetEnumerator();
        while(iter.MoveNext())
        {
            int nIdx = iter.Current.Key;
            if(Dic_TapData.ContainsKey(nIdx) == true)
            {
                Dic_TapData[nIdx]       = 0;
                m_TapValueList[nIdx]    = 0;
            }
            else
            {
                Dic_TapData.Add(nIdx, 0);
                m_TapValueList.Add(nIdx, 0);
            }
        }

        //------------------------------
        m_nTapAtkGauge  = TableDataManager.instance.get_TapSkillTableData(1).UseVal;
        m_nTapHealGauge = TableDataManager.instance.get_TapSkillTableData(2).UseVal;
        // This is the only place the sp cost is set, and updateTapData does not refresh it.
        // isSpSkillOn and the sp gauge therefore depend on set_TapData having run.
        m_nTapSpGauge   = TableDataManager.instance.get_TapSkillTableData(3).UseVal;
    }
    
    /// <summary>
    /// Each TapInfo entry is a two-item list of tap index and level, and it overwrites the zero set
    /// by initData. With null data or no TapInfo, all levels stay 0, but the derived values are
    /// still rebuilt.
    /// </summary>
    public void set_TapData(Dictionary<string, object> _pData)
    {
        initData();
        if(_pData != null && _pData.ContainsKey(JsonKey.TapInfo) == true)
        {
            List<object>    aryTapData = JsonDecode.toList(JsonKey.TapInfo, _pData);
            List<object>    aryData = null;

            int nSkillLv = 0;    
            int nTapIDX = 0;
            for(int i = 0; i < aryTapData.Count; ++i)
            {
                aryData = (List<object>)aryTapData[i];                   
                nTapIDX = System.Convert.ToInt32(aryData[0]);
                nSkillLv = System.Convert.ToInt32(aryData[1]);
                Dic_TapData[nTapIDX] = nSkillLv;
            }
        }

        updateTapData();
    }
        
    /// <summary>
    /// Adds _nAddNum to the stored level, creating the entry if it is absent, then recomputes. A
    /// negative amount lowers the level.
    /// </summary>
    public void setServerTapSkill(int nTapIDX, int _nAddNum)
    {
        if (Dic_TapData.ContainsKey(nTapIDX))
        {
            Dic_TapData[nTapIDX] += _nAddNum;
        }
        else
        {
            Dic_TapData.Add(nTapIDX, _nAddNum);
        }
        updateTapData();
    }

    /// <summary>
    /// Sets every table index to the same level without initData's reset, then recomputes.
    /// </summary>
    public void setTutoTapSkill(int _value)
    {
        Dictionary<int, TapTableData>.Enumerator iter = TableDataManager.instance.Dic_TapTableData.GetEnumerator();
        while(iter.MoveNext())
        {
            Dic_TapData[iter.Current.Key] = _value;
        }
        updateTapData();
    }

    /// <summary>
    /// Example with player level 20, atk UseVal 30 and atk level 25: the max gauge is 100 + 20*2 =
    /// 140, and the atk cost is 30 + (25/10)*30 = 90. The multiple is 90/30 = 3, so one tap spends
    /// 90 and deals three times the table value. Levels 0 to 9 keep cost UseVal and multiple 1.
    /// </summary>
    public void updateTapData( )
    {
        int nTapAtkGauge = TableDataManager.instance.get_TapSkillTableData(1).UseVal;
        int nTapHealGauge = TableDataManager.instance.get_TapSkillTableData(2).UseVal;

        m_nTapAtkGauge              = nTapAtkGauge;
        m_nTapHealGauge             = nTapHealGauge;

        m_nHavTapPoint              = UserMain.instance.playerLv;
        m_nMaxTapGauge              = 100 + UserMain.instance.playerLv*2;

        TapTableData pData = null;
        Dictionary<int, TapTableData>.Enumerator iter = TableDataManager.instance.Dic_TapTableData.GetEnumerator();
        while(iter.MoveNext())
        {
            pData = iter.Current.Value;
            m_TapValueList[iter.Current.Key]    = pData.BaseVal + ((float)pData.MinAddVal * (int)Dic_TapData[iter.Current.Key]);
            // Unspent points drop below zero if the total of the levels exceeds the player level.
            m_nHavTapPoint -= Dic_TapData[iter.Current.Key]; //내가 몇포인트 사용 했는지?      
        }
        m_nTapAtkMultiple       = 1;
        m_nTapHealMultiple      = 1;
        // Reading the atk and heal entries throws KeyNotFoundException if those indices are
        // missing from Dic_TapData.
        if(Dic_TapData[GameDefine.TAP_GAUGE_ATK] > 9)
        {
            m_nTapAtkGauge += ((int)Dic_TapData[GameDefine.TAP_GAUGE_ATK]/10)*nTapAtkGauge;
            m_nTapAtkMultiple = m_nTapAtkGauge / nTapAtkGauge;
        }
        if(Dic_TapData[GameDefine.TAP_GAUGE_HEAL] > 9)
        {
            m_nTapHealGauge += ((int)Dic_TapData[GameDefine.TAP_GAUGE_HEAL]/10)*nTapHealGauge;
            m_nTapHealMultiple = m_nTapHealGauge / nTapHealGauge;
        }
    }

    public int haveTapPoint
    {
        get{
            return m_nHavTapPoint;
        }
    }

    public bool isTapAlram
    {
        get{
            // True while any unspent point remains.
            return m_nHavTapPoint > 0;
        }
    }

    /// <summary>
    /// Unknown indices return 1. Atk and heal values are scaled by their multiples, so value 12 at
    /// multiple 3 returns 36. Any other known index returns its value unscaled.
    /// </summary>
    public float getUISkillVal(int _nIDX)
    {
        if(false == m_TapValueList.ContainsKey(_nIDX)){
            return 1;
        }
        int nMul = 1;
        switch(_nIDX){
        case GameDefine.TAP_GAUGE_ATK:{
            nMul = m_nTapAtkMultiple;
        }break;
        case GameDefine.TAP_GAUGE_HEAL:{
            nMul = m_nTapHealMultiple;
        }break;
        }
        return m_TapValueList[_nIDX] * nMul;
    }

    /// <summary>
    /// Returns the per-use gauge cost for atk, heal or sp, and 1 for any other index.
    /// </summary>
    public int getUISkillGauge(int _nIDX)
    {
        switch(_nIDX){
        case GameDefine.TAP_GAUGE_ATK:{
            return m_nTapAtkGauge;
        }
        case GameDefine.TAP_GAUGE_HEAL:{
            return m_nTapHealGauge;
        }
        case GameDefine.TAP_GAUGE_SP:{
            return m_nTapSpGauge;
        }
        }
        return 1;
    }

    /// <summary>
    /// The level comes from the sp entry of Dic_TapData, while the base and step come from sp table
    /// row _nIDX. Example: BaseVal 50, MinAddVal 0.5 and sp level 4 give 50 + 0.5*4 = 52. If either
    /// lookup fails, it logs an error and returns 0.
    /// </summary>
    public float getSpSkillVal( int _nIDX )
    {
        if(false == Dic_TapData.ContainsKey(GameDefine.TAP_GAUGE_SP)){
            Debug.LogError("TapSpSk _nIDX Data Is Null "+ _nIDX);
            return 0;
        }
        TapSpSkillTableData pData = TableDataManager.instance.get_TapSpSkillTableData(_nIDX);

        if(pData == null)
        {
            Debug.LogError( "TapSpSkillTableData _nIDX Data Is Null "+ _nIDX );
            return 0;
        }
        //기본 값 + 포인트 사용한거 * 갯수
        return (int)pData.BaseVal + ((float)pData.MinAddVal * (int)Dic_TapData[GameDefine.TAP_GAUGE_SP]);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an index that is not in Dic_TapData.
    /// </summary>
    public int getSkillLv(int _nIDX)
    {
        return Dic_TapData[_nIDX];
    }
    //---------------------------------------------
    // 탭투스킬 레벨업시 미리 정보보내기
    //---------------------------------------------
    public string getLvUpTapInfo(int _nIdx, int _nAddLv)
    {
        // Builds a comma-separated level list in Dic_TapData's enumeration order, adding _nAddLv
        // to _nIdx only. Levels 3, 0, 1 with the second raised by 1 give 3,1,1. The stored levels
        // are not changed.
        System.Text.StringBuilder sbInfo = new System.Text.StringBuilder();

        Dictionary<int, ObscuredInt>.Enumerator iter = Dic_TapData.GetEnumerator();
        int nTapSkillLv = 0;
        while(iter.MoveNext()){
            if(sbInfo.Length > 0){
                sbInfo.Append(",");
            }
            nTapSkillLv = iter.Current.Value;
            if(_nIdx == iter.Current.Key){
                nTapSkillLv += _nAddLv;
            }
            sbInfo.Append(nTapSkillLv);
        }
        return sbInfo.ToString();
    }
    public string getResetTapInfo()
    {
        // Emits one TextData.ZeroText per entry, joined by commas, so the count matches
        // getLvUpTapInfo's output.
        System.Text.StringBuilder sbInfo = new System.Text.StringBuilder();

        Dictionary<int, ObscuredInt>.Enumerator iter = Dic_TapData.GetEnumerator();
        while(iter.MoveNext()){
            if(sbInfo.Length > 0){
                sbInfo.Append(",");
            }
            sbInfo.Append(TextData.ZeroText);
        }
        return sbInfo.ToString();
    }
    //===============================================================
    public TapTableData UISelectTapTable
    {
        get{ return m_pUISelectTapTable; }
        set{ m_pUISelectTapTable = value; }
    }
    //-------------------------------------------
    public void initStageTapData()
    {
        // The three listed states start the stage with an empty gauge. All other states start full
        // at maxTapGauge.
        m_nGameTapGauge = 0;
        switch(Main.instance.mainState)
        {
        case MainState.ThreeUserBattle:
        case MainState.UserBattle:
        case MainState.EvdafenBattle:
            break;
        default:{
            m_nGameTapGauge = m_nMaxTapGauge;
        }break;
        }
    }
    //---------------------
    public int maxTapGauge
    {
        get{return m_nMaxTapGauge;}
    }
    public int nowTapGauge
    {
        get{return m_nGameTapGauge;}
    }

    /// <summary>
    /// Number of atk uses the current gauge can pay for, found by integer division. For example,
    /// 140 / 90 = 1.
    /// </summary>
    public int getAtkCnt
    {
        get{
            if(m_nGameTapGauge < m_nTapAtkGauge){
                return 0;
            }
            return m_nGameTapGauge / m_nTapAtkGauge;
        }
    }
    public int getHealCnt
    {
        get{
            if(m_nGameTapGauge < m_nTapHealGauge){
                return 0;
            }
            return m_nGameTapGauge / m_nTapHealGauge;
        }
    }
    public bool isSpSkillOn
    {
        get{
            return m_nGameTapGauge >= m_nTapSpGauge;
        }
    }

    /// <summary>
    /// Does nothing when the gauge is below one atk cost. Otherwise it triggers the arrow effect,
    /// deals value * multiple and deducts the cost.
    /// </summary>
    public void setTapDamage(ComponentController touchTapMonster)
    {
        if(m_nGameTapGauge >= m_nTapAtkGauge)
        {
            EffectManager.instance.set_TouchTargetArrowAni();
            touchTapMonster.set_TouchDamage(m_TapValueList[GameDefine.TAP_GAUGE_ATK] * m_nTapAtkMultiple);
            m_nGameTapGauge -= m_nTapAtkGauge;
        }
    }

    public void set_TapHeal(ComponentController touchTapHero)
    {
        // A null hero is ignored before any gauge check, so nothing is spent.
        if(touchTapHero == null)return;
        if(m_nGameTapGauge >= m_nTapHealGauge)
        {
            touchTapHero.set_TapHeal(m_TapValueList[GameDefine.TAP_GAUGE_HEAL] * m_nTapHealMultiple);
            m_nGameTapGauge -= m_nTapHealGauge;
        }
    }

    /// <summary>
    /// Runs the battle sp skill and deducts the sp cost only when isSpSkillOn holds.
    /// </summary>
    public void set_SpSkill()
    {
        if(isSpSkillOn)
        {
            BattleManager.instance.runTapSpSkill();
            m_nGameTapGauge -= m_nTapSpGauge;
        }
    }

    /// <summary>
    /// The two listed states gain no gauge from kills.
    /// </summary>
    public void setUnitKill()
    {
        switch(Main.instance.mainState)
        {
        case MainState.ThreeUserBattle:
        case MainState.UserBattle:
            break;
        default:
            {
                // Each kill adds 5, capped at the maximum. EvdafenBattle is not excluded here, so it
                // can refill even though it starts empty.
                m_nGameTapGauge += 5;
                if(m_nGameTapGauge > maxTapGauge){
                    m_nGameTapGauge = maxTapGauge;
                }
            }break;
        }
    }
}
