/// <summary>
/// None (0) and IDLE (1) are distinct values, so testing for one never matches the other.
/// </summary>
public enum AniState
{
	//기본 타입은 None에서 시작하는데 보통 None이 IDLE과 같습니다.
	None = 0,	//캐릭터가 기본 상태
    IDLE,       //캐릭터가 기본 상태
    SPAWN,      //캐릭터 출력시 상태
    ATTACK,     //공격 할때 상태
    HIT,        //맞았을때 상태
    DIE,        //죽었을때 상태
    RUN,        //달릴때 상태
    WIN,        //이겼을때 상태
    KnockDown,  //밀림

	ATTACK2,	//적타입에서 공격2
	None2,		//적에서 기본상태 2

    Move,       //Resources/Ani 폴더의 특정 몬스터 이펙트 에니메이션 명
	MainSkill,	//본 스킬
	/// <summary>
	/// AtkSkill1 to AtkSkill6 are contiguous (13 to 18). For example, AtkSkill3 is 15.
	/// </summary>
	AtkSkill1,	//공격몬스터 스킬1
	AtkSkill2,	//2
	AtkSkill3,	//3
	AtkSkill4,	//4
	AtkSkill5,	//5
	AtkSkill6,	//6
    NATK_WIDE,  //Ani 폴더의 특정몬스터 원격 공격 이펙트
    
    RevivalWait,//부활대기
    Revival,
    DESTROY,
    BossCasting,

	/// <summary>
	/// End is 24, one past BossCasting. New states go above it.
	/// </summary>
	End			//여기까지 적타입 사용
}
