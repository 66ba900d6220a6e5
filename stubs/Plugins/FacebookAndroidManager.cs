// Stand-in for the Android Facebook sign-in plugin's event manager (not the plugin): the events that
// FacebookAndroid raises.
using System;

using UnityEngine;

public class FacebookAndroidManager : MonoBehaviour
{
#pragma warning disable 0067 // Raised by the plugin; some never are here
	public static event Action authDidSucceedEvent;
	public static event Action<string> authDidFailEvent;
	public static event Action dialogDidSucceedEvent;
	public static event Action<string> dialogDidFailEvent;
	public static event Action dialogWasCancelledEvent;
#pragma warning restore 0067

	internal static void RaiseAuthDidFail(string __error)
	{
		if (authDidFailEvent != null)
			authDidFailEvent(__error);
	}
}
