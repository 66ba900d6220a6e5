// Stand-in for the Android Twitter sign-in plugin's event manager (not the plugin): the events that
// TwitterAndroid raises.
using System;

using UnityEngine;

public class TwitterAndroidManager : MonoBehaviour
{
#pragma warning disable 0067 // Raised by the plugin; some never are here
	public static event Action twitterInitializedEvent;
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;
	public static event Action<object> requestSucceededEvent;
	public static event Action<string> requestFailedEvent;
#pragma warning restore 0067

	internal static void RaiseTwitterInitialized()
	{
		if (twitterInitializedEvent != null)
			twitterInitializedEvent();
	}

	/// <summary>
	/// Runs the handlers inside showLoginDialog, before it returns; the plugin answers later, from
	/// its native dialog.
	/// </summary>
	internal static void RaiseLoginDidFail(string __error)
	{
		if (loginDidFailEvent != null)
			loginDidFailEvent(__error);
	}

	internal static void RaiseRequestFailed(string __error)
	{
		if (requestFailedEvent != null)
			requestFailedEvent(__error);
	}
}
