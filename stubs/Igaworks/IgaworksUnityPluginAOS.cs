// Stand-in for the IGAWorks Android plug-in (IgaworksUnityAOS.IgaworksUnityPluginAOS: Adbrix, LiveOps): records each call in Calls and sends nothing.
using System.Collections.Generic;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		/// <summary>Every call made, as "Part.method(arguments)", oldest first.</summary>
		public static readonly List<string> Calls = new List<string>();

		/// <summary>
		/// A null argument joins as empty text, so setUserId(null) is recorded as
		/// "Common.setUserId()"; the list is the only trace any call leaves.
		/// </summary>
		static void Record(string call)
		{
			lock (Calls)
				Calls.Add(call);
		}

		public enum AndroidNotificationPriority
		{
			PRIORITY_MIN,
			PRIORITY_LOW,
			PRIORITY_DEFAULT,
			PRIORITY_HIGH,
			PRIORITY_MAX,
		}

		public enum AndroidNotificationVisibility
		{
			VISIBILITY_SECRET,
			VISIBILITY_PRIVATE,
			VISIBILITY_PUBLIC,
		}

		public static void InitPlugin()
		{
			Record("InitPlugin()");
		}

		public static class Common
		{
			public static void startApplication()
			{
				Record("Common.startApplication()");
			}

			public static void startSession()
			{
				Record("Common.startSession()");
			}

			public static void endSession()
			{
				Record("Common.endSession()");
			}

			public static void setUserId(string userId)
			{
				Record("Common.setUserId(" + userId + ")");
			}
		}

		public static class Adbrix
		{
			public static void buy(string activityName)
			{
				Record("Adbrix.buy(" + activityName + ")");
			}

			public static void retention(string activityName, string subActivityName)
			{
				Record("Adbrix.retention(" + activityName + ", " + subActivityName + ")");
			}
		}

		public static class LiveOps
		{
			public static void initialize()
			{
				Record("LiveOps.initialize()");
			}

			public static void resume()
			{
				Record("LiveOps.resume()");
			}

			public static void enableService(bool enable)
			{
				Record("LiveOps.enableService(" + enable + ")");
			}

			public static void setNotificationIconStyle(string smallIcon, string largeIcon, string color)
			{
				Record("LiveOps.setNotificationIconStyle(" + smallIcon + ", " + largeIcon + ", " + color + ")");
			}

			public static void setNotificationOption(AndroidNotificationPriority priority, AndroidNotificationVisibility visibility)
			{
				Record("LiveOps.setNotificationOption(" + priority + ", " + visibility + ")");
			}

			public static void setTargetingData(string key, string value)
			{
				Record("LiveOps.setTargetingData(" + key + ", " + value + ")");
			}

			public static void setTargetingData(string key, int value)
			{
				Record("LiveOps.setTargetingData(" + key + ", " + value + ")");
			}
		}
	}
}
