using UnityEngine;
/// <summary>
/// Skill command type(meaning).
/// </summary>
public enum SkillMainType
{
    /// <summary>
    /// Values 0 to 20 are explicit and contiguous.
    /// </summary>
    Main = 0,                   //메인 스킬
    AddType = 1,                //기본 공격시 확률 발동
    /// <summary>
    /// NAtkChance and NAtkPer differ: one draws an x-to-y chance, the other always uses a fixed
    /// chance.
    /// </summary>
    NAtkChance = 2,             //기본 공격시 x(test변경수치)대 y(test변경수치) 확률
    NAtkPer = 3,                //기본 공격시 항상 특정 확률로 발생
    Passive = 4,                //패시브
    FirstSkill = 5,             //배틀 시작시 스킬 발동
    /// <summary>
    /// The x threshold is a tunable value per the comment.
    /// </summary>
    HpLow = 6,                  //나의 체력이 x(test변경수치) 이하
    TargetHpLow = 7,            //타겟의 체력이 x(test변경수치) 이하
    Death = 8,                  //내가 죽으면 발동 액티브
    DeathTeam = 9,              //우리 팀이 죽으면 발동 액티브
    DeathEnemy = 10,            //상대가 죽으면 발동 액티브
    TargetMe = 11,              //지어진 스킬에 타겟이 된 순간
    TeamHPLow = 12,             //우리 팀의 총 체력이 x(test변경수치) 이하
    RoundStartBuff = 13,        //라운드 시작시 버프
    TombStone = 14,             //묘비에서 사용하는 스킬발동
    Main_Together = 15,         //메인스킬과 동시에 발동
    TargetNoControl = 16,       //타겟에 CC가 없는 경우
    CoolTime = 17,              //일정 시간을 보유하면 강제 사용(user control)
    TotalDmg = 18,              //일정 데미지 x(test변경수치)가 들어오면 발동
    Main_SkillUp = 19,          //main skill 일정 수치 올리기
    NorAtk = 20,                //일반 공격 시 x% 확률로 발동
    /// <summary>
    /// Numbering jumps from 20 to 30 for raid boss triggers; 21 to 29 are unused.
    /// </summary>
    RaidBossAtkPer = 30,        //레이드 보스 일반공격시 x% 확률 발동 (보스 자동 스킬 테이블 사용)
    RaidBossSkillPer = 31,      //레이드 보스 스킬 사용시 x% 확률 발동 (보스 자동 스킬 테이블 사용)    
    RaidBossReadySkill = 32,    //레이드 보스 특정 조건에서 발동 (보스 자동 스킬 테이블 사용)    
}
