/// <summary>
/// 유닛 게시판 평가 버튼 : Btn 은 새로 누름, BtnOnOff 는 이미 누른 평가를 취소.
/// </summary>
public enum McButtonType
{
	Btn = 0,
	BtnOnOff = 1,
}
