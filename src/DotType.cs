public enum DotType
{
	PoisonDamage = 0,   // 침식
	Difaus,				// 디퓨즈
	Bleeding,			// 출혈
	Fire,				// 화염

	/// <summary>
	/// Max is 4, the number of damage-over-time kinds.
	/// </summary>
	Max
}
