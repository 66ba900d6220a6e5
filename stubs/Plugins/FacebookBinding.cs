// Stand-in for the iOS Facebook sign-in plugin (not the plugin): nobody is ever signed in here; the
// login dialog answers with the plugin's login failure event.
using System.Collections;

public static class FacebookBinding
{
	public static void init(string __appID)
	{
	}

	public static bool isLoggedIn()
	{
		return false;
	}

	public static string getFacebookAccessToken()
	{
		return string.Empty;
	}

	public static void loginWithRequestedPermissions(string[] __permissions)
	{
		SocialNetworkingManager.RaiseFacebookLoginFailed("Facebook sign-in is not available here");
	}

	public static void logout()
	{
	}

	/// <summary>Does nothing: the plugin has no failure event for it.</summary>
	public static void graphRequest(string __graphPath, string __httpMethod, Hashtable __parameters)
	{
	}
}
