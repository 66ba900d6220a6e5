// Stand-in for the engine's Application (not the engine): the platform settings the host chooses,
// level loading through Engine.levelLoader, and URL/quit requests kept for the host to read.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		OSXWebPlayer,
		OSXDashboardPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		/// <summary>True by default, as when played in the editor; the host sets false to run as the Android player.</summary>
		public static bool isEditor = true;

		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;

		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Set by Quit, for the host to read.</summary>
		public static bool hasQuit;

		/// <summary>The last URL given to OpenURL.</summary>
		public static string lastURL;

		/// <summary>The last ExternalCall: the function name, then the arguments, comma separated.</summary>
		public static string lastExternalCall;

		public static bool isPlaying { get { return true; } }

		public static string loadedLevelName { get; internal set; }

		public static void Quit()
		{
			hasQuit = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string __url)
		{
			lastURL = __url;
			Debug.Log("Application.OpenURL " + __url);
		}

		public static void ExternalCall(string __functionName, params object[] __args)
		{
			lastExternalCall = __functionName + "(" + string.Join(", ", __args) + ")";
			Debug.Log("Application.ExternalCall " + lastExternalCall);
		}

		/// <summary>Loads the level at the end of the frame: every object not kept by DontDestroyOnLoad goes.</summary>
		public static void LoadLevel(string __name) { Engine.QueueLoad(__name, false); }

		/// <summary>Adds the level's objects at the end of the frame, keeping the present ones.</summary>
		public static void LoadLevelAdditive(string __name) { Engine.QueueLoad(__name, true); }
	}
}
