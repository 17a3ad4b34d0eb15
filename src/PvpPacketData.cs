using UnityEngine;

/// <summary>
/// 실시간 대전 유닛 상태. 소환수(ownerType 2)와 복제 유닛(ownerType 1)은 주인 정보와 함께 온다.
/// </summary>
public class PvpPacketData : RaidPacketData
{
	public int ownerUniqueID;
	public int ownerType;
	public int summonTableID;
	public int summonLv;
	public byte copyPer;
	public int copySec;
}
