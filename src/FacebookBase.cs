/*
 * Holds the login, friend-list and posting logic shared by every platform variant, leaving
 * platform work to the abstract Perform and Fetch methods. Instance lazily builds one variant,
 * inits it with the app ID and keeps it across scenes. A login goes from PerformLogIn to the
 * subclass calling OnAuthorized, then to the friend fetch, then to OnLoginComplete.
 * OnLoginComplete sets the auto-login preference and runs the stored login handler once. The user
 * list and the index of the current user are shared state that subclasses reset with ClearUsers
 * and fill with AddUser.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
//  Base class for the application facebook listener class
//----------------------------------------------------------
public abstract class FacebookBase : MonoBehaviour
{
    public class User
    {
        public string		uid;
        public string		name;
        public string       first_name;
        public string       middle_name;
        public string       last_name;
        public string		pictureURL;
        public int			score;
		public bool			isMe;

        public User(){}
        
        /// <summary>
        /// This constructor sets the id, name fields and picture, but not isMe or score. AddUser
        /// uses the empty constructor and fills only uid, name, pictureURL and isMe.
        /// </summary>
        public User(string __uid, string __name, string __first_name, string __middle_name, string __last_name, string __pictureURL )
        {
            uid = __uid;
            name = __name;
            first_name = __first_name;
            last_name = __last_name;
            middle_name = __middle_name;
            pictureURL = __pictureURL;
        }
    }

    public delegate void FacebookDelegate();

    //-----------------------------------------------
    // Instance
    //-----------------------------------------------
    private static FacebookBase _instance;
    public abstract bool IsAuthorized();
    public abstract void Init( string __appID );

	/// <summary>
	/// Stays -1 until AddUser marks a user as self; GetSelf returns null while it is out of range.
	/// </summary>
	protected int _self = -1;// index in the users list that is yourself
	protected List<User> _users;
    /// <summary>
    /// This single zero-length array is what GetUserList returns when there is no list, so that
    /// method never hands back null.
    /// </summary>
    protected FacebookBase.User[] _emptyUserList = new FacebookBase.User[0];

    /// <summary>
    /// Set by LogIn and LogInAutomatically and cleared right after each call, so a later success or
    /// failure event finds it null.
    /// </summary>
    private FacebookDelegate _loginHandler;

    protected abstract void FetchApplicationUsersFromServer(FacebookDelegate __handler);

    protected abstract void PerformLogIn( bool __allowAutoLogin );

    protected abstract void PerformLogOut();

    protected abstract void PerformGraphRequest( string __feed, string __httpMethod, Dictionary<string, string> __params );

    public static FacebookBase Instance
    {
        get
        {
            if ( _instance == null)
            {
                // The editor gets FacebookDefault, which needs no plugin; every other runtime gets
                // the Android plugin variant.
                if ( Application.isEditor )
                {
                    _instance = Support.CreateObject<FacebookDefault>("_FacebookDefault");
                }
                else
                {
                    _instance = Support.CreateObject<FacebookAndroidDevice>("_FacebookAndroidDevice");
                }

                _instance.Init( Settings.FacebookAppID );
                // Keeps the login state and user list when scenes change.
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    protected void ClearUsers()
    {
		_self = -1;
        // Setting the list to null rather than emptying it makes IsUserListAvailable, IsLoggedIn
        // and GetSelf report no data until the next AddUser.
        _users = null;
    }

    protected void AddUser( bool __authorizedUser, string __uid, string __name, string __pictureURL )
    {
        if ( _users == null )
        {
            _users = new List<User>();
        }

        User __user = new User();
        __user.uid = __uid;
        __user.name = __name;
        __user.pictureURL = __pictureURL;

        if ( __authorizedUser )
        {
            if ( _self != -1 )
            {
                Debug.LogError("Tried to set multiple users as authorized!");
            }
            else
            {
                __user.isMe = true;
                // The index is taken before Add, so it is the slot the new user gets: with two
                // users stored, an authorized third gets index 2. A second authorized user is
                // logged as an error and stored without isMe.
                _self = _users.Count;
            }
        }

        _users.Add( __user );
    }

    public void AutoLogin()
    {
        // The preference is set to 1 only by a successful OnLoginComplete, and reset to 0 by
        // LogOut or a failed authorization.
        bool _autoLoginEnabled = PlayerPrefs.GetInt("facebookautologin", 0) != 0;

        // No handler is stored here; the outcome shows up only through the FacebookLoggedIn event
        // or the state queries.
        if (_autoLoginEnabled)
        {
            // Check if we are already logged in
            PerformLogIn(true);
        }
    }

    public void LogIn( FacebookDelegate __handler )
    {
        _loginHandler = __handler;
        // Passing false makes the Android variant show the login dialog even when a session is
        // still valid.
        PerformLogIn(false);
    }

    public void LogInAutomatically( FacebookDelegate __handler )
    {
        _loginHandler = __handler;
        // With a session and a non-empty user list already present, the handler runs at once and
        // no login is started.
        if ( IsLoggedIn() )
        {
            if ( _loginHandler != null )
            {
                _loginHandler();
            }
            _loginHandler = null;
        }
        else
        {
            PerformLogIn( true );
        }
    }

    public void LogOut()
    {
        // Disable auto log in
        PlayerPrefs.SetInt( "facebookautologin", 0 );

        // The subclass logout calls OnAuthorized(false), which runs any pending login handler. The
        // users are cleared after it.
        PerformLogOut();
        ClearUsers();

        EventDispatcher.Instance.SendEvent("FacebookLoggedOut", null);
    }

    //-----------------------------------------------
    //  OnAuthorized: Called by platform checks if we are fully logged on
    //-----------------------------------------------
    protected void OnAuthorized(bool __success)
    {
        // Forward to listener or fetch user list
        if ( __success )
        {
			Debug.Log("Facebook authorization succeded, fetching friends");
            // The login handler is not run here; OnLoginComplete runs it once the friend fetch
            // ends.
            FetchApplicationUsersFromServer( OnLoginComplete );
        }
        else
        {
            if ( _loginHandler != null )
            {
                _loginHandler();
            }
            _loginHandler = null;

            // Un-Do auto login
            PlayerPrefs.SetInt( "facebookautologin", 0 );
        }
    }

    //-----------------------------------------------
    //  OnLoginComplete: Called from script when we are done with the fetchApplicationUsersFromServer func
    //-----------------------------------------------
    protected void OnLoginComplete()
    {
        Debug.Log("OnLoginComplete " + IsUserListAvailable());
        // Success needs an authorized session and a non-empty user list. A failed fetch leaves the
        // list null, and an empty result leaves it null or empty.
        if ( IsUserListAvailable() )
        {
            PlayerPrefs.SetInt( "facebookautologin", 1 );
            EventDispatcher.Instance.SendEvent("FacebookLoggedIn", null);
        }
        else
        {
            // Something went wrong, log out and retry later
            PerformLogOut();
        }

        // In the failure branch, every variant's PerformLogOut calls OnAuthorized(false), which
        // already runs and clears the handler, so this check then finds it null.
        if ( _loginHandler != null )
        {
            _loginHandler();
        }
        _loginHandler = null;
    }

    public bool FetchApplicationUsers( FacebookDelegate __handler, bool __forceUpdate )
    {
        // if fb is not loggein in fetch user want work
        if ( !IsAuthorized() )
        {
            // This is the only false return. With a cached list and no forced update, a given
            // handler runs at once; with a null handler nothing happens and true is still
            // returned.
            return false;
        }

		// if we already have a userlist and we are not forcing an update, don't fetch the user from the server
        if(!__forceUpdate && IsUserListAvailable())
        {
            if ( __handler != null )
            {
                __handler();
                return true;
            }

        }
        else
        {
            // The fetch rebuilds the list and calls the handler when it is done, so true here only
            // means the request was started.
            FetchApplicationUsersFromServer(__handler);
        }

        return true;
    }

    public User GetSelf()
    {
        // If we are not logged in return null
        if ( !IsAuthorized() )
            return null;

        // If we lack a user list
		if(_users == null || !IsAuthorized())
            return null;
		
		// if our index is widh in range of users return the user
		if(_self < _users.Count && _self >= 0)
			return _users[_self];
		
        // Also returns null when no user was marked as self, which leaves _self at -1.
        return null;
    }

    public User[] GetUserList()
    {
        if ( _users == null || !IsAuthorized() )
        {
            return _emptyUserList;
        }

        // ToArray returns a new array, so callers cannot change the list's order or length, though
        // they share the User objects.
        return _users.ToArray();
    }

    public string GetUserListIDs()
    {
        string __userIDs=string.Empty;
        if ( !IsAuthorized() )
        {
            return __userIDs;
        }

        if (_users == null || _users.Count == 0)
        {
            return __userIDs;
        }
        
        if (_users.Count > 0)
        {
            // Joins the uids with commas, e.g. users 11, 22 and 33 give "11,22,33". The result is
            // an empty string when unauthorized or when there are no users.
            __userIDs = _users[0].uid.ToString();
            
            for (int i=1; i<_users.Count; i++)
            {
                __userIDs = __userIDs + "," + _users[i].uid.ToString();
            }
        }

        return __userIDs;
    }

    public bool IsUserListAvailable()
    {
        if ( !IsAuthorized() )
            return false;

        if ( _users == null || _users.Count == 0)
            return false;

        return true;
    }

    public string GetUID()
    {
        if (!IsAuthorized())
            return string.Empty;

        FacebookBase.User __user = GetSelf();

        if (__user != null)
            return __user.uid;
        else
            return string.Empty;
    }

    public bool IsLoggedIn()
    {
        return IsAuthorized() && IsUserListAvailable();
    }

    /// <summary>
    /// True between a successful authorization and the end of the friend fetch, and also after a
    /// fetch that left the list empty while the session is still valid.
    /// </summary>
    public bool IsWorking()
    {
        // Returns true if we are in the middle of a operation
        return IsAuthorized() && !IsUserListAvailable();
    }

    public void PostMessage( string __user, string __name, string __link, string __caption, string __description, string __userMessage, string __image)
    {
        // The path targets the given user's feed, e.g. user "me" gives "/me/feed/".
        string __graphPath = "/" + __user + "/feed/";

        Dictionary<string, string> __params = new Dictionary<string, string>();

        // Name, link and caption are always sent; the three fields below are sent only when
        // non-empty.
        __params.Add("name", __name);
        __params.Add("link", __link);
        __params.Add("caption", __caption);
        
        if ( !string.IsNullOrEmpty(__description) )
			__params.Add("description", __description);
		
        
		if ( !string.IsNullOrEmpty(__userMessage) )
			__params.Add("message", __userMessage);
		
		
		if ( !string.IsNullOrEmpty(__image) )
			__params.Add("picture", __image);

        PerformGraphRequest( __graphPath, "POST", __params );
    }
}
