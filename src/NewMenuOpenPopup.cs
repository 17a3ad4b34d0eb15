using UnityEngine;

/// <summary>
/// 팀 레벨이 올라 새 메뉴가 열렸음을 알리는 팝업. popupObj 는 UserMain.check_NewMenuOpen 의 메뉴 번호(1~10)다.
/// 번호마다 OpenIcon_{번호} 그림과, 그 메뉴 화면의 이름(상단 메뉴 제목 UIInfoText)을 보인다.
/// </summary>
public class NewMenuOpenPopup : PopupControl
{
	// 번호별 메뉴 화면: 1 연금술사, 2 가디언, 3 재화 상점, 4 엘바, 5 도전의 탑, 6 길드(20, 지금은 열림 팝업 없음),
	// 7 일일 던전, 8 장비 던전, 9 랭크, 10 네트워크모드
	static readonly UI_InfoType[] OpenMenuType =
	{
		UI_InfoType.TownUI,
		UI_InfoType.InGameFreeCompanyUI_2,
		UI_InfoType.LobbyShopUI,
		UI_InfoType.EvdafenUI,
		UI_InfoType.TimeTowerUI,
		UI_InfoType.GuildMain,
		UI_InfoType.DailyDungeon,
		UI_InfoType.EquipDungeon,
		UI_InfoType.RankBattle_Main,
		UI_InfoType.NetDungeonMainUI,
	};

	public tk2dSprite m_OpenIconSp;

	public TextMesh m_MenuNameText;

	public tk2dUIItem m_OkBtn;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		m_OkBtn.OnClick += TouchOkButton;

		int nOpenMenu = (int)m_pPopupData.popupObj;
		m_OpenIconSp.SetSprite(TextData.FormatText(TextData.OpenIcon, nOpenMenu));
		m_MenuNameText.text = TextData.getUIInfoText((int)OpenMenuType[nOpenMenu - 1]);

		BringIn();
	}
}
