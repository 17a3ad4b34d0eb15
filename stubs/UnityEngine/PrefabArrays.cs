// Stand-in for the game's missing prefabs (Unity engine side): what the game's code counts on in them — the length, element types and objects of some serialized arrays, serialized numbers, button groups, the scripts a prefab carries and the fields it leaves empty.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PrefabArrays
	{
		// "Class.field" → length the prefab gives it; any other array gets Placeholders.PlaceholderArrayLength.
		static readonly Dictionary<string, int> s_Lengths = new Dictionary<string, int>
		{
			{ "UI_UnitList.m_aBtn_Sort", 3 }, { "UI_UnitList.m_aSp_Sort", 3 }, { "UI_UnitList.m_aSp_SortText", 3 }, { "UI_UnitList.m_aSp_SortArrow", 3 },
			{ "UseExpItem_Window.m_aBtn_Sort", 3 }, { "UseExpItem_Window.m_aSp_Sort", 3 }, { "UseExpItem_Window.m_aSp_SortText", 3 }, { "UseExpItem_Window.m_aSp_SortArrow", 3 },
			{ "SoStone_NaviWindow.m_aSkillIcon", 4 }, { "SoStone_NaviWindow.m_aSkillInfoIcon", 4 }, { "SoStone_NaviWindow.m_aSkillTexture", 4 },
			{ "UnitPopup.m_aSkillIcon", 4 }, { "UnitPopup.m_aSkillInfoIcon", 4 }, { "UnitPopup.m_aSkillTexture", 4 },
			{ "UI_UnitMain.m_aEquipment", 6 },
			{ "MissionMainUI.m_AlramIcons", 4 },
			{ "LanguagePopControl.m_LanguageBtns", 10 },
			{ "TownUI.m_TownRoomObjArr", 4 },
			{ "DungeonMapPosData.DungeonObjPos", 9 }, { "DungeonMapPosData.DungeonEffectObjs", 9 },
			{ "PartyCombieInfo.m_info", 4 },
			{ "WorldObj.m_aStageTr", 16 },
		};

		// "Class.field" → the component class of each element, for arrays of a base class whose elements are
		// subclasses (a field initializer's array is replaced by the prefab's, as Unity does).
		static readonly Dictionary<string, string[]> s_Types = new Dictionary<string, string[]>
		{
			{ "UI_UnitMain.m_aTab", new[] { "UI_UnitMainBase", "UI_UnitSkill", "UI_UnitPolishing", "UI_UnitCombieData" } },
		};

		// "Class.field" → a serialized number the prefab sets and the game's code divides or counts by.
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>
		{
			{ "BuffIconUICon.m_nLineFeedCount", 4 },
		};

		// "Class.field" the prefab leaves empty, Class being the prefab's script.
		static readonly HashSet<string> s_Empty = new HashSet<string> { "InGameGuildBattleUI.m_LeftTimeTextMesh" };

		// "Class.field" whose object sits in a group of its own in the prefab (its parent).
		static readonly HashSet<string> s_Grouped = new HashSet<string> { "SetMemberMonUI.SelectBackBtn", "SetMemberMonUI.SelectOkBtn" };

		// Prefab name → the script on it.
		static readonly Dictionary<string, string> s_Scripts = new Dictionary<string, string>
		{
			{ "Chatting_shout", "Chatting_Shout" }, { "Chatting_BlockList", "Chatting_BlockList" },
		};

		internal static bool Empty(Type script, string field) { return s_Empty.Contains(script.Name + "." + field); }

		internal static bool Grouped(Type declaring, string field) { return s_Grouped.Contains(declaring.Name + "." + field); }

		internal static Type Script(string prefab)
		{
			string name;
			return s_Scripts.TryGetValue(prefab, out name) ? FrameLoop.FindTypeByName(name) : null;
		}

		internal static bool Value(Type declaring, string field, out object value)
		{
			return s_Values.TryGetValue(declaring.Name + "." + field, out value);
		}

		internal static int Length(Type declaring, string field)
		{
			int n;
			return s_Lengths.TryGetValue(declaring.Name + "." + field, out n) ? n : Placeholders.PlaceholderArrayLength;
		}

		// "Class.field" → the missing art's 3D objects that the game's ray picks and whose first child it reads: each
		// element has a collider and a child, side by side one unit apart, ten units ahead of its owner (where the map's camera looks).
		static readonly HashSet<string> s_Objects = new HashSet<string> { "DungeonMapPosData.DungeonObjPos" };

		internal static Array Typed(Type declaring, string field, Type arrayType, GameObject owner)
		{
			if (arrayType == typeof(Transform[]) && s_Objects.Contains(declaring.Name + "." + field))
			{
				Transform[] objs = new Transform[Length(declaring, field)];
				for (int i = 0; i < objs.Length; i++)
				{
					GameObject obj = Placeholders.NewChild(owner, field + "[" + i + "]");
					obj.AddComponent<BoxCollider>();
					Placeholders.NewChild(obj, "child");
					objs[i] = obj.transform;
					objs[i].localPosition = new Vector3(i - objs.Length / 2, 0f, 10f);
				}
				return objs;
			}
			string[] names;
			if (!arrayType.IsArray || !s_Types.TryGetValue(declaring.Name + "." + field, out names)) return null;
			Array a = Array.CreateInstance(arrayType.GetElementType(), names.Length);
			for (int i = 0; i < names.Length; i++)
				a.SetValue(Placeholders.NewChild(owner, field + "[" + i + "]").AddComponentInternal(declaring.Assembly.GetType(names[i]), true, true), i);
			return a;
		}
	}
}
