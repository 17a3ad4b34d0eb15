// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): no Play Games service here, so sign-in answers "not signed in".
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform sInstance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (sInstance == null)
					sInstance = new PlayGamesPlatform();
				return sInstance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		/// <summary>Answers false (not signed in) on the next frame.</summary>
		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
				PluginCallbacks.Post(delegate { callback(false); });
		}

		public string GetUserId()
		{
			return "0";
		}

		public void SignOut()
		{
		}

		/// <summary>The achievements screen of Play Games; nothing opens without a signed-in player.</summary>
		public void ShowAchievementsUI()
		{
		}
	}
}
