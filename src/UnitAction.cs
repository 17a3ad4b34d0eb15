/// <summary>
/// 유닛 애니메이션 번호 (TextData.Unit_AniName 의 인덱스).
/// </summary>
public enum UnitAction
{
	None = 0,
	Idle,
	Appearance,
	Attack_1,
	Hit,
	Die,
	Run,
	Victory_2,	//승리모션
	KnockDown,
	Attack_2,
}
