/// <summary>
/// 아이템 테두리 등급. 값이 스프라이트 번호로 쓰인다.
/// </summary>
public enum grade_T
{
	Normal = 0,	//일반
	Magic,		//매직
	Rare,		//레어
	Unique,		//유니크
	Legend,		//전설
	War,		//전쟁 (조각/특수)
}
