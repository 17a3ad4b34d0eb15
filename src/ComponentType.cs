/// <summary>
/// MoveComponent is 0, so there is no "none" value. An unset field reads as MoveComponent.
/// </summary>
public enum ComponentType
{
	MoveComponent = 0, //무브
	AIComponent,//인공 지능
	AniComponent, //유닛을 출력하고 에니메이션을 보여줌.
	AttackComponent,//전투 컴퍼넌트 :타겟을 공격
	DataComponent, //캐릭터 정보
	/// <summary>
	/// Values are implicit; inserting a kind mid-list renumbers every later one.
	/// </summary>
	SkillComponent, //스킬 컴퍼넌트 : 캐릭터에 SkillSystem존재하면 SkillComponent이 되게함
    BuffControllerComponent, //버프 컨트롤러 컴퍼넌트
	KnockBackComponent, //넉백
	InGameComponent, //인게임에서 캐릭터의 수치를 계산함, 게임에 필요함
	SPAComponent, //SPA컴퍼넌트 : 인게임 SPA바를 컨트롤함
	InterruptComponent, //어그로 시스템 계산하여 인터럽트 '스킬'처리
    StunComponent,  //스턴 상태 변화 처리
    BlindComponent,  //실명 디버프 상태
	InvisibleComponent, //은신 디버프 상태
    MezComponent,       //의혹디버프 상태 ( 헤이트 초기화, 타겟 변경 )
	ImmolComponent, //헤이트 초기화 시키는거
    DamageShildComponent, // 대미지 실드 - 몬스터의 위력 기반 피해 감소 보호막
    UnbeatableComponent,    // 무적 효과
    AntiMagicComponent, // 텍스쳐 얼리기
	DotComponent,		//도트 데미지 도트피 컴퍼넌트
	DotHealComponent,	//도트 힐링 컴퍼넌트
    SilenceComponent,   //침묵 디버프
    ChangeComponent,    //형상이상디버프 
    CopyComponent,      // 복제 컴포넌트
    UndyingComponet, // 불사 버프
    TextureChangeComponent, //대상의 색을 c톤다운시킴
    ReturnDmgComponent,     // 피격 딜 증폭 버프
    AngryComponent,         // 분노
    BossShildComponent,     // 네트워크 보스 실드
    TimeBombComponent,      // 타임폭발 컴포넌트
    ShareShieldComponent,   // 대미지 공유 실드
    DieKnockBackComponent,  // 몬스터 사망 시 캐릭터 넉백
    SatelliteComponet,      // 인공위성
    EnemyKillGiantComponet, // 거인 살해
    TimeSkillComponent,     // 타임스킬
    SpawnComponent, // 스폰x
	/// <summary>
	/// Max is 36, the count of kinds. New kinds go above it so it stays one past the last.
	/// </summary>
	Max
}
