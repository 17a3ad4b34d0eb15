// Stand-in for the Google Play OBB downloader plug-in (GooglePlayDownloader): not on Android, and no expansion file is needed, so there are no paths and nothing is fetched.
public static class GooglePlayDownloader
{
	public static string obb_package = "";
	public static int obb_version = 0;

	public static bool RunningOnAndroid()
	{
		return false;
	}

	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
	}
}
