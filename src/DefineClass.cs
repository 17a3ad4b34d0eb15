/*
 * Holds only consts and static fields. Consts are fixed at compile time. The static fields,
 * including arrays, vectors, colors and rotations, are shared values read straight from
 * DefineClass, so assigning one or editing an array element changes it for every later reader.
 */
using UnityEngine;

/// <summary>
/// 게임 전역 상수. 밸런스 수치, UI 색상과 크기, 전투 시간, 다운로드 경로.
/// FreeCompanyBossFreeResetCount 와 FreeCompanyBossResetDia 는 로그인 응답(CmyFreeCnt, CmyPrice)으로 덮어쓴다.
/// </summary>
public class DefineClass
{
	#region 파일 다운로드
	// 다운로드 받은 리소스가 저장되는 폴더.
	public static string FileDownUrl
	{
		// Built on each read from Unity's per-application writable folder, so the path is never
		// stored and follows the platform it runs on.
		get { return Application.persistentDataPath + "/ResData"; }
	}
	#endregion

	#region 유닛
	public const int MAX_UNITLEVEL = 60;
	public const int MAX_UNIT_EVOLUTION_NUM = 6;
	public const int MAX_UNIT_UPGRADE_NUM = 5;
	public const int SUnitPolishingStar = 3;			// 연마가 열리는 진화 단계
	public const int UnitPolishingStatNum = 3;			// 연마 옵션 수

	// 스킬 슬롯(7칸)별 개방 레벨과 최대 레벨
	public static int[] SKILL_OPEN_LV = { 0, 5, 10, 15, 20, 25, 30 };
	/// <summary>
	/// Seven entries, one per skill slot, in the same slot order as SKILL_OPEN_LV.
	/// </summary>
	public static int[] MaxSkillLevel = { 60, 60, 60, 60, 60, 60, 60 };

	// 장비 슬롯(6칸)별 개방 승급 단계
	public static int[] UnLock_EquipUPGRADE = { 0, 0, 1, 2, 3, 4 };

	public const int UNIT_PIECE_BUY_DIA_PRICE = 10;
	public const int UNIT_PIECE_BUY_OTHER_PRICE = 100;
	public const int UNIT_PRICE_BUY_GOLD_PRICE = 10000;
	public const int UNIT_PIECE_SELL_PRICE_SVBELL = 10;
	#endregion

	#region 전투
	public const float CRI_DAMAGE = 1.5f;
	public const float UnitHitCoolTime = 0.5f;			// 피격시 스킬 쿨타임 진행량(초)

	/// <summary>
	/// Time limits in seconds: MAX_REALRAIDBATTLETIME allows 300, while the other limits here allow
	/// 180.
	/// </summary>
	public const float MAX_BATTLETIME = 180f;
	public const float MAX_RaidBATTLETIME = 180f;
	public const float MAX_GUILDBATTLETIME = 180f;
	public const float MAX_REALRAIDBATTLETIME = 300f;
	public const float MAX_ThreeBattleTime = 180f;
	public const float MAX_ThreeBattleAddTime = 60f;
	public const float NEXT_ThreeBattleUnitTime = 5f;
	public const int ThreeBattleRevival_COOL = 10;

	/// <summary>
	/// 100,000,000 fits well inside int, whose limit is about 2.1 billion.
	/// </summary>
	public const int RaidBossHp = 100000000;

	// SkillCommandType 값별 면역 판정 여부(1 = 디버프/컨트롤, 확률 판정)
	public static int[] gSkillTypeHitCheck =
	{
		0, 0, 0, 0, 0, 0, 0, 1, 0, 1,		// 0 ~ 9
		0, 1, 0, 1, 0, 0, 1, 0, 1, 1,		// 10 ~ 19
		1, 1, 1, 1, 1, 1, 1, 1, 1, 1,		// 20 ~ 29
		1, 1, 0, 0, 0, 0, 0, 0, 0, 0,		// 30 ~ 39
		0, 0, 1, 0, 1, 1, 0, 1, 0, 0,		// 40 ~ 49
		0, 0, 0, 0, 0, 0, 0, 0, 0, 1,		// 50 ~ 59
		0, 0, 0, 0, 0, 0, 1, 0, 0, 0,		// 60 ~ 69
		0, 0, 0, 0, 1, 1, 0, 0, 0, 0,		// 70 ~ 79
		1, 0, 0, 0, 0, 0, 0, 1, 1, 0,		// 80 ~ 89
		0, 0, 0, 0, 0, 0, 0, 0,				// 90 ~ 97
	};

	// [파티 인원 - 1, 순서] 의 시작 위치 번호
	public static int[,] gUnitMapPosIndex =
	{
		{ 0, 0, 0, 0, 0 },
		{ 0, 1, 0, 0, 0 },
		{ 0, 1, 2, 0, 0 },
		{ 0, 1, 2, 3, 0 },
		{ 0, 1, 2, 3, 4 },
	};

	/// <summary>
	/// The two positions mirror each other across x = 0, 40 units to either side.
	/// </summary>
	public static Vector3 gGuildBattleHeroPos = new Vector3(-40f, 0f, 0f);
	public static Vector3 gGuildBattleMonPos = new Vector3(40f, 0f, 0f);

	/// <summary>
	/// The start point is 10 units up on y; the end point is the origin.
	/// </summary>
	public static Vector3 gDropStartPos = new Vector3(0f, 10f, 0f);
	public static Vector3 gDropEndPos = Vector3.zero;
	public const float gDropTime = 0.5f;
	#endregion

	#region 데미지 표시
	/// <summary>
	/// EffectManager.set_StateImgEffect adds this to the state text's position, so the text rises
	/// 10 units on y over MarkEffectTime (1.5 s) before the pool turns it off.
	/// </summary>
	public static Vector3 gDamageUpPos = new Vector3(0f, 10f, 0f);
	/// <summary>
	/// Uniform scales built from Vector3.one; for example, gCri_Scale is (1.5, 1.5, 1.5).
	/// </summary>
	public static Vector3 gCri_Scale = Vector3.one * 1.5f;
	public static Vector3 gUnder10_Scale = Vector3.one * 0.8f;
	public static Vector3 gUnder100_Scale = Vector3.one * 0.9f;
	public static Vector3 gFreeCompanyCri = Vector3.one * 2f;
	public static Vector3 gFreeCompnayNormal = Vector3.one * 1.5f;
	public static Color gHealColor = new Color(0.2f, 1f, 0.2f, 1f);
	public static Color gNormalDamageColor = Color.white;
	#endregion

	#region UI
	/// <summary>
	/// Vector3 is a struct, so reading one of these gives a copy: changing the copy leaves the
	/// field alone, while assigning the field changes it for all. ChangeCharacter_Window uses
	/// g0_1Vector as the start scale of its spring animation.
	/// </summary>
	public static Vector3 g0_1Vector = Vector3.one * 0.1f;
	public static Vector3 g0_5Vector = Vector3.one * 0.5f;
	public static Vector3 g0_7Vector = Vector3.one * 0.7f;
	public static Vector3 g0_75Vector = Vector3.one * 0.75f;
	public static Vector3 g0_8Vectro = Vector3.one * 0.8f;
	public static Vector3 g0_9Vectro = Vector3.one * 0.9f;
	/// <summary>
	/// Same value as g0_5Vector, but a separate field, so changing one leaves the other as it is.
	/// </summary>
	public static Vector3 gJJumOVector = Vector3.one * 0.5f;		// 쩜오(0.5)
	public static Vector3 gDoubleVector = Vector3.one * 2f;
	public static Vector3 gUnitIconCirCleScale = Vector3.one * 0.8f;
	public static Vector3 gUIZFrontPos = new Vector3(0f, 0f, -5f);

	/// <summary>
	/// Euler angles in degrees: Rotate180 and Rotate270 turn about y, and RotateReverse turns 180
	/// about z.
	/// </summary>
	public static Quaternion Rotate90 = Quaternion.Euler(90f, 0f, 0f);	// 바닥에 눕힌다
	public static Quaternion Rotate180 = Quaternion.Euler(0f, 180f, 0f);
	public static Quaternion Rotate270 = Quaternion.Euler(0f, 270f, 0f);
	public static Quaternion RotateReverse = Quaternion.Euler(0f, 0f, 180f);

	/// <summary>
	/// Channels run from 0 to 1; DisableColor halves red, green and blue and keeps alpha at 1.
	/// </summary>
	public static Color DisableColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public static Color DisableDungeonColor = new Color(0.4f, 0.4f, 0.4f, 1f);
	public static Color MyBoardColor = new Color(1f, 0.95f, 0.7f, 1f);

	public const float OneSecUpdate = 1f;
	#endregion

	#region 뽑기
	/// <summary>
	/// GACHA_GOLD_MULTI is nine times GACHA_GOLD, and GACHA_DIA_MULTI is nine times GACHA_DIA.
	/// </summary>
	public const int GACHA_GOLD = 10000;
	public const int GACHA_GOLD_MULTI = 90000;
	public const int GACHA_DIA = 300;
	public const int GACHA_DIA_MULTI = 2700;
	public const int GACHA_MAXGAGECOUNT = 10;
	#endregion

	#region 미션, 이벤트
	// 미션 탭별 VIP 포인트
	public static int[] MissionVIPPoint = { 10, 30, 50, 0, 0, 0, 0, 0, 0, 0 };
	public const int GROWEVENT_MAXLEVEL = 60;
	#endregion

	#region 던전
	public const int MAX_ELITENUM = 3;
	public const int MAX_BossRaidNUM = 3;
	public const int Max_DayUserBattleCnt = 5;
	public const int RankCoolTimeGoBell = 10;
	public const int gRankBattle_MINITE = 10;

	/// <summary>
	/// A const could not be assigned at runtime, which is why these two are plain static fields; 1
	/// and 50 hold only until they are assigned.
	/// </summary>
	public static int FreeCompanyBossFreeResetCount = 1;
	public static int FreeCompanyBossResetDia = 50;
	#endregion

	#region 길드
	public const int MAX_GUILD_USERNUM = 30;
	public const int gMax_GuildBattleCount = 3;

	/// <summary>
	/// Hours on a 24-hour clock; the guild battle values are 20 and 22.
	/// </summary>
	public const int GuildBattleStartHour = 20;
	public const int GuildBattleEndHour = 22;

	public const int GUILDRAID_STARTTIME = 12;
	public const int GUILDRAID_ENDTIME = 24;
	public const int GUILDRAID_REWARDWAITMIN = 5;
	public const int GUILDRAID_10BONUS = 10;			// 10명 이상 참여 보너스(%)
	public const int GUILDRAID_15BONUS = 15;			// 15명 이상 참여 보너스(%)

	public const int ENCOURAGE_GOLD = 10000;
	public const int ENCOURAGE_GOLD_WTBELL = 1;
	public const int ENCOURAGE_GOLD_GET_WTBELL = 1;
	public const int ENCOURAGE_GOBELL = 50;
	public const int ENCOURAGE_GOBELL_WTBELL = 5;
	public const int ENCOURAGE_GOBELL_GET_WTBELL = 5;

	// 길드 방어 블랙코인: 전투력 * 시간 * 레벨 구간 비율 / GuildBlackCoinDivValue
	public const float GuildBlackCoinDivValue = 100f;
	/// <summary>
	/// The ratios rise by 0.5 per band, from 1 at the band named 28 to 3.5 at the band named 99.
	/// </summary>
	public const float GuildBlackCoin28DivValue = 1f;
	public const float GuildBlackCoin37DivValue = 1.5f;
	public const float GuildBlackCoin45DivValue = 2f;
	public const float GuildBlackCoin60DivValue = 2.5f;
	public const float GuildBlackCoin75DivValue = 3f;
	public const float GuildBlackCoin99DivValue = 3.5f;
	#endregion
}
