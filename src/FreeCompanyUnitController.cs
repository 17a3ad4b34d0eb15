/*
 * Drives one unit in a free-company boss fight. The unit is either a hero in one of five slots
 * that attacks on a timer, or the boss monster that takes damage. init_Hero and init_Monster free
 * any previous model, set the unit's stats and ask AssetManager to load the model with a callback.
 * That callback creates the model, places it and sets bLoadCom, which the update and damage
 * methods check before doing anything. set_AniState and UpdateAni run a small animation state
 * machine. One-shot clips fall back to IDLE, and when the boss's death clip ends the manager is
 * told the boss has died.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
public class FreeCompanyUnitController : object
{
    public FreeCompanyUnitController()
    {

    }


    /// <summary>
    /// Extra scale applied to the boss model when it is created.
    /// </summary>
    private const float bossScale = 1.78f;
    /// <summary>
    /// Seconds between hero attacks. It is also the divisor used for DPS.
    /// </summary>
    private static ObscuredFloat defaultAttackSpeed = 3f;

    private TeamType m_TeamType;

    private int m_nMonIndex;
    private int m_nFreeCompanyIndex;

    private ObscuredBool m_bDie;

    private UnitEventHandler m_EventHandler;

    private UnitTableData m_UnitTable;

    private FreeCompanyAttack m_Attack;

    private GameObject m_Obj;
    public GameObject obj
    {
        get { return m_Obj; }
    }

    private UnitData m_UnitData;
    public UnitData unitData
    {
        get { return m_UnitData; }
    }

    private Animation m_Ani;
    public Animation ani
    {
        get { return m_Ani; }
    }

    private AniState m_AniState;
    public AniState aniState
    {
        get { return m_AniState; }
    }

    private float m_fAniPlayTime;
    public float aniPlayTime
    {
        get { return m_fAniPlayTime; }
    }

    private ObscuredInt m_nAttackDamage;
    public int attackDamage
    {
        get { return m_nAttackDamage; }
        set { m_nAttackDamage = value; }
    }

    private ObscuredInt m_nTapDamage;
    public int tapDamage
    {
        get { return m_nTapDamage; }
    }

    private ObscuredFloat m_fAttackSpeed;
    public float attackSpeed
    {
        get { return m_fAttackSpeed; }
    }

    private Vector3 m_UnitPos;
    public Vector2 unitPos
    {
        get { return m_UnitPos; }
    }

    public TeamType teamType
    {
        get { return m_TeamType; }
    }

    public UnitEventHandler eventHandler
    {
        get { return m_EventHandler; }
    }

    public int freeCompanyIndex
    {
        get { return m_nFreeCompanyIndex; }
    }

    public int monIndex
    {
        get { return m_nMonIndex; }
    }

    private float m_fDPS;
    public float DPS
    {
        get { return m_fDPS; }
    }

    private ObscuredFloat m_fAttackFrame;
    public float attackFrame
    {
        get { return m_fAttackFrame; }
        set { m_fAttackFrame = value; }
    }

    private ObscuredInt m_nHp;
    public int hp
    {
        get { return m_nHp; }
    }

    private ObscuredInt m_nMaxHp;
    public int maxHp
    {
        get { return m_nMaxHp; }
    }

    private int m_nListIndex;
    public int listIndex
    {
        get { return m_nListIndex; }
    }

    private string m_sAssetName;
    public string assetName
    {
        get { return m_sAssetName;}
    }

    private bool m_bLoadCom = false;
    public bool bLoadCom
    {
        get { return m_bLoadCom; }
    }

    public FreeCompanyAttack attack
    {
        get { return m_Attack; }
    }

    private UnitTableData unitTable
    {
        get { return m_UnitTable; }
    }


    /// <summary>
    /// Frees the hero's model and asset and clears its load state. The team, stats, die flag and
    /// indices are left as they were.
    /// </summary>
    public void release_Hero()
    {
        if (string.IsNullOrEmpty(assetName) == false)
        {
            if( obj != null)
                GameObject.Destroy(obj);

            AssetManager.instance.ReleaseAsset(assetName);
            m_sAssetName = null;
        }

        m_UnitData = null;
        m_nListIndex = 0;
        m_Ani = null;

        m_bLoadCom = false;
    }

    /// <summary>
    /// Like release_Hero, but it also clears the die flag, both indices and the event handler, so
    /// the object can be reused for another monster.
    /// </summary>
    public void release_Monster()
    {
        if (string.IsNullOrEmpty(assetName) == false)
        {
            if (obj != null)
                GameObject.Destroy(obj);

            AssetManager.instance.ReleaseAsset(assetName);
            m_sAssetName = null;
        }

        m_UnitData = null;
        m_nListIndex = 0;
        m_Ani = null;

        m_bLoadCom = false;
        m_bDie = false;

        m_nMonIndex = 0;
        m_nFreeCompanyIndex = 0;

        m_EventHandler = null;
    }

    public void init_Hero(UnitData _data, int _index)
    {
        if (_data == null)
            return;

        // The same data already assigned counts as done, so the model is not loaded twice.
        if (_data == m_UnitData)
            return;

        if (assetName != null)
        {
            if (obj != null)
                GameObject.Destroy(obj);

            AssetManager.instance.ReleaseAsset(assetName);
            m_sAssetName = null;
        }

        m_UnitData = _data;
        m_nListIndex = _index;
        
        m_fAttackSpeed = defaultAttackSpeed;
        // Tap damage is plain STR. Attack damage is STR times the manager's multiplier, and DPS
        // divides it by the 3-second interval. For example, STR 100 with a multiplier of 2 gives
        // an attack of 200 and a DPS of about 66.7.
        m_nAttackDamage = unitData.STR;
        m_nTapDamage = m_nAttackDamage;
        m_nAttackDamage = (int)m_nAttackDamage * FreeCompanyManager_2.instance.multipleNum;
        m_fDPS = m_nAttackDamage / (float)(defaultAttackSpeed);

        m_TeamType = TeamType.Hero;

        m_bLoadCom = false;
        m_Ani = null;

        m_UnitPos = get_Pos(listIndex);

        attackFrame = 0f;


        m_sAssetName = unitData.assetID.ToString();

        // Until unitLoadComDel runs, bLoadCom is false, so UpdateBattleHero and set_Damage do
        // nothing.
        AssetManager.instance.LoadUnit(assetName, unitLoadComDel);
    }

    /// <summary>
    /// Load callback for heroes. If the prefab is missing it returns early, and the unit stays
    /// unloaded.
    /// </summary>
    private void unitLoadComDel(string _name)
    {
        UnityEngine.Object so = AssetManager.instance.getAssetPrefab(_name);

        if (so == null)
            return;

        GameObject obj = GameObject.Instantiate(so) as GameObject;


        obj.transform.parent = UnitManager.instance.heroParent;
        obj.transform.position = get_Pos(listIndex);
        


        m_Obj = obj;


        m_Ani = obj.GetComponentInChildren<Animation>();

        // The boss is placed at the origin in monUnitLoadComDel, so every hero faces it.
        obj.transform.LookAt(Vector3.zero);


        if (listIndex == 0)
        {
            // Slot 0 gets an extra effect. Scaling it by the inverse of the hero's x scale undoes
            // the hero's size, so the effect keeps its own size under the hero.
            float heroMultiple = 1 / obj.transform.localScale.x;


            GameObject eff = EffectManager.instance.addUIOneShotEffect("MainHeroEffect", obj.transform, Vector3.zero);
            eff.transform.localScale = Vector3.one * heroMultiple;
        }


        CharacterController objController = obj.GetComponent<CharacterController>();
        objController.enabled = false;        


        m_Attack = new FreeCompanyAttack(this, obj, defaultAttackSpeed, unitData.unitTableID);
        m_Attack.init();
        m_Attack.InitRound();
        // Starting timers are staggered by slot. Slot 0 fires after about 3 seconds, while slot 4
        // starts at 2.4 and fires after about 0.6 seconds.
        attackFrame = 0.6f * listIndex;

        set_AniState(AniState.IDLE);
        m_bLoadCom = true;
    }

    /// <summary>
    /// Maps slots 0 to 4 to fixed points around the origin. Any other index returns the origin.
    /// </summary>
    private Vector3 get_Pos(int _index)
    {
        Vector3 position = Vector3.zero;

        switch (_index)
        {
            case 0:
                position = new Vector3(0, 0, 38);
                break;

            case 1:
                position = new Vector3(32, 0, 29);
                break;

            case 2:
                position = new Vector3(-32, 0, 29);
                break;

            case 3:
                position = new Vector3(48, 0, 3);
                break;

            case 4:
                position = new Vector3(-48, 0, 3);
                break;
        }

        return position;
    }


    /// <summary>
    /// Unlike init_Hero, this always reloads. The unit table row is the monster index divided by
    /// 10. The asset name is rebuilt from that row and the last digit, so 1234 reads row 123 and
    /// asset "1234".
    /// </summary>
    public void init_Monster(int _freeCompanyIndex, int _monIndex, int _currentHp, int _maxHp)
    {
        m_nFreeCompanyIndex = _freeCompanyIndex;
        m_nMonIndex = _monIndex;

        if (assetName != null)
        {
            if (obj != null)
                GameObject.Destroy(obj);

            AssetManager.instance.ReleaseAsset(assetName);
            m_sAssetName = null;
        }

        m_nHp = _currentHp;
        m_nMaxHp = _maxHp;

        m_TeamType = TeamType.Monster;

        m_Ani = null;
        m_bDie = false;
        m_bLoadCom = false;


        int monAssetIndex = monIndex / 10;
        m_UnitTable = TableDataManager.instance.get_UnitTable(monAssetIndex);

        m_sAssetName = (monAssetIndex * 10 + monIndex % 10).ToString();

        AssetManager.instance.LoadUnit(assetName, monUnitLoadComDel);
    }




    /// <summary>
    /// Load callback for the boss. It creates the model scaled by bossScale at the origin and picks
    /// up its event handler, which set_Damage uses for effect positions.
    /// </summary>
    private void monUnitLoadComDel(string _name)
    {

        UnityEngine.Object so = AssetManager.instance.getAssetPrefab(_name);

        if (so == null)
            return;

        GameObject obj = GameObject.Instantiate(so) as GameObject;

        m_Obj = obj;
        this.obj.transform.localScale = m_Obj.transform.localScale * bossScale;

        this.obj.transform.parent = UnitManager.instance.monsterParent;
        this.obj.transform.position = Vector3.zero;

        m_Ani = this.obj.GetComponentInChildren<Animation>();
        m_EventHandler = this.obj.GetComponentInChildren<UnitEventHandler>();


        // The state is set to IDLE first. That way the following set_AniState call is not skipped
        // by a DIE left over from a previous boss.
        m_AniState = AniState.IDLE;
        set_AniState(AniState.IDLE);
        m_bLoadCom = true;
        m_bDie = false;

        CharacterController objController = this.obj.GetComponent<CharacterController>();
        objController.enabled = false;

        // A boss that loads with no health shows its death clip moved ahead to 10 seconds. DIE
        // then blocks every later state change.
        if (hp <= 0)
        {
            set_AniState(AniState.DIE);
            m_bDie = true;
            ani[get_AniName(AniState.DIE)].time = 10f;
        }


        // Only a boss at full health gets the creation effect. The effect is scaled by the inverse
        // of the boss scale so it keeps its own size.
        if (hp == maxHp)
        {
            GameObject eff = EffectManager.instance.addUIOneShotEffect("Boss_Creation", m_Obj.transform, Vector3.zero);
            eff.transform.localScale = new Vector3(1 / m_Obj.transform.localScale.x, 1 / m_Obj.transform.localScale.y, 1 / m_Obj.transform.localScale.z);
        }
    }

    public void set_Attack()
    {
        FreeCompanyManager_2.instance.set_HeroDamage(attackDamage);
    }

    /// <summary>
    /// Returns a point 20 units from the damage-effect transform toward the main camera, so hit
    /// effects appear in front of the model. Without an event handler, such as on a hero, it
    /// returns the origin.
    /// </summary>
    public Vector3 get_EffectPos()
    {
        if (eventHandler == null)
            return Vector3.zero;

        Vector3 camPos = CameraManager.instance.mainCamera.transform.position - eventHandler.damageEffTrans.position;

        Vector3 dir = camPos.normalized;
        dir *= 20f;

        return dir + eventHandler.damageEffTrans.position;
    }

    public int set_Damage(int _damage)
    {
        return set_Damage(_damage, false, false);
    }


    // Damage 리턴 처리 
    public int set_Damage(int _damage, bool _bCri, bool _bTouch)
    {
        // Damage sent before the model loads is ignored and reported as 0.
        if (m_bLoadCom == false)
            return 0;

        int currentHpReturn = 0; // > 0 


        if (m_bDie)
            return currentHpReturn;

        if (_bCri)
        {
            FreeCompanyManager_2.instance.freeCompanyUI.m_LeftTimeText.transform.localScale = Vector3.one;
            PunchScale.Do(FreeCompanyManager_2.instance.freeCompanyUI.m_LeftTimeText.gameObject, Vector3.one, 0.5f);
        }

        // Returns the damage taken, or on the killing hit only the health that was left; 30 health
        // hit for 50 returns 30. Health that reaches exactly 0 counts as death.
        currentHpReturn = m_nHp;
        m_nHp = m_nHp - _damage;


        Vector3 effPos = get_EffectPos();
        EffectManager.instance.set_FreeCompnayMonHItEffect(effPos, effPos, Quaternion.identity, _damage, _bCri);

        // Health is clamped to 0 and the die flag is set, so later hits return 0.
        if (m_nHp <= 0)
        {
            m_bDie = true;
            m_nHp = 0;
        }
        else
        {
            currentHpReturn = _damage;
        }

        // The manager receives the health after clamping, never a negative value.
        FreeCompanyManager_2.instance.reset_Hp(freeCompanyIndex, hp, maxHp);

        if (m_bDie)
            set_AniState(AniState.DIE);
        else
            set_AniState(_bCri == true ? AniState.KnockDown : AniState.HIT, _bTouch);

        return currentHpReturn;
    }


    public void set_AniState(AniState _aniState)
    {
        set_AniState(_aniState, false);
    }

    /// <summary>
    /// Once DIE is set nothing replaces it, and a HIT is ignored while KnockDown plays.
    /// </summary>
    public void set_AniState(AniState _aniState, bool _bCancel)
    {
        if (m_AniState == AniState.DIE)
            return;

        // HIT 중첩으로 생길 경우 리셋 방지 
        if (m_AniState == AniState.KnockDown && _aniState == AniState.HIT)
            return;

        // Without the cancel flag, a second HIT does not restart the HIT clip that is already
        // playing.
        if (_bCancel == false)
        {
            if (m_AniState == AniState.HIT && _aniState == AniState.HIT)
                return;
        }


        // The state and play time change even when no Animation exists yet, so the logical state
        // is kept before the model loads.
        m_fAniPlayTime = 0f;
        m_AniState = _aniState;

        if (ani == null)
            return;

        // Every clip plays once by default. Only IDLE and WIN are switched to Loop below.
        ani.wrapMode = WrapMode.Once;
        ani.Stop();
        ani.Play(get_AniName(aniState));


        switch (aniState)
        {
            case AniState.IDLE:
                ani.wrapMode = WrapMode.Loop;
                break;

            case AniState.HIT:
                break;

            case AniState.ATTACK:
                break;

            case AniState.DIE:
                {
                    // The death effect is scaled by the inverse of the model's scale, as with the
                    // creation effect.
                    GameObject eff = EffectManager.instance.addUIOneShotEffect("Boss_Die", m_Obj.transform, Vector3.zero);
                    eff.transform.localScale = new Vector3(1 / m_Obj.transform.localScale.x, 1 / m_Obj.transform.localScale.y, 1 / m_Obj.transform.localScale.z);
                }
                break;

            case AniState.KnockDown:
                {
                    if (unitTable != null)
                    {
                        SoundManager.instance.playUnitFxSound(unitTable.dieSnd, 0.5f);
                    }
                }
                break;
            case AniState.WIN:
                ani.wrapMode = WrapMode.Loop;
                break;
        }
    }

    public string get_AniName(AniState _state)
    {
        // The enum value indexes the name table, so the table's order must follow AniState.
        return TextData.Unit_AniName[(int)_state];
    }

    /// <summary>
    /// Moves ATTACK, HIT and KnockDown back to IDLE once their clip stops. In DIE, set_BossDie is
    /// called on each update after the death clip has stopped.
    /// </summary>
    public void UpdateAni()
    {
        m_fAniPlayTime += Time.deltaTime;

        switch (aniState)
        {
            case AniState.IDLE:
            case AniState.WIN:
                break;

            case AniState.ATTACK:
                if (ani.isPlaying == false)
                    set_AniState(AniState.IDLE);
                break;

            case AniState.DIE:
                if (ani.isPlaying == false)
                    FreeCompanyManager_2.instance.set_BossDie();
                break;
            case AniState.HIT:
            case AniState.KnockDown:
                if (ani.isPlaying == false)
                    set_AniState(AniState.IDLE);
                break;
        }
    }


    public void UpdateBattleMon()
    {
        if (m_bLoadCom == false)
            return;

        UpdateAni();
    }

    /// <summary>
    /// Runs each frame: animation first, then the attack object, then the attack timer.
    /// </summary>
    public void UpdateBattleHero()
    {
        if (m_bLoadCom == false)
            return;

        UpdateAni();

        m_Attack.Update();


        attackFrame += Time.deltaTime;


        // The attack starts once the timer goes past attackSpeed. The timer then restarts from 0
        // and the ATTACK clip plays.
        if (attackSpeed < attackFrame)
        {
            attackFrame = 0f;
            m_Attack.reset_Attack();

            set_AniState(AniState.ATTACK);
            m_Attack.set_Attack(true);
        }
    }
}
