/// <summary>
/// TextData.Unit_AniName 의 인덱스. AniState 와 같은 순서.
/// </summary>
public enum AnimationIndex
{
	NONE = 0,
	IDLE,
	SPAWN,
	ATTACK,
	HIT,
	DIE,
	RUN,
	WIN,
}
