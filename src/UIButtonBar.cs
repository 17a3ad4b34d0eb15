/// <summary>
/// 메뉴 버튼. 값은 잠긴 메뉴 안내 문구 KeepOutText 의 번호다.
/// </summary>
public enum UIButtonBar
{
	EncounterButton = 3,	// 엘바
	GuildButton = 4,		// 길드
	TimeButton = 10,		// 도전의 탑
}
