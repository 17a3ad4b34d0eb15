/*
 * Builds one unit definition from a positional value list and holds the sound data loaded for it
 * later. The constructor reads columns strictly in order and unpacks packed values (AI type, grow
 * type, and group from the table ID) into enums. For normal units it also seeds a default skin.
 * addSoundData, addBossSoundData and addVoiceData fill the sound fields afterwards, and SkillSnd
 * and mainSkillAddSnd read them back, returning null when a sound is absent. The drop stage, sell
 * shop and skin lists are exposed as live lists.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class UnitTableData
{
	public UnitTableData(List<object> values)
	{
		uint nIndex = 0;
		m_nTableID = Convert.ToInt32(values[(int)nIndex++]);

		m_Tribe = (TribeType)Convert.ToInt32(values[(int)nIndex++]);
		m_nGrowType = Convert.ToInt32(values[(int)nIndex++]);

        m_nCon = Convert.ToInt32(values[(int)nIndex++]);
		m_nStr = Convert.ToInt32(values[(int)nIndex++]);
        m_nDex = Convert.ToInt32(values[(int)nIndex++]);
		m_nInt = Convert.ToInt32(values[(int)nIndex++]);
        
        m_nAttackRange = Convert.ToInt32(values[(int)nIndex++]);
		m_nDefAtkSpd = Convert.ToInt32(values[(int)nIndex++]);
		m_nDefMoveSpd = Convert.ToInt32(values[(int)nIndex++]);
		// The raw column is in tenths, so 15 becomes 1.5.
		m_nDefAtkCool = Convert.ToInt32(values[(int)nIndex++]) * 0.1f;
        
        m_nNormalAttackID = Convert.ToInt32(values[(int)nIndex++]);

        // Always consumes seven columns. maxSkillNum ends as one past the last nonzero slot, so
        // zero gaps before it still count. Example: skills 5,0,8,0,0,0,0 give maxSkillNum 3.
        for (int idx = 0; idx < 7; ++idx)
		{
			int nSkill = Convert.ToInt32(values[(int)nIndex++]);
			if ( m_aSkillID.Length <= idx )
				break;

			m_aSkillID[idx] = nSkill;

			if ( nSkill != 0 ) {
				m_MaxSkillNum = idx + 1;
			}
		}

		// Seven columns are read, but the array holds six. The seventh value is still consumed
		// before the break, which keeps the following columns aligned.
		for (int idx = 0,cnt = 7; idx < cnt; ++idx)
		{
			int nItem = Convert.ToInt32(values[(int)nIndex++]);
			if ( m_aEquipmentID.Length <= idx )
				break;
           
			m_aEquipmentID[idx] = nItem;
		}
        
        // The asset column is scaled by ten, so 12 becomes 120.
        m_nAssetID = Convert.ToInt32(values[(int)nIndex++]) * 10;

		for ( int idx=0; idx<m_aPartyCombie.Length; idx++ ) {
			m_aPartyCombie[idx] = Convert.ToInt32(values[(int)nIndex++]);
		}
        
        // The upper bits give the AIType and the low four bits give the AICCType. Example: 0x23
        // gives AIType 2 and AICCType 3.
        int nAIType = Convert.ToInt32(values[(int)nIndex++]);
        m_AIType = (AIType)(nAIType >> 4);
        m_AICCType = (AICCType)(nAIType & 0x0f);

        m_sName = Convert.ToString(values[(int)nIndex++]);

        // The grow type packs the job in bits 4 and up, the hero type in bit 3 and the attack type
        // in bits 0 to 2. Example: 29 (0x1D) gives job 1, hero 1, attack 5.
        int growType = m_nGrowType;
        m_JobType = (JobType)(growType >> 4);
        m_HeroType = (HeroType)((growType - ((int)m_JobType << 4)) >> 3);
        m_AttackType = (AttackType)((growType - ((int)m_JobType << 4) - ((int)m_HeroType << 3)));
            
        // The group is the table ID shifted right by seven, so ID 300 gives group 2.
        m_GroupType = (MonGroupType)((m_nTableID)>>7);

        // Only Normal units get a skin entry here, and it is built from the table ID and name.
        if(m_GroupType == MonGroupType.Normal)
        {
            m_skinList.Add(new UnitSkinTableData(m_nTableID, m_sName));
        }
    }

	public int	tableID { get { return m_nTableID; } }

	public TribeType tribeType { get { return m_Tribe; } }

	public string name { get { return m_sName; } }

	public JobType	jobType { get { return m_JobType; } }
	public HeroType heroType { get { return m_HeroType; } }
	public AttackType attackType { get { return m_AttackType; } }
	
	public int CON { get { return m_nCon; } }
	public int STR { get { return m_nStr; } }
	public int DEX { get { return m_nDex; } }
    public int INT { get { return m_nInt; } }
    
    public int attackRange { get { return m_nAttackRange; } }
	public int DefAtkSpd { get { return m_nDefAtkSpd; } }
	public int DefMoveSpd { get { return m_nDefMoveSpd; } }
	public float DefAtkCool { get { return m_nDefAtkCool; } }

	public	int		growType { get { return m_nGrowType; } }
	public int normalAttackID { get { return m_nNormalAttackID; } }

	public int[] aSkill { get { return m_aSkillID; } }
	public int maxSkillNum { get { return m_MaxSkillNum; } }
    
    public int[] aEquipmentID { get { return m_aEquipmentID; } }

	public int assetID { get { return m_nAssetID; } }
	
	public int[] aPartyCombie { get { return m_aPartyCombie; } }

	public AIType aiType { get { return m_AIType; } }
    public AICCType aiCCType { get { return m_AICCType; } }


	public List<StageData> dropStageList { get { return m_DropStageList; } }
	public List<ShopType> sellShopList { get { return m_SellShopList; } }

	public MonGroupType monGroupType { get { return m_GroupType; } }

	
	/// <summary>
	/// Returns the first slot holding the ID. An ID that is not found also returns 0, the same
	/// value as slot 0.
	/// </summary>
	public int getSkSlotIdx(int nSkID)
	{
		if (m_aSkillID != null)
		{
			for (int i = 0; i < aSkill.Length; ++i)
			{
				if (aSkill[i] == nSkID)
				{
					return i;
				}
			}
		}
		return 0;
	}

    public List<UnitSkinTableData> getSkinList() { return m_skinList; }
    public void addSkinData(UnitSkinTableData _pData) { m_skinList.Add(_pData); }

    #region Sound Start
    public string normalAtkSnd;
    public string dieSnd;
    private int nSndIndex;
    public string bossEnterSnd;
    public string hitSnd;

    /// <summary>
    /// For every group except Monster, fills the normal attack sound and skill sounds 0 to 3 (the
    /// main skill key, then US_Sk[0..2]). Die and hit sounds are read for every unit. The enter
    /// sound is read only when its key exists, so otherwise an earlier value stays.
    /// </summary>
    public void addSoundData(Dictionary<string, System.Object> data)
    {
        if (monGroupType != MonGroupType.Monster)
        {
            normalAtkSnd = JsonDecode.toString(SoundManager.US_Natk, data);
            m_SkillSnd[0] = JsonDecode.toString(SoundManager.US_MainSk, data);
            for (int i = 0; i < 3; ++i)
                m_SkillSnd[i+1] = JsonDecode.toString(SoundManager.US_Sk[i], data);
        }

        dieSnd = JsonDecode.toString(SoundManager.US_Die, data);
        hitSnd = JsonDecode.toString(SoundManager.US_Hit, data);

        if (data.ContainsKey(SoundManager.US_Enter))
        {
            bossEnterSnd = JsonDecode.toString(SoundManager.US_Enter, data);
        }
    }

    /// <summary>
    /// Fills all six skill slots and the enter sound unconditionally, but does not set the hit
    /// sound.
    /// </summary>
    public void addBossSoundData(Dictionary<string, System.Object> data)
    {
        normalAtkSnd = JsonDecode.toString(SoundManager.US_Natk, data);
        dieSnd = JsonDecode.toString(SoundManager.US_Die, data);

        for (int i = 0; i < 6; ++i)
            m_SkillSnd[i] = JsonDecode.toString(SoundManager.US_Sk[i], data);
        bossEnterSnd = JsonDecode.toString(SoundManager.US_Enter, data);
    }

    /// <summary>
    /// Ignores null or empty names and Monster units. A repeated index overwrites the earlier name.
    /// </summary>
    public void addVoiceData(int nIdx, string _name)
    {
        if(!string.IsNullOrEmpty(_name) && monGroupType != MonGroupType.Monster)
        {
            if (dic_mainSkillAddSnd.ContainsKey(nIdx))
            {
                dic_mainSkillAddSnd[nIdx] = _name;
            }
            else
            {
                dic_mainSkillAddSnd.Add(nIdx, _name);
            }
        }
    }
    public string mainSkillAddSnd(int nIdx)
    {
        if (dic_mainSkillAddSnd.ContainsKey(nIdx))
        {
            return dic_mainSkillAddSnd[nIdx];
        }
        return null;
    }
    /// <summary>
    /// Out-of-range indexes give null instead of throwing, and an in-range slot that was never
    /// loaded is also null.
    /// </summary>
    public string SkillSnd(int _nIDX)
    {
        if (0 <= _nIDX && _nIDX < m_SkillSnd.Length) return m_SkillSnd[_nIDX];
        return null;
    }
    #endregion Sound End

    #region Private
    private	int		m_nTableID;
	private	TribeType m_Tribe;
	private string m_sName;
	private	JobType m_JobType;
	private HeroType m_HeroType;
	private AttackType m_AttackType;

	private MonGroupType m_GroupType;

	private AIType m_AIType;
    private AICCType m_AICCType;

    private	ObscuredInt		m_nCon;

	private ObscuredInt m_nStr;
	private ObscuredInt m_nDex;
    private ObscuredInt m_nInt;
    private ObscuredInt m_nAttackRange;
	private ObscuredInt m_nDefAtkSpd;
	private ObscuredInt m_nDefMoveSpd;
	private float m_nDefAtkCool;
    
    private int m_nGrowType;
	private int m_nNormalAttackID;

	private int[] m_aSkillID = new int[7];
	private int m_MaxSkillNum;
	private int[] m_aEquipmentID = new int[6];

	private int m_nAssetID;

	private int[] m_aPartyCombie = new int[3];

	private List<StageData> m_DropStageList = new List<StageData>();
	private List<ShopType> m_SellShopList = new List<ShopType>();

    private List<UnitSkinTableData> m_skinList = new List<UnitSkinTableData>();

    /// <summary>
    /// addSoundData fills slots 0 to 3, and addBossSoundData fills all six.
    /// </summary>
    private string[] m_SkillSnd = new string[6];
    private Dictionary<int, string> dic_mainSkillAddSnd = new Dictionary<int, string>();
    #endregion
}
