using UnityEngine;

//--------------------------------------------------
// name	: LvUpResult
// func : 캐릭터 레벨 업에 대한 정보
//--------------------------------------------------
public struct LvUpResult
{
	/// <summary>
	/// All fields start at 0. The nBefor fields hold values from before the level-up.
	/// </summary>
	public float LvUpAddExp;	//추가된 경험치

	//각 변경된 결과
	public int nBeforLv;
	public int nBeforAtk;
	public int nBeforHp;
	public int nBeforSkillLv;
	public int nBeforTableID;
	public int nBeforAtkSpd;
}
