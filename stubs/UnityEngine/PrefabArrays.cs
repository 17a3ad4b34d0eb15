// Stand-in for the game's missing prefabs (Unity engine side): how many elements some of their serialized arrays hold, where the game's code counts on that number.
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
		};

		internal static int Length(Type declaring, string field)
		{
			int n;
			return s_Lengths.TryGetValue(declaring.Name + "." + field, out n) ? n : Placeholders.PlaceholderArrayLength;
		}
	}
}
