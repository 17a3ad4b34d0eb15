using UnityEngine;
/// <summary>
/// skill command type.</summary>
public enum SkillCommandType
{
    /// <summary>
    /// Not is zero, so an unset command does nothing named.
    /// </summary>
    Not = 0,
    /// <summary>
    /// Every value is explicit and matches its position, so Max ends at 98, one past RotateLaser at
    /// 97.
    /// </summary>
    Damage = 1,                 //일반 즉시 데미지(DamageDecrease)
    Dot_Damage = 2,             //지속 데미지(DamageDecrease)
    /// <summary>
    /// The member name differs from its comment; go by the value 3.
    /// </summary>
    Unbeatable_Gold = 3,        //무적
    Damage_Zone = 4,            //데미지 존
    UseHpPerDamage = 5,         //현재hp * 스킬데미지(HP시 스킬)
    Buff_Cri = 6,               //버프
    Debuff_Cri = 7,             //디버프
    Buff_AtkSpeed = 8,          //버프
    Debuff_AtkSpeed = 9,        //디버프
    Buff_Dodge = 10,            //버프
    Debuff_Dodge = 11,          //디버프
    Buff_Move = 12,             //버프
    Debuff_Move = 13,           //디버프
    Buff_MaxHp = 14,            //버프
    Buff_Atk = 15,              //버프
    Debuff_Atk = 16,            //디버프
    Buff_Def = 17,              //버프
    Debuff_Def = 18,            //디버프
    Stun = 19,                  //컨트롤
    Silence = 20,               //컨트롤
    Binding = 21,               //컨트롤
    Grab = 22,                  //컨트롤
    Blind = 23,                 //컨트롤
    Slow = 24,                  //컨트롤
    KnockBack = 25,             //컨트롤
    Fear = 26,                  //컨트롤
    Push = 27,                  //컨트롤
    Aggressive = 28,            //컨트롤
    Traite = 29,                //컨트롤
    Gail = 30,                  //컨트롤
    Hax = 31,                   //컨트롤
    /// <summary>
    /// Shield members run 32 to 37 and heals 38 to 39.
    /// </summary>
    AD_Shild = 32,              //쉴드
    AP_Shild = 33,              //쉴드
    AllDmg_Shild = 34,          //쉴드
    Unbeatable_Shild = 35,      //쉴드
    AntiMagic_Shild = 36,       //쉴드
    Cover_Shild = 37,           //쉴드
    Heal = 38,                  //회복
    Dot_Heal = 39,              //회복
    Revival = 40,               //부활    
    TargetHpPerHeal = 41,       //타겟의 Hp 비율에 따라 힐
    PushEndStun = 42,           //밀려난 후 스턴
    Buff_AtkVamp = 43,          //데미지 만큼 체력회복
    Petrifying = 44,            //석화
    GrabStun = 45,              //끌어 당긴뒤 스턴
    Copy = 46,                  //스킬 카피
    GrabBinding = 47,           //끌어 당긴 경직
    Chain_Damage = 48,          //체인 데미지
    /// <summary>
    /// Named for use only on boss death.
    /// </summary>
    immolation = 49,            //function used only for boss death //개막탄
    Zhonya = 50,                //지오냐 시계 재현
    HpPerDmg = 51,              //현재 체력에 퍼센팅 만큼 데미지
    Change_Pos = 52,            //위치 교환 
    Buff_Dual_AP = 53,          //듀얼 버프
    Buff_Dual_Util = 54,        //듀얼 유틸
    /// <summary>
    /// Dispel at 55 and Clean at 79 are separate commands.
    /// </summary>
    Dispel = 55,               // clean
    Berserk = 56,               //광폭화 (강제 사발)
    Recovery_Shild = 57,        //회복을 통한 데미지 감소
    Reduce_CoolTime = 58,       //쿨다운 감소
    Add_CoolTime = 59,          //쿨다운 증가
    DuranSatellite = 60,        //광폭화 쉴드
    Summon = 61,                //몬스터 소환    
    Invisibility = 62,          //투명
    NorAtkChange = 63,          //일반공격 스킬 변경
    Totem_Dmg = 64,             //토템 뎀지
    Buff_ReduceDef = 65,        //방덱관통 버프
    DeBuff_ReduceDef = 66,      //방덱 감소 디버프
    Return_Dmg = 67,            //반사데미지
    Totem_Heal = 68,            //토템 힐
    Buff_Dual_AD = 69,          //듀얼 버프
    Passive_SkCool = 70,        //패시브 쿨마감
    Overheating = 71,           //과열(도트데미지 무제한 할껀데 7초간)
    BossShield = 72,            //보스 쉴드
    Totem_debuff = 73,          //토템 버프 (특정 디버프가  걸리면 뎀지 증가함)
    Airborn = 74,               //공중
    Frozen = 75,                //빙결
    ChainHeal = 76,             //체인 힐 
    AllDmgAllHeal = 77,         //모든 데미지 모든 힐
    Summon_Various = 78,        //소환 다변화 
    Clean = 79,				    //클린
    AirbornStun = 80,           //공중 스턴                            
    Summon_RaidMap = 81,		//레이드(지구공성전)전용 소환
    DmgAfterSec = 82,			//일정 시간 축적 데미지
    Share_Damage = 83,			// 데미지 공유
    /// <summary>
    /// Members 84 to 91 have no comment but keep fixed values.
    /// </summary>
    Buff_StunUnitAdDmg = 84,
    Buff_EnemyKillApUp = 85,
    Totem_Clean = 86,           //토템형 클린
    Debuff_Dual = 87,           //방덱 + 마방 디버프
    Debuff_AtkMoveSpd = 88,
    buff_ReduceDmg = 89,//받는 데미지 감소
    Aggressive_ReduceDmg = 90,
    Death = 91,
   
    //Mombi
    Tombstone = 92,     //몸비 기둥 생성  
    MonSelect = 93,     //몬스터 지정

    //Ruhid
    Meteor = 94,     // 유성    
    MultiLaser = 95, // 다중레이저 (Boss Kroza 일반공격)
    TimeBomb = 96,   // 시간 폭탄 (Boss Kroza 스킬1)
    RotateLaser = 97,     // Boss Kroza 일반공격   

    /// <summary>
    /// Max has no explicit value and takes 98, one more than the last command; adding commands
    /// before it moves it.
    /// </summary>
    Max,     //끝값

    // 시간형 커맨드 (Max 뒤에 추가, 기존 값 유지)
    SecBoostBuff = 99,
    SecBuffAll = 100,
    SecBuffSelf = 101,
    SecDeBuffAll = 102,
    SpdAddRandomSelf = 103,
    AtkSpdAddBuff = 104,
    AtkDefUp = 105,
    SpdDel = 106,
    AtkDefDebuff = 107,
    SpdBoost = 108,
    SpdAdd = 109,
    AtkSpdAdd = 110,
    LifeTimeBuff = 111,
    SpdLifeTimeBuff = 112,
    AtkSpdAddAllBuff = 113,
    AtkSpdAddAllDebuff = 114,
    SpaMoveSpdUp = 115,
    SpaMoveSpdDown = 116,
    AtkSpdDel = 117,
    AtkDel = 118,
    SpaRepeat = 119,
    ADFlyingSealFrontBack = 120,
    APFlyingSealFrontBack = 121,
    RapidStartHp = 122,
    RapidDie = 123,
    FirePillar = 124,
    CCRangeDmg = 125,
    StonePillar = 126,
    DieTransformLv = 127,
    AtkBoost = 128,
    NuckBackRange = 129,
    NuckBackRangeDmg = 130,
    NuckBackDashRangeIceStun = 131,
    RandomSelfSelfBuff = 132,
    NuckBackDashRangeFireDmg = 133,
    NuckBackDashRangeFireCCRangeFireDmg = 134,
    SkillCoolOrSilence = 135,
    RandomRapidDmgBuff = 136,
    HpPerAtkAdd = 137,
    HpPerAtkAdd1 = 138,
    HpPerDmgAdd = 139,
    Attack_Episode = 140,
    Attack_SePisode = 141,
    Time_Buff_Samurai_Debuff = 142,
    Time_Buff_Wizard_Debuff = 143,
}
