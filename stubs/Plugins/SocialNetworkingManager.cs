// Stand-in for the iOS sign-in plugins' event manager (not the plugin): the events that
// FacebookBinding and TwitterBinding raise.
using System;

using UnityEngine;

public class SocialNetworkingManager : MonoBehaviour
{
#pragma warning disable 0067 // Raised by the plugin; some never are here
	public static event Action facebookLogin;
	public static event Action<string> facebookLoginFailed;
	public static event Action facebookDialogCompleted;
	public static event Action facebookDialogDidntComplete;
	public static event Action<string> facebookDialogFailed;

	public static event Action twitterLogin;
	public static event Action<string> twitterLoginFailed;
	public static event Action twitterPost;
	public static event Action<string> twitterPostFailed;
#pragma warning restore 0067

	/// <summary>
	/// Runs the handlers inside the binding's call, before it returns; the plugin's answer comes
	/// later, from its native dialog.
	/// </summary>
	internal static void RaiseFacebookLoginFailed(string __error)
	{
		if (facebookLoginFailed != null)
			facebookLoginFailed(__error);
	}

	internal static void RaiseTwitterLoginFailed(string __error)
	{
		if (twitterLoginFailed != null)
			twitterLoginFailed(__error);
	}

	internal static void RaiseTwitterPostFailed(string __error)
	{
		if (twitterPostFailed != null)
			twitterPostFailed(__error);
	}
}
