// Stand-in for the Android Twitter sign-in plugin (not the plugin): init answers with the
// initialized event; nobody is ever signed in, so the login dialog and posts answer with the
// plugin's failure events.
public static class TwitterAndroid
{
	public static void init(string __consumerKey, string __consumerSecret)
	{
		TwitterAndroidManager.RaiseTwitterInitialized();
	}

	public static bool isLoggedIn()
	{
		return false;
	}

	public static string getUsername()
	{
		return string.Empty;
	}

	public static void showLoginDialog()
	{
		TwitterAndroidManager.RaiseLoginDidFail("Twitter sign-in is not available here");
	}

	public static void logout()
	{
	}

	public static void postUpdate(string __status)
	{
		TwitterAndroidManager.RaiseRequestFailed("Not signed in to Twitter");
	}
}
