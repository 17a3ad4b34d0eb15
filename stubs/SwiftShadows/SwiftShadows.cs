// Stand-in for the Swift Shadows plug-in (LostPolygon.SwiftShadows): blob shadows that register with the shadow manager; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace LostPolygon.SwiftShadows
{
	public class SwiftShadow : MonoBehaviour
	{
		void OnEnable()
		{
			ShadowManager.Instance.RegisterShadow(this);
		}

		void OnDisable()
		{
			UnregisterShadow();
		}

		public void UnregisterShadow()
		{
			if (ShadowManager.HasInstance)
				ShadowManager.Instance.UnregisterShadow(this);
		}
	}

	public class ShadowManager : MonoBehaviour
	{
		static ShadowManager instance;

		readonly List<SwiftShadow> m_Shadows = new List<SwiftShadow>();

		public static ShadowManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("_ShadowManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<ShadowManager>();
				}
				return instance;
			}
		}

		internal static bool HasInstance
		{
			get { return instance != null; }
		}

		public int ShadowCount
		{
			get { return m_Shadows.Count; }
		}

		public void RegisterShadow(SwiftShadow shadow)
		{
			if (!m_Shadows.Contains(shadow))
				m_Shadows.Add(shadow);
		}

		public void UnregisterShadow(SwiftShadow shadow)
		{
			m_Shadows.Remove(shadow);
		}

		/// <summary>Forgets every registered shadow.</summary>
		public void Clear()
		{
			m_Shadows.Clear();
		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}
	}
}
