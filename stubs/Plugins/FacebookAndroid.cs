// Stand-in for the Android Facebook sign-in plugin (not the plugin): no session is ever valid here;
// the login dialog answers with the plugin's login failure event.
using System.Collections.Generic;

public static class FacebookAndroid
{
	public static void init(string __appID)
	{
	}

	public static bool isSessionValid()
	{
		return false;
	}

	public static string getSessionToken()
	{
		return string.Empty;
	}

	public static void showLoginDialog(string[] __permissions)
	{
		FacebookAndroidManager.RaiseAuthDidFail("Facebook sign-in is not available here");
	}

	public static void logout()
	{
	}

	/// <summary>Does nothing: the plugin has no failure event for it.</summary>
	public static void graphRequest(string __graphPath, string __httpMethod, Dictionary<string, string> __parameters)
	{
	}
}
