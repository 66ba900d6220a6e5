// Stand-in for the iOS Twitter sign-in plugin (not the plugin): nobody is ever signed in here, so the
// login dialog and posts answer with the plugin's failure events.
public static class TwitterBinding
{
	public static void init(string __consumerKey, string __consumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return false;
	}

	public static string loggedInUsername()
	{
		return string.Empty;
	}

	public static void showOauthLoginDialog()
	{
		SocialNetworkingManager.RaiseTwitterLoginFailed("Twitter sign-in is not available here");
	}

	public static void logout()
	{
	}

	public static void postStatusUpdate(string __status)
	{
		SocialNetworkingManager.RaiseTwitterPostFailed("Not signed in to Twitter");
	}
}
