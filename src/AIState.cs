/// <summary>
/// AI state values for a unit, from None = 0 through ControIdle at the end.
/// </summary>
public enum AIState
{
	None = 0,
	IDLE,
	SPAWN,
	MOVE,
	HIT,
	ATTACK,
	WAITATTACK,
	SKILL,
	DIE,
	TombStone,
	DESTROY,
	WIN,
	MovePoint,
	Revival,
	ChageMez,
	Fear,
	Zhonya,
	Petrifying,
	SPAWNCheck,
	KnockBack,
	CONTROLPOS,
	ControlHero,
	ControIdle
}
