using UnityEngine;

//----------------------------------------------------------
//  Base class for the application twitter listener class
//----------------------------------------------------------
public abstract class TwitterBase : MonoBehaviour
{
	public delegate void TwitterDelegate();

	//-----------------------------------------------
	// Instance
	//-----------------------------------------------
	private static TwitterBase _instance;

	private TwitterDelegate _loginHandler;

	public abstract void Init();

	protected abstract void PerformLogIn();

	protected abstract void PerformLogOut();

	protected abstract void PerformPostMessage( string __message );

	public abstract bool IsLoggedIn();

	public abstract string GetUserName();

	/// <summary>
	/// Editor runs get the web version, every other build the device version; created once and
	/// kept across scenes.
	/// </summary>
	public static TwitterBase Instance
	{
		get
		{
			if ( _instance == null )
			{
				if ( Application.isEditor )
				{
					_instance = Support.CreateObject<TwitterWeb>("_TwitterWeb");
				}
				else
				{
					_instance = Support.CreateObject<TwitterAndroidDevice>("_TwitterAndroidDevice");
				}

				_instance.Init();
				DontDestroyOnLoad(_instance.gameObject);
			}

			return _instance;
		}
	}

	public void LogIn( TwitterDelegate __handler )
	{
		_loginHandler = __handler;
		PerformLogIn();
	}

	public void LogOut()
	{
		PerformLogOut();
	}

	public void PostMessage( string __message )
	{
		PerformPostMessage( __message );
	}

	//-----------------------------------------------
	//  OnLoginComplete: Called by the platform when a log in has succeeded or failed
	//-----------------------------------------------
	protected void OnLoginComplete( bool __success )
	{
		Debug.Log("Twitter OnLoginComplete " + __success);

		if ( _loginHandler != null )
		{
			_loginHandler();
		}
		// Cleared after the call so a handler is never called twice.
		_loginHandler = null;
	}
}
