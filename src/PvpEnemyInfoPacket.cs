/// <summary>
/// 상대 유저가 계산한 내 유닛의 체력과 누적 데미지 (실시간 대전).
/// </summary>
public class PvpEnemyInfoPacket
{
	public int uniqueID;
	public int currentHp;
	public int totalDmg;
}
