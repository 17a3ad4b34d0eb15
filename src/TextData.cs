/*
 * Holds the game's shared text. It has fixed names for layers, shaders, bones, sprites and
 * resource paths, format strings for UI labels, and one dictionary of localized strings per text
 * category. LoadTextData fills most of those dictionaries from a JSON list, splitting each entry's
 * IDX into a category (upper bits) and a key (low 7 bits). InitTextData empties every dictionary
 * before a fresh load. The story dictionaries are instead filled lazily from local language files
 * by the get_ methods. Most string helpers write into the single static commonStringBuilder and
 * return a fresh string from it, so each call overwrites the previous one's working text.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MiniJSON;

public class TextData
{
	/// <summary>
	/// Public backing field for the debug property, so code can read or set it either directly or
	/// through the property.
	/// </summary>
	public static bool m_debug = false;

	public static bool debug
	{
		get { return m_debug; }
		set { m_debug = value; }
	}

	#region [Fix Data]
	/// <summary>
	/// Although grouped as fixed data, these are ordinary public static fields rather than const or
	/// readonly, so any code can reassign them at runtime.
	/// </summary>
	public static string HERO = "Hero";
	public static string MONSTER = "Monster";
	public static string GROUND = "ground";
	public static string DROPITEM = "DropItem";
	public static string ZeroText = "0";
	public static string NullText = "null";
	public static char UnderLine = '_';

	public static string DefaultLayer = "Default";
	public static string GUILayer = "GUI";
	public static string FocusLayer = "Focus";
	public static string Shadow = "Shadow";
	public static string Damage_Eff = "Damage_Eff";

	/// <summary>
	/// Takes three values, for example (3, 10, 30) formats as "3/10 (30%)".
	/// </summary>
	public static string loadingPercent = "{0}/{1} ({2}%)";
	public static string Loading = "Loading";
	public static string Minus = "-";
	public static string MAXStr = "MAX";

	public static string ResetTimeText = "00:00:00";

	public static string NewLine = "\n";
	public static string DropAni = "Drop";
	/// <summary>
	/// The ASC_ names give the ASCII code of the single character each holds: 92 is a backslash, 60
	/// and 62 are the angle brackets, 110 is the letter n.
	/// </summary>
	public static string ASC_92 = @"\";
	public static string ASC_60 = "<";
	public static string ASC_62 = ">";
	public static string ASC_110 = "n";

	/// <summary>
	/// For example, 5 formats as "X5".
	/// </summary>
	public static string X_Num = "X{0}";
	public static string OverName = "..";

	public static string G_LvPoint = "G.Lv Point : {0}";

	public static string MouseX = "Mouse X";
	public static string MouseY = "Mouse Y";
	#endregion [Fix Data]

	#region [Text Index]
	/// <summary>
	/// Each enum member carries an explicit number, so casting it to int yields that fixed value
	/// (DAY gives 4, SP_MISSION gives 56) rather than its position.
	/// </summary>
	public enum TimeTextIndex { DAY = 4, }
	public enum StatInfoTextIndex { TO_END_TIME_01 = 0, }
	public enum GlovalTextIndex { SEVER_TIME_INFO_01 = 65, }
	public enum ButtonTextName { DUNGEON_ENTER = 26, Title_VIP_ENTER_CNT = 28, }
	public enum ImageTextName { DAY_MISSION = 40, SP_MISSION = 56, }
	// UnitSkillInfoKey 순서와 같다.
	public enum UnitSkillInfo { Power, SkillValueA, SkillValueB, SkillValueC, SkillLevel, SkillValueGreen, SkillCoolTime, }
	#endregion [Text Index]

	#region [Text Dictionary]
	/// <summary>
	/// LoadTextData fills these dictionaries, and their keys are the low 7 bits of each JSON IDX,
	/// so keys fall in 0–127 for non-negative IDX values. WorldStoryText, HeroStoryText,
	/// MovieSmiText and CartoonText are not in its switch; only the get_ methods near the end fill
	/// them.
	/// </summary>
	public static Dictionary<int, string> TimeText = new Dictionary<int, string>();
	public static Dictionary<int, string> PopUpText = new Dictionary<int, string>();
	public static Dictionary<int, string> GlovalText = new Dictionary<int, string>();
	public static Dictionary<int, string> UnitUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> JobTypeText = new Dictionary<int, string>();
	public static Dictionary<int, string> EquipTypeText = new Dictionary<int, string>();
	public static Dictionary<int, string> UnitUpgradeName = new Dictionary<int, string>();
	public static Dictionary<int, string> EquipGradeName = new Dictionary<int, string>();
	public static Dictionary<int, string> StatTypeText = new Dictionary<int, string>();
	public static Dictionary<int, string> StageUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> RankBattleUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> InGameText = new Dictionary<int, string>();
	public static Dictionary<int, string> UserPointText = new Dictionary<int, string>();
	public static Dictionary<int, string> TitleText = new Dictionary<int, string>();
	public static Dictionary<int, string> InventoryText = new Dictionary<int, string>();
	public static Dictionary<int, string> UserInfoText = new Dictionary<int, string>();
	public static Dictionary<int, string> EvdafenText = new Dictionary<int, string>();
	public static Dictionary<int, string> PostUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> ForgeUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> GachaUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> GachaUIReplaceKeyword = new Dictionary<int, string>();
	public static Dictionary<int, string> ChargeUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> ShopUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> KeepOutText = new Dictionary<int, string>();
	public static Dictionary<int, string> TownText = new Dictionary<int, string>();
	public static Dictionary<int, string> ChattingUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> NotificationText = new Dictionary<int, string>();
	public static Dictionary<int, string> CashShopText = new Dictionary<int, string>();
	public static Dictionary<int, string> ShopTypeText = new Dictionary<int, string>();
	public static Dictionary<int, string> EventUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> UserPointInfoText = new Dictionary<int, string>();
	public static Dictionary<int, string> FreeCompanyText = new Dictionary<int, string>();
	public static Dictionary<int, string> ServerStatusText = new Dictionary<int, string>();
	public static Dictionary<int, string> GuildUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> BroUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> TipText = new Dictionary<int, string>();
	public static Dictionary<int, string> PolishingUIText = new Dictionary<int, string>();
	public static Dictionary<int, string> UIInfoText = new Dictionary<int, string>();
	public static Dictionary<int, string> UnitIInfoText = new Dictionary<int, string>();
	public static Dictionary<int, string> RaidText = new Dictionary<int, string>();
	public static Dictionary<int, string> ChattingText = new Dictionary<int, string>();
	public static Dictionary<int, string> LanguageText = new Dictionary<int, string>();
	public static Dictionary<int, string> ClickLobbyText = new Dictionary<int, string>();
	public static Dictionary<int, string> ClickStoryText = new Dictionary<int, string>();
	public static Dictionary<int, string> ClickDungeonText = new Dictionary<int, string>();
	public static Dictionary<int, string> ClickGachaText = new Dictionary<int, string>();
	public static Dictionary<int, string> WorldStoryText = new Dictionary<int, string>();
	public static Dictionary<int, string> HeroStoryText = new Dictionary<int, string>();
	public static Dictionary<int, string> MovieSmiText = new Dictionary<int, string>();
	public static Dictionary<int, string> CartoonText = new Dictionary<int, string>();
	#endregion [Text Dictionary]

	#region [Optimizing StringBuilder text]
	/// <summary>
	/// Shared scratch buffer for every formatting helper here. Each helper sets Length to 0 before
	/// writing and copies the result out with ToString, so a helper's own output is never
	/// overwritten. Two calls must not interleave on different threads, though. The capacity of 32
	/// is only a starting size and the builder grows as needed.
	/// </summary>
	public static StringBuilder commonStringBuilder = new StringBuilder(32);
	#endregion [Optimizing StringBuilder text]

	#region [Optimizing PushAgree text]
	/// <summary>
	/// Three-argument format string whose placeholders take year, month and day values, followed by
	/// a fixed suffix.
	/// </summary>
	public static string PushAgreeBase = "{0}년 {1}월 {2}일\n[가디언 소울]푸시 알림 수신 동의 ";
	public static string PushAgreeOk = "처리되었습니다.";
	public static string PushAgreeNo = "거부되었습니다.";
	#endregion [Optimizing PushAgree text]

	public static string CashWarning = "구매 후 7일이 경과되었거나 우편함에서 상품 수령,\n혹은 사용 시 청약철회가 불가능한 상품입니다.";

	/// <summary>
	/// 전역변수.
	/// </summary>
	public static string[] UnitSkillInfoKey =
	{
		"%d",       //damage
		"%v1",      //value 1
		"%v2",      //value 2
		"%v3",      //value 3
		"%s",       //지속 시간
		"%tv1",     //Tower value 1
		"%c",       //cool ti
	};
	/// <summary>
	/// UI 전용 String 배열.
	/// </summary>
	public static string[] StatInfoText =
	{
		"{0} {1}",							// 0
		"(+{0})",							// 1
		"{0} (Lv.{1})",						// 2
		"{0}%",								// 3
		"+{0}",								// 4
		"-{0}",								// 5
		"x{0}",								// 6
		"{0}{1}",							// 7
		"{0} : {1}",						// 8
		"{0} / {1}",						// 9
		"{0} - {1}",						// 10
		"{0}/{1}",							// 11
		"{0}:{1}",							// 12
		"{0:0#} : {1:0#}",					// 13
		"{0}(+{1})",						// 14
		"{0}_{1}",							// 15
		"Lv.{0}",							// 16
		"{0}. {1}",							// 17 리더십 스킬 순서 텍스트
		"{0}  ~  {1}",						// 18
		"{0:D2}:{1:D2}:{2:D2}",				// 19
		"{0}\n{1}",							// 20
		"{0}\n\n{1}",						// 21
		"({0})",							// 22
		"({0}%)",							// 23
		"{0} <size=24>({1})</size>",		// 24
		"{0}~{1}",							// 25
		"{0:F1}",							// 26
		"{0}% <size=24>({1}%)</size>",		// 27
		"{0:D2}:{1:D2}",					// 28
		"{0:D2} : {1:D2}",					// 29
		"{0}{1}{2}",						// 30
		"{0} ~ {1}",						// 31
		"V{0}",								// 32
		"{0} :  <color=#fff58900>{1}</color>",				// 33	Reward Time용(00:00까지 남은시간 표시)
		"{0} :  <color=#fff58900>{1} ({2:D2} : {3:D2})</color>",	// 34	기간 한정용(종료시간까지 남은 시간)
		"({0}/{1})",				// 35
		"({0} {1})",				// 36
		"{0:F1} {1:F1}",			// 37
		"(+{0:F1})",				// 38
		"{0:D2}",					// 39
		"{0:F1}%",					// 40
		"{0}:",						// 41
		"{0} <color=#fff83500>x{1}</color>",		//42
		"{0} {1:F2}",				//43
		"{0}_{1}_{2}"				// 44
	};
	/// <summary>
	/// Looked up by position, so an entry's index is its meaning and inserting or removing one
	/// shifts every later lookup. Several positions share the same ticket icon name.
	/// </summary>
	public static string[] UserPointSpriteName =
	{
		"CommonIcon_65",			// Stamina
		"CommonIcon_10",			// P_coin
		"CommonIcon_11",			// Chain stone
		"CommonIcon_12",			// Star stone
		"CommonIcon_25",			// Rem stor

		"CommonIcon_SvCo",			// 서버코인
		"CommonIcon_BlkCo",			// 블랙코인
		"CommonIcon_RedCo",			// 레드코인
		"CommonIcon_27",			// ignite
		"CommonIcon_Tickets",		// key 스킬
		"CommonIcon_Tickets",		// key 와드
		"CommonIcon_Tickets",		// key 큐브
		"CommonIcon_Tickets",		// key 헥사
		"CommonIcon_Tickets",		// key 프렐
		"CommonIcon_104",			// 루시아 비전
		"CommonIcon_105",			// 칸 비전
		"CommonIcon_Tickets",		// key 미하일 스크롤
		"CommonIcon_Tickets",		// key 사이드 스킬
		"CommonIcon_Tickets",		// key foregift
		"CommonIcon_Tickets",		// key dia
		"CommonIcon_Tickets",		// key popo
		"CommonIcon_Tickets",		// key sp
		"CommonIcon_Tickets",
		"CommonIcon_102",			// 루시아 비전 겹침
		"CommonIcon_103",			// 칸 비전 겹침
		"Gachya_07",				// 프렐가챠
		"CommonIcon_Tickets",	// key 주사위
	};
	/// <summary>
	/// Standard numeric format that zero-pads to two digits, so 5 becomes "05" and 12 stays "12".
	/// </summary>
	public static string TimeNumFormat = "D2";
	public static string TimeInfoText = "{0}:{1}:{2}";
	/// <summary>
	/// Five placeholders: the first two sit together before a double space, and the last three form
	/// an h:m:s group like TimeInfoText.
	/// </summary>
	public static string TimeInfoTextDay = "{0}{1}  {2}:{3}:{4}";

	public static string LobbyBorderSprite = "Lobby_12";
	public static string UnitBorderSprite = "Lobby_13";
	public static string UserThumbnailSprite = "Lobby_16_{0}";
	public static string LobbyBackOn = "Lobby_66_on";
	public static string LobbyBackOff = "Lobby_66_off";
	public static string _on = "_on";
	public static string _off = "_off";
	public static string LobbyBtnTextNameForm = "Lobby_{0}{1}";
	/// <summary>
	/// Picks the _on or _off suffix from the flag, so (3, true) yields "Lobby_3_on" and (3, false)
	/// yields "Lobby_3_off".
	/// </summary>
	public static string LobbyBtnTextImg(int btnType, bool _bOn)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(LobbyBtnTextNameForm, btnType, (_bOn ? _on : _off));
		return commonStringBuilder.ToString();
	}

	/// <summary>
	/// These are fixed key names, not values, so renaming one breaks lookups of anything already
	/// stored under the old name.
	/// </summary>
	public static string FXSoundKey = "FXOn";
	public static string BGSoundkey = "BGOn";
	public static string ChatTranslatekey = "CTOn";
	public static string CameraKey = "CameraMKey";
	public static string BuyCashEventKey = "BCEvt";

	public static string CountSpForm = "BattleCount_{0}";
	/// <summary>
	/// For example, 3 yields "BattleCount_3".
	/// </summary>
	public static string CountSpPath(int _count)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(CountSpForm, _count);
		return commonStringBuilder.ToString();
	}

	public static string ReadyEffectPathForm = "Effect/Ready/{0}";
	public static string ReadyEffectPath(string _param)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(ReadyEffectPathForm, _param);
		return commonStringBuilder.ToString();
	}

	public static string UIEffectPathForm = "Effect/UI/{0}";
	public static string UIEffectPath(string _sName)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(UIEffectPathForm, _sName);
		return commonStringBuilder.ToString();
	}

	public static string NorHitEffectForm = "Effect/Damage/{0}_N";
	public static string CriHitEffectForm = "Effect/Damage/{0}_C";
	public static string HitEffectForm = "Effect/Damage/{0}";
	/// <summary>
	/// The three base hit names that get a normal or critical suffix in HitEffectPath; any other
	/// name is used as given.
	/// </summary>
	static string[] DamageHitEffectName = { "Hit", "Bow", "Magic", };
	/// <summary>
	/// Chooses between three path shapes. A null or empty name falls back to "Hit" with a suffix,
	/// one of the three base names keeps its name with a suffix, and any other name gets no suffix.
	/// For example (true, "Bow") gives "Effect/Damage/Bow_C", (false, null) gives
	/// "Effect/Damage/Hit_N", and (true, "Slash") gives "Effect/Damage/Slash".
	/// </summary>
	public static string HitEffectPath(bool bCri ,string _sName)
	{
		commonStringBuilder.Length = 0;
		if (string.IsNullOrEmpty(_sName))
		{
			_sName = DamageHitEffectName[0];
			commonStringBuilder.AppendFormat((bCri ? CriHitEffectForm : NorHitEffectForm), _sName);
		}else if(_sName == DamageHitEffectName[0] || _sName == DamageHitEffectName[1] || _sName == DamageHitEffectName[2])
		{
			commonStringBuilder.AppendFormat((bCri ? CriHitEffectForm : NorHitEffectForm), _sName);
		}
		else
		{
			commonStringBuilder.AppendFormat(HitEffectForm, _sName);
		}
		return commonStringBuilder.ToString();
	}

	public static string StateEffectPathForm = "Effect/Status/{0}";
	/// <summary>
	/// Indexed by the integer value of SkillCommandType in StateEffectPath, so entries must stay
	/// aligned with that enum's numbering. A null or empty slot means that command has no status
	/// effect, and several commands share the same effect name.
	/// </summary>
	public static string[] StateEffectName =
	{
		null,
		string.Empty,
		"3_Poison",
		string.Empty,
		string.Empty,
		string.Empty,
		"buff_04",
		"buff_04",
		"buff_04",
		"buff_04_1",

		"buff_04",
		"buff_04_1",
		"buff_02",
		"buff_02_1",
		"buff_03",
		"buff_00",
		"buff_00_1",
		"buff_01",
		"buff_01_1",
		"4_Stun",

		"8_Silence",
		"17_Bind",
		string.Empty,
		"blindness",
		string.Empty,
		string.Empty,
		"Debuff_Fear",
		string.Empty,
		"6_Provocation",
		"betrayal",

		string.Empty,
		"13_Transformation",
		"protective_00",
		"protective_01",
		"protective_02",
		"protective_03",
		"protective_04",
		"protective_05",
		"1_Heal",
		"1_Dot_Heal",

		"2_Revival",
		"1_Heal",
		string.Empty,
		"blood_Heal",
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		"15_BerserkBase",

		string.Empty,
		string.Empty,
		"16_Teleport",
		"buff_00",
		"buff_02",
		string.Empty,
		"56_meddling",
		"57_absorb_buff",
		string.Empty,
		string.Empty,

		string.Empty,
		"Summon",
		string.Empty,
		string.Empty,
		string.Empty,
		"buff_penetration_00",
		"buff_penetration_01",
		"67_reflect_buff",
		string.Empty,
		"buff_00",

		string.Empty,
		"buff_00",
		string.Empty,
		"buff_00_1",
		string.Empty,
		"Ice_Debuff",
		"1_Heal_1",
		string.Empty,
		"Napshiloan_Summon",
		"Clean",

		string.Empty,
		"Summon",
		"skull",
		"Share_Damege_Shild",
		string.Empty,
		"Giant",
		string.Empty,
		"buff_00_1",
		"buff_04_1",
		"buff_01",

		"buff_01",
		"Death_effect",
		"0_Tombstone",
	};
	/// <summary>
	/// Formats whatever name it is given with no null or empty check, unlike the SkillCommandType
	/// overload below.
	/// </summary>
	public static string StateEffectPath(string _sName)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(StateEffectPathForm, _sName);
		return commonStringBuilder.ToString();
	}

	/// <summary>
	/// Returns null both when the enum value lies past the end of StateEffectName and when its slot
	/// is null or empty. Callers must therefore check for null before loading anything.
	/// </summary>
	public static string StateEffectPath(SkillCommandType _type)
	{
		if ((int)_type < StateEffectName.Length)
		{
			if (string.IsNullOrEmpty(StateEffectName[((int)_type)]))
			{
				return null;
			}
			commonStringBuilder.Length = 0;
			commonStringBuilder.AppendFormat(StateEffectPathForm, StateEffectName[((int)_type)]);
			return commonStringBuilder.ToString();
		}
		return null;
	}

	/// <summary>
	/// The one-argument path builders below all follow the same pattern: reset the shared builder,
	/// insert the argument into a fixed folder prefix, and return a new string. For example,
	/// "Spark" gives "Effect/Etc/Spark".
	/// </summary>
	public static string EtcEffectPathForm = "Effect/Etc/{0}";
	public static string EtcEffectPath(string _param)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(EtcEffectPathForm, _param);
		return commonStringBuilder.ToString();
	}

	public static string BuffEffectPathForm = "Effect/BuffEffect/{0}";
	public static string BuffEffectPath(string _param)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(BuffEffectPathForm, _param);
		return commonStringBuilder.ToString();
	}

	public static string ItemGradeSpNameForm = "Item_0{0}";
	/// <summary>
	/// The format already has a literal 0 before the placeholder, so grade 5 yields "Item_05" while
	/// grade 12 yields "Item_012".
	/// </summary>
	public static string ItemGradeSpName(int grade)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(ItemGradeSpNameForm, grade);
		return commonStringBuilder.ToString();
	}

	/// <summary>
	/// Looked up by position. A null slot means no clip name exists for that position, and the last
	/// slot is an empty end entry. Several positions reuse "Idle", so one clip serves more than one
	/// state.
	/// </summary>
	public static string[] Unit_AniName = 
	{
		null,			//none
		"Idle",			//Base
		"Appearance",	//등장
		"Atk1",			//Base Atk
		"Hit",			//피격
		"Die",			//사망
		"Run",			//뛰기
		"Victory",		//승리모션
		"KnockDown",	//넉백
		"Atk2",			//연속공격
		null,			//monster strike
		"Move",			//움직임
		"Skill1",		//스킬
		"Atk_Skill1",	//공격스킬
		"Atk_Skill2",	//공격스킬
		"Atk_Skill3",	//공격스킬
		"Atk_Skill4",	//공격스킬
		"Atk_Skill5",	//공격스킬
		"Atk_Skill6",	//공격스킬
		"NAtkWide",		//광역공격
		"DieIng",		//죽는 모션
		"Revival",		//Fury Revival
		"Idle",			//Idle Circle
		"Idle",			//headUp


		string.Empty,//end string
	};
	public static string UnitLHandBoneName = "Bip001 L Hand";
	public static string UnitRHandBoneName = "Bip001 R Hand";

	public static string UnitSwordBoneName = "Effect_Sword";
	public static string UnitHeadEBoneName = "Head_E";
	public static string ShaderBase = "MatCap Textured Add";
	public static string ShaderUndying = "Undying";
	public static string Shader_Emission_UV_ani_alpha = "_Emission_UV_ani_alpha";
	public static string UnitMainText = "_MainTex";
	public static string UnitTexChangeName = "_MatCap";
	public static string UnitTexBaseName = "Shaders/Shader_Map";
	public static string UnitTexRageName = "Shaders/Shader_Rage";
	public static string UnitTexMonsterName = "Shaders/Shader_Map_ENEMY";
	public static string UnitTexZhonyaName = "Shaders/Shader_GoldMetal";
	public static string UnitMatRockName = "Shaders/RockMaterial";
	public static string UnitTexMonSelName = "Shaders/Shader_Map_ENEMY_02";
	public static string BoxTexName = "Effect/UI/Ani/Box/Tex/Tresure_Box_0";

	/// <summary>
	/// unit 텍스쳐들이 움찔 거리는 얼룩...으로 보이는데 그걸 없에줄 baseColor 텍스쳐
	/// </summary>
	public static string UnitDecoMatName = "Shaders/ch_decal_00";

	/// <summary>
	/// 선택한 캐릭터에게 보이는 OL_HANDLE 텍스쳐
	/// </summary>
	public static string UnitSelectMatName = "Shaders/ch_decal_select";	

	/// <summary>
	/// Asset collection names that TexCollectionAssetName picks from.
	/// </summary>
	public static string UnitAssetName = "Unit";
	public static string UnitMatPathFormat = "UnitMat";
	public static string UnitNullMatPathFormat = "UnitNoneMat";
	public static string EquipPathFormat = "Equip";
	public static string EquipMatPathFormat = "EquipMat";
	public static string EtcItPathFormat = "EtcIt";

	public static string UnitNameAsset = "UnitName_{0}";

	public static string BossIconAsset = "BossUnit";

	/// <summary>
	/// Maps a MoneyType to the asset collection that holds its texture. Mon and SoStn share the
	/// unit collection, and PmtMtr depends on _isEquip. Any MoneyType not listed returns null, so
	/// callers must handle null.
	/// </summary>
	public static string TexCollectionAssetName(MoneyType _type, bool _isEquip)
	{
		switch (_type)
		{
			case MoneyType.Mon:
			case MoneyType.SoStn:	return UnitAssetName;
			case MoneyType.PmtMtr:	return _isEquip == true ? UnitMatPathFormat : UnitNullMatPathFormat;
			case MoneyType.Equip:	return EquipPathFormat;
			case MoneyType.UpMtr:	return EquipMatPathFormat;
			case MoneyType.EtcIt:   return EtcItPathFormat;
		}
		return null;
	}

	/// <summary>
	/// Path formats for TextureAssetPath, each taking a table ID; for example SkTex with ID 12
	/// gives "Skill/SK_12".
	/// </summary>
	public static string SkillPathFormat = "Skill/SK_{0}";
	public static string LoadingPathFromat = "Loading/L_{0}";
	public static string WorldBackPathFromat = "WorldMapBack/WMB_{0}";
	public static string CartoonBackPathFormat = "CartoonStory/CartoonStory_{0}";
	public static string LevelPackagePathFormat = "Event/LevelPackage_{0}";

	/// <summary>
	/// Static field that keeps the last format chosen by TextureAssetPath between calls.
	/// </summary>
	public static string TextureAssetStr = string.Empty;
	/// <summary>
	/// Only the five listed MoneyType values set TextureAssetStr. For any other type the switch
	/// leaves the field unchanged, so the ID is formatted with whatever format the previous call
	/// chose.
	/// </summary>
	public static string TextureAssetPath(MoneyType _type, int _tableID)
	{
		switch (_type)
		{
			case MoneyType.SkTex:			TextureAssetStr = SkillPathFormat; break;
			case MoneyType.Loading:			TextureAssetStr = LoadingPathFromat; break;
			case MoneyType.WorldMapTex:		TextureAssetStr = WorldBackPathFromat; break;
			case MoneyType.CartoonTex:
				TextureAssetStr = CartoonBackPathFormat; 
				break;
			case MoneyType.LevelPackageTex: TextureAssetStr = LevelPackagePathFormat; break;
		}
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(TextureAssetStr, _tableID);
		return commonStringBuilder.ToString();
	}

	/// <summary>
	/// Sprite name formats with one placeholder each, suited to getSpriteName or FormatText. For
	/// example, ButtonText_On with 3 gives "ButtonText_3_on".
	/// </summary>
	public static string ButtonText = "ButtonText_{0}";
	public static string NetDungeon = "NetDungeon_{0}";
	public static string ButtonText_on = "ButtonText_on";
	public static string ButtonText_off = "ButtonText_off";
	public static string ButtonText_On = "ButtonText_{0}_on";
	public static string ButtonText_Off = "ButtonText_{0}_off";
	public static string ButtonText_StageE_Off = "ButtonText_StageE{0}_off";
	public static string ButtonText_JobTypeOn = "ButtonText_JobType{0}_on";
	public static string ButtonText_JobTypeOff = "ButtonText_JobType{0}_off";
	public static string ImageText = "ImageText_{0}";

	public static string CommonIcon = "CommonIcon_{0}";
	public static string LobbyShop = "LobbyShop_{0}";

	public static string StateText = "StateText_{0}";

	public static string Storymode = "Storymode_{0}";

	public static string RankBattle = "RankBattle_{0}";

	public static string CommonBG = "CommonBG_{0}";
	public static string CommonButton = "CommonButton_{0}";
	public static string CommonButtonOn = "CommonButton_{0}_on";
	public static string CommonButtonOff = "CommonButton_{0}_off";
	public static string Star = "Star_{0}";
	public static string Hero_nametag = "Hero_nametag_{0}";
	public static string Hero_thumbnail = "Hero_thumbnail_{0}";
	public static string Hero_viewBG = "Hero_viewBG_{0}";
	public static string PlusNum = "PlusNum_{0}";
	public static string Item = "Item_{0}";
	public static string ItemBack = "Item_{0}_back";
	public static string Item_Piece = "Item_Piece_{0}";
	public static string TapIDX = "Tap_{0}";
	public static string TapSkill = "TapSkill{0}";
	public static string TownImg = "Lab_Bg_0{0}";

	/// <summary>
	/// These names have no placeholder and are used as they stand.
	/// </summary>
	public static string CommonButton_nOn = "CommonButton_nOn";
    public static string CommonButton_nOff = "CommonButton_nOff";
    public static string CommonButton_eOn = "CommonButton_eOn";
    public static string CommonButton_eOff = "CommonButton_eOff";
    public static string CommonButton_Disable = "CommonButton_Disable";
    public static string CommonButton_02_off = "CommonButton_02_off";
    public static string CommonButton_02_on = "CommonButton_02_on";

    public static string ButtonText_sort_on = "ButtonText_sort{0}_on";
    public static string ButtonText_sort_off = "ButtonText_sort{0}_off";
    public static string CommonBG_sorting = "CommonBG_sorting_{0}";

    public static string ButtonText_Inven_on = "ButtonText_Inven{0}_on";
    public static string ButtonText_Inven_off = "ButtonText_Inven{0}_off";

    public static string DungeonMain = "DungeonMain_{0}";
    public static string DungeonMain_off = "DungeonMain_off";
    public static string DungeonMain_on = "DungeonMain_on";
    public static string Dungeon = "Dungeon_{0}";

    public static string CombieIcon = "PC_{0}";

    public static string OpenIcon = "OpenIcon_{0}";

    public static string EventText = "EventText_{0}";
    public static string EvtBanner = "EvtBanner_{0}";

    public static string HeroBoard_on = "Hero_board_{0}_on";
    public static string HeroBoard_off = "Hero_board_{0}_off";

    public static string Hero_thumbnail_Enemy = "Hero_thumbnail_Enemy";
    public static string Hero_thumbnail_EnemyBack = "Hero_thumbnail_EnemyBack";

    public static string JobTypeIcon = "JobType_{0}";

    public static string CartoonStory = "CartoonStory_{0}";

    public static string CommonIcon_cursor01 = "CommonIcon_cursor01";

	/// <summary>
	/// Passes exactly one argument, so a format containing a {1} or higher placeholder throws
	/// FormatException.
	/// </summary>
	public static string getSpriteName(string _baseText, object param)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(_baseText, param);
		return commonStringBuilder.ToString();
	}

	/// <summary>
	/// Same result as getSpriteName, but built with string.Format and without the shared builder,
	/// so it does not disturb commonStringBuilder.
	/// </summary>
	public static string getSpriteNameTest(string _baseText, object param)
	{
		return string.Format(_baseText, param);
	}

	/// <summary>
	/// The array order is the contract: getMissionReplaceIDX returns a position here, and the
	/// switch in getMissionText uses those same numbers.
	/// </summary>
	public static string[] MissionReplaceText =
	{
		"%d",           //SkillReq.slay_count , SkillCommandType.stealSP
		"%PmtRareNm",	//SkillReq.upgrade
		"%EquiGrdNm",	//SkillReq.awake_unit
		"%KdmIdx",      //SkillReq.clearStage
		"%Idx",		    //SkillReq.activeHero
		"%RkCls",       //SkillReq.rankClass
		"%f"
	};

	/// <summary>
	/// Returns the first token found in array order, or -1 if none is found. A text with both
	/// "%KdmIdx" and "%Idx" returns 3, because index 3 is checked before 4; that is why case 3 in
	/// getMissionText replaces both tokens. A null _txt throws on Contains.
	/// </summary>
	public static int getMissionReplaceIDX(string _txt)
	{
		for (int a = 0; a < MissionReplaceText.Length; a++)
		{
			if (_txt.Contains(MissionReplaceText[a]))
				return a;
		}
		return -1;
	}

	/// <summary>
	/// Replaces the token chosen by nReplaceIdx with a value derived from _nNum, and returns _str
	/// unchanged for -1, 4 or any index without a case. Cases 1 and 2 index dictionaries directly,
	/// so a missing key throws KeyNotFoundException.
	/// </summary>
	public static string getMissionText(string _str, int nReplaceIdx, int _nNum)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.Append(_str);
		int nReal = (_nNum);
		switch (nReplaceIdx)
		{
			case 0:
			case 6:
				commonStringBuilder.Replace(MissionReplaceText[nReplaceIdx], nReal.ToString());
				break;
			case 1:
				commonStringBuilder.Replace(MissionReplaceText[nReplaceIdx], UnitUpgradeName[nReal]);
				break;
			case 2:
				commonStringBuilder.Replace(MissionReplaceText[nReplaceIdx], EquipGradeName[nReal]);
				break;
            case 3:				
                // _nNum packs three fields: bits 12 and up, bits 6–11, and bits 0–5. For example,
                // 4419 = 1·4096 + 5·64 + 3 gives nClear 1, nNormal 5 and nHard 3. The second and
                // third values fill "%KdmIdx" and "%Idx" respectively.
                int nClear = _nNum >> 12;
                int nNormal = (_nNum - (nClear << 12)) >> 6;
                int nHard = _nNum - (nClear << 12) - (nNormal << 6);
                commonStringBuilder.Replace(MissionReplaceText[3], nNormal.ToString());
                commonStringBuilder.Replace(MissionReplaceText[4], nHard.ToString());
				break;
			case 5:
				// The rank class text comes from RankBattleManager's singleton, so that instance
				// must already exist when this case runs.
				commonStringBuilder.Replace(MissionReplaceText[nReplaceIdx], RankBattleManager.instance.getRankClassUIStr(nReal));
				break;
		}
		return commonStringBuilder.ToString();
	}

	/// <summary>
	/// A single-character class, so any one listed symbol anywhere in the text counts as a match.
	/// It also covers the Hangul compatibility jamo block U+3130–U+318F, which includes lone
	/// consonants and vowels.
	/// </summary>
	private static string specialStr = "[ㄱ-ㅎ~!@\\#$%^&*\\()\\=+|\\\\/:;?\"<>'\\u3130-\\u318f]"; // 닉네임이나 포지션 명, 길드명 등에 이용 불가능한 특수 문자 및 단어 목록

	public static bool CheckingSpecialText(string txt)
	{
		// A new Regex is built on every call and nothing is cached.
		Regex rx = new Regex(specialStr);
		return rx.IsMatch(txt);
	}

	/// <summary>
	/// Computes a display width from the UTF-8 bytes. Each printable ASCII byte (32–126) counts 1
	/// and advances one byte. Any other byte, including control characters such as newline, counts
	/// 2 and advances three bytes. For example, "ab" followed by one Hangul syllable is 5 bytes and
	/// yields 1 + 1 + 2 = 4.
	/// </summary>
	public static int getByteString(string str)
	{
		byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(str);

		int strPos = 0;
		int count = 0;
		int lenth = utf8Bytes.Length;
		while (strPos < lenth)
		{
			int nasciicode = utf8Bytes[strPos];
			if (nasciicode >= 32 && nasciicode <= 126)
			{
				++strPos;
				++count;
			}
			else
			{
				// Jumping three bytes matches the length of a UTF-8 sequence for Hangul syllables.
				// A sequence of another length moves the position to a different byte, and that
				// byte is then read as if a character started there.
				strPos += 3;
				count += 2;
			}
		}

		return count;
	}


	// 닉네임 설정 가능 조건 체크
	public static bool checkUserNickStr(string _text)
	{
		// Null or empty input gives len 0 and so the too-short message. Length counts UTF-16
		// chars, not the width from getByteString, so valid names are 2 to 9 chars. The first
		// failing rule builds the alert text; StatInfoText[21] joins two TitleText entries with a
		// blank line. An alert is shown only if text was built, and the method returns true only
		// when the builder stayed empty.
		int len = 0;
		if (!string.IsNullOrEmpty(_text))
		{
			len = _text.Length;
		}
		commonStringBuilder.Length = 0;
		if (len < 2)
		{
			commonStringBuilder.AppendFormat(StatInfoText[21], TitleText[10], TitleText[11]);
		}
		else if (len > 9)
		{
			commonStringBuilder.AppendFormat(StatInfoText[21], TitleText[9], TitleText[11]);
		}
		else if (CheckingSpecialText(_text))
		{
			commonStringBuilder.Append(TitleText[7]);
		}
		if (commonStringBuilder.Length > 0)
		{
			PopUpManager.instance.addAlertPopDialog(commonStringBuilder.ToString());
		}

		return commonStringBuilder.Length == 0;
	}

	/// <summary>
	/// The three overloads differ only in argument count. Each resets the shared builder, so the
	/// result of one call must be kept as the returned string, not read back from the builder.
	/// </summary>
	public static string FormatText(string _format, object _obj1)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(_format, _obj1);
		return commonStringBuilder.ToString();
	}
	public static string FormatText(string _format, object _obj1, object _obj2)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(_format, _obj1, _obj2);
		return commonStringBuilder.ToString();
	}
	public static string FormatText(string _format, object _obj1, object _obj2, object _obj3)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(_format, _obj1, _obj2, _obj3);
		return commonStringBuilder.ToString();
	}

	/// <summary>
	/// Returns null for an unknown key instead of throwing the KeyNotFoundException that direct
	/// indexing would raise.
	/// </summary>
	public static string getUIInfoText(int _type)
	{
		if(UIInfoText.ContainsKey(_type))
		{
			return UIInfoText[_type];
		}
		return null;
	}

	/// <summary>
	/// Unity rich-text color tag; for example, Red("A") yields
	/// "&lt;color=#ff0000ff&gt;A&lt;/color&gt;".
	/// </summary>
	private static string ColorForm = "<color=#{0}>{1}</color>";
	private static string RedColor = "ff0000ff";
	private static string YellowColor = "ffff00ff";
	private static string GreenColor = "00ff00ff";
	private static string BlueColor = "0000ffff";
	private static string ColorText(string _color, string _text)
	{
		commonStringBuilder.Length = 0;
		commonStringBuilder.AppendFormat(ColorForm, _color, _text);
		return commonStringBuilder.ToString();
	}
	public static string Red(string _text)
	{
		return ColorText(RedColor, _text);
	}
	public static string Yellow(string _text)
	{
		return ColorText(YellowColor, _text);
	}
	public static string Green(string _text)
	{
		return ColorText(GreenColor, _text);
	}
	public static string Blue(string _text)
	{
		return ColorText(BlueColor, _text);
	}

	/// <summary>
	/// These UI color wrappers work like the basic ones above but with different hex values; each
	/// goes through ColorText and the shared builder.
	/// </summary>
	private static string UI_GreenColor = "3ce600ff";
	private static string UI_YellowColor = "fff835";
	private static string UI_GrayColor = "635f5dff";
	private static string UI_RedColor = "c80000ff";
	private static string UI_Red2Color = "ff0000ff";
	private static string UI_OrangeColor = "ffbd0100";
	public static string UI_Green(string _text)
	{
		return ColorText(UI_GreenColor, _text);
	}
	public static string UI_Yellow(string _text)
	{
		return ColorText(UI_YellowColor, _text);
	}
	public static string UI_Gray(string _text)
	{
		return ColorText(UI_GrayColor, _text);
	}
	public static string UI_Red(string _text)
	{
		return ColorText(UI_RedColor, _text);
	}
	
	public static string UI_Red2(string _text)
	{
		return ColorText(UI_Red2Color, _text);
	}
	public static string UI_Orange(string _text)
	{
		return ColorText(UI_OrangeColor, _text);
	}
	

	/// <summary>
	/// Merges downloaded entries into the dictionaries without clearing them first, so keys missing
	/// from the download keep their earlier text.
	/// </summary>
	public static void addDownLoadText(string _text)
	{
		LoadTextData(_text);
	}

	/// <summary>
	/// Empties every text dictionary, including the story ones. The next get_worldStory,
	/// get_heroStory or get_moviewSmi call therefore reloads its file from local text.
	/// </summary>
	public static void InitTextData()
	{
		TimeText.Clear();
		PopUpText.Clear();
		GlovalText.Clear();
		UnitUIText.Clear();
		JobTypeText.Clear();
		EquipTypeText.Clear();
		UnitUpgradeName.Clear();
		EquipGradeName.Clear();
		StatTypeText.Clear();
		StageUIText.Clear();
		RankBattleUIText.Clear();
		InGameText.Clear();
		UserPointText.Clear();
		TitleText.Clear();
		InventoryText.Clear();
		UserInfoText.Clear();
		EvdafenText.Clear();
		PostUIText.Clear();
		ForgeUIText.Clear();
		GachaUIText.Clear();
		GachaUIReplaceKeyword.Clear();
		ChargeUIText.Clear();
		ShopUIText.Clear();
		KeepOutText.Clear();
		TownText.Clear();
		ChattingUIText.Clear();
		NotificationText.Clear();
		CashShopText.Clear();
		ShopTypeText.Clear();
		EventUIText.Clear();
		UserPointInfoText.Clear();
		FreeCompanyText.Clear();
		ServerStatusText.Clear();
		GuildUIText.Clear();
		BroUIText.Clear();
		TipText.Clear();
		PolishingUIText.Clear();
		UIInfoText.Clear();
		UnitIInfoText.Clear();
		RaidText.Clear();
		ChattingText.Clear();
		LanguageText.Clear();
		ClickLobbyText.Clear();
		ClickStoryText.Clear();
		ClickDungeonText.Clear();
		ClickGachaText.Clear();
		MovieSmiText.Clear();
		WorldStoryText.Clear();
		HeroStoryText.Clear();
		CartoonText.Clear();
	}

	#region [Data Parsing Methode]
	/// <summary>
	/// Expects a JSON array of objects, each with an IDX and a Text field. When parsing yields null
	/// nothing changes, and any element that is not an object makes the cast throw.
	/// </summary>
	public static void LoadTextData(string _text)
	{
		List<System.Object> jList = (List<System.Object>)Json.Deserialize(_text);
		if (jList != null)
		{
			int nTmp = 0;
			int nIdx = 0;
			TextType textType = TextType.MAX;
			for (int a = 0; a < jList.Count; a++)
			{
				Dictionary<string, System.Object> jData = (Dictionary<string, System.Object>)jList[a];
				// Convert.ToInt32 accepts whatever boxed numeric type the parser produced for the
				// number.
				nTmp = Convert.ToInt32(jData[JsonKey.IDX]);
				// The upper bits choose the category and the low 7 bits are the key. For example,
				// IDX 449 = 3·128 + 65 selects TextType value 3 and key 65.
				textType = (TextType)(nTmp >> 7);
				nIdx = nTmp - ((int)textType << 7);
				Dictionary<int, string> nowTextDic = null;
				switch (textType)
				{
					case TextType.TimeText:				nowTextDic = TimeText;				break;
					case TextType.GlovalText:			nowTextDic = GlovalText;			break;
					case TextType.PopUpText:			nowTextDic = PopUpText;				break;
					case TextType.UnitUIText:			nowTextDic = UnitUIText;			break;
					case TextType.JobTypeText:			nowTextDic = JobTypeText;			break;
					case TextType.EquipTypeText:		nowTextDic = EquipTypeText;			break;
					case TextType.UnitUpgradeName:		nowTextDic = UnitUpgradeName;		break;
					case TextType.EquipGradeName:		nowTextDic = EquipGradeName;		break;
					case TextType.StatTypeText:			nowTextDic = StatTypeText;			break;
					case TextType.StageUIText:			nowTextDic = StageUIText;			break;
					case TextType.RankBattleUIText:		nowTextDic = RankBattleUIText;		break;
					case TextType.InGameText:			nowTextDic = InGameText;			break;
					case TextType.UserPointText:		nowTextDic = UserPointText;			break;
					case TextType.TitleText:			nowTextDic = TitleText;				break;
					case TextType.InventoryText:		nowTextDic = InventoryText;			break;
					case TextType.UserInfoText:			nowTextDic = UserInfoText;			break;
					case TextType.EvdafenText:				nowTextDic = EvdafenText;				break;
					case TextType.PostUIText:			nowTextDic = PostUIText;			break;
					case TextType.ForgeUIText:			nowTextDic = ForgeUIText;			break;
					case TextType.GachaUIText:			nowTextDic = GachaUIText;			break;
					case TextType.GachaUIReplaceKeyword: nowTextDic = GachaUIReplaceKeyword; break;
					case TextType.ChargeUIText:			nowTextDic = ChargeUIText;			break;
					case TextType.ShopUIText:			nowTextDic = ShopUIText;			break;
					case TextType.KeepOutText:			nowTextDic = KeepOutText;			break;
					case TextType.TownText:				nowTextDic = TownText;				break;
					case TextType.ChattingUIText:		nowTextDic = ChattingUIText;		break;
					case TextType.NotificationText:		nowTextDic = NotificationText;		break;
					case TextType.CashShopText:			nowTextDic = CashShopText;			break;
					case TextType.ShopTypeText:			nowTextDic = ShopTypeText;			break;
					case TextType.EventUIText:			nowTextDic = EventUIText;			break;
					case TextType.UserPointInfoText:	nowTextDic = UserPointInfoText;		break;
					case TextType.FreeCompanyText:		nowTextDic = FreeCompanyText;		break;
					case TextType.ServerStatusText:		nowTextDic = ServerStatusText;		break;
					case TextType.GuildUIText:			nowTextDic = GuildUIText;			break;
					case TextType.BroUIText:			nowTextDic = BroUIText;				break;
					case TextType.TipText:				nowTextDic = TipText;				break;
					case TextType.PolishingUIText:		nowTextDic = PolishingUIText;		break;
					case TextType.UIInfoText:			nowTextDic = UIInfoText;			break;
					case TextType.UnitIInfoText:		nowTextDic = UnitIInfoText;			break;
					case TextType.RaidText:				nowTextDic = RaidText;				break;
					case TextType.ChattingText:			nowTextDic = ChattingText;			break;
					case TextType.LanguageText:			nowTextDic = LanguageText;			break;
					case TextType.ClickLobbyText:		nowTextDic = ClickLobbyText;		break;
					case TextType.ClickStoryText:		nowTextDic = ClickStoryText;		break;
					case TextType.ClickDungeonText:		nowTextDic = ClickDungeonText;		break;
					case TextType.ClickGachaText:		nowTextDic = ClickGachaText;		break;					
				}
				// Categories without a case here, such as the story texts or MAX, leave nowTextDic
				// null, so their entries are dropped.
				if (nowTextDic != null)
				{
					// An IDX that repeats, within one load or across loads, overwrites the earlier
					// text instead of throwing.
					if (nowTextDic.ContainsKey(nIdx))
					{
						nowTextDic[nIdx] = jData[JsonKey.Text].ToString();
					}
					else
					{
						nowTextDic.Add(nIdx, jData[JsonKey.Text].ToString());
					}
				}
			}
		}
	}
	#endregion [Data Parsing Methode]

	

	#region [For StroyScene]
	// 월드스토리 로드 안됬을 시 강제 로드
	public static string get_worldStory(int _nIdx)
	{
		// Loads only while the dictionary is empty, so a file that yields no entries is read again
		// on every call.
		if (WorldStoryText.Count == 0)
		{
			// Reads the WorldStory file for the current supportLanguage from Main's singleton and
			// parses it as a JSON list of IDX/Text objects.
			List<System.Object> jList = (List<System.Object>)Json.Deserialize(ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "WorldStory"));
			if (jList != null)
			{
				Dictionary<string, System.Object> jData = null;
				for (int a = 0; a < jList.Count; a++)
				{
					jData = (Dictionary<string, System.Object>)jList[a];
					// Dictionary.Add throws ArgumentException on a duplicate IDX. Unlike
					// LoadTextData, this key is the full IDX with no bit split.
					WorldStoryText.Add(JsonDecode.toInt(JsonKey.IDX, jData), JsonDecode.toString(JsonKey.Text, jData));
				}
			}
		}

		if (WorldStoryText.ContainsKey(_nIdx))
		{
			return WorldStoryText[_nIdx];
		}

		// A missing index returns an empty string, not null.
		return string.Empty;
	}
	/// <summary>
	/// Same lazy-load-then-look-up pattern as get_worldStory, reading the MovieSmi file into
	/// MovieSmiText.
	/// </summary>
	public static string get_moviewSmi(int _nIdx)
	{
		if (MovieSmiText.Count == 0)
		{
			List<System.Object> jList = (List<System.Object>)Json.Deserialize(ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "MovieSmi"));
			if (jList != null)
			{
				Dictionary<string, System.Object> jData = null;
				for (int a = 0; a < jList.Count; a++)
				{
					jData = (Dictionary<string, System.Object>)jList[a];
					MovieSmiText.Add(JsonDecode.toInt(JsonKey.IDX, jData), JsonDecode.toString(JsonKey.Text, jData));
				}
			}
		}

		if (MovieSmiText.ContainsKey(_nIdx))
		{
			return MovieSmiText[_nIdx];
		}

		return string.Empty;
	}
	// 이전 캐릭 선택창 로드가 안됬을 시 강제 로드
	public static string get_heroStory(int _nIdx)
	{
		// Same lazy pattern again for the HeroStory file, and a missing index also yields an empty
		// string.
		if (HeroStoryText.Count == 0)
		{
			List<System.Object> jList = (List<System.Object>)Json.Deserialize(ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "HeroStory"));
			if (jList != null)
			{
				Dictionary<string, System.Object> jData = null;
				for (int a = 0; a < jList.Count; a++)
				{
					jData = (Dictionary<string, System.Object>)jList[a];
					HeroStoryText.Add(JsonDecode.toInt(JsonKey.IDX, jData), JsonDecode.toString(JsonKey.Text, jData));
				}
			}
		}
		
		if (HeroStoryText.ContainsKey(_nIdx))
		{
			return HeroStoryText[_nIdx];
		}

		return string.Empty;
	}
	/// <summary>
	/// Unlike the other story loaders, this one clears CartoonText and rereads the file on every
	/// call. It keeps only the entries whose world matches _nWorld and returns nothing, so callers
	/// read CartoonText afterwards.
	/// </summary>
	public static void get_CartoonStroy(int _nWorld)
	{
		CartoonText.Clear();

		List<System.Object> jList = (List<System.Object>)Json.Deserialize(ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "CartoonStory"));
		if (jList != null)
		{
			Dictionary<string, System.Object> jData = null;
			for (int a = 0; a < jList.Count; a++)
			{
				jData = (Dictionary<string, System.Object>)jList[a];
				int nIdx = JsonDecode.toInt(JsonKey.IDX, jData);
				// The world is the bits above the low 7 and the key is the low 7 bits. For
				// example, IDX 260 = 2·128 + 4 is stored under key 4 only when _nWorld is 2.
				int nWoldIdx = nIdx >> 7;
				int nBackIdx = nIdx - (nWoldIdx << 7);
				if (_nWorld == nWoldIdx)
				{
					CartoonText.Add(nBackIdx , JsonDecode.toString(JsonKey.Text, jData));
				}
			}
		}
	}
	#endregion [For StroyScene]




}
