public enum DropItemType
{
	/// <summary>
	/// Not is -1, so an unset field reads as Gold (0) rather than Not.
	/// </summary>
	Not = -1,		//몬스터 드랍 아이템 없음
	Gold = 0,		//골드
	UpgradeMat,		//캐릭터 슬롯 추가용 캐릭터 카드
	EquipMat,		//성급 상승 재료
	Piece,			//조각 상점 전용 재료
	ClrTicket,		//일일 클리어 묶음 티켓
}
