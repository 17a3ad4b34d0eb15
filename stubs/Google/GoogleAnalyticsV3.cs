// Stand-in for the Google Analytics v3 plug-in (GoogleAnalyticsV3): records each hit in Calls and sends nothing.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	/// <summary>Every hit logged by any tracker, as "Method(arguments)", oldest first.</summary>
	public static readonly List<string> Calls = new List<string>();

	static void Record(string call)
	{
		lock (Calls)
			Calls.Add(call);
	}

	public void StartSession()
	{
		Record("StartSession()");
	}

	public void StopSession()
	{
		Record("StopSession()");
	}

	public void LogScreen(string title)
	{
		Record("LogScreen(" + title + ")");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Record("LogEvent(" + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + value.ToString(CultureInfo.InvariantCulture) + ")");
	}

	public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping)
	{
		Record("LogTransaction(" + transID + ", " + affiliation + ", " + revenue.ToString(CultureInfo.InvariantCulture) + ", "
			+ tax.ToString(CultureInfo.InvariantCulture) + ", " + shipping.ToString(CultureInfo.InvariantCulture) + ")");
	}
}
