/*
 * Connects the shared login flow to the native Android plugin. Init subscribes to the plugin
 * manager's auth and dialog events and starts the plugin. Login either reuses a valid session or
 * opens the login dialog, and each event becomes a success or failure call to the base
 * OnAuthorized. On success the base asks for the friend list, which a coroutine fetches with an
 * FQL web query carrying the session token; it rebuilds the base user list from the JSON rows and
 * then calls the handler back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookAndroidDevice : FacebookBase
{
    private bool _isInitialized = false;

    public override bool IsAuthorized()
    {
        return FacebookAndroid.isSessionValid();
    }

    public override void Init( string __appID )
    {
        // A second call without this guard would subscribe each handler again, so every plugin
        // event would reach OnAuthorized twice.
        if (_isInitialized)
            return;
        
        Support.CreateObject<FacebookAndroidManager>();

        // Listen to the login and dialog events
        FacebookAndroidManager.authDidFailEvent += OnAuthFail;
        FacebookAndroidManager.authDidSucceedEvent += OnAuthSuccess;
        FacebookAndroidManager.dialogDidFailEvent += OnDialogFail;
        FacebookAndroidManager.dialogWasCancelledEvent += OnDialogCancel;
        FacebookAndroidManager.dialogDidSucceedEvent += OnDialogSuccess;

        FacebookAndroid.init( __appID );
        _isInitialized = true;
    }

    protected override void FetchApplicationUsersFromServer(FacebookDelegate __handler)
    {
        Debug.Log ("FacebookAndroidDevice::FetchApplicationusersfromserver");
        StartCoroutine( ExecuteFriendRequest(__handler) );
    }

    protected override void PerformLogIn( bool __allowAutoLogin )
    {
        // A valid session with auto login allowed skips the dialog. Otherwise the outcome arrives
        // later through the subscribed events.
        if ( __allowAutoLogin && FacebookAndroid.isSessionValid() )
        {
            OnAuthorized( true );           // Already have a valid access token -- proceed strait to onAuth_Success
        }
        else
        {	
            FacebookAndroid.showLoginDialog(new string[]{"publish_stream", "offline_access"});
        }
    }

    protected override void PerformLogOut()
    {
        // This runs before the plugin logout so that a pending login handler fires and the
        // auto-login preference is cleared.
        OnAuthorized( false );
        FacebookAndroid.logout();
    }

    protected override void PerformGraphRequest(string __feed, string __httpMethod, Dictionary<string, string> __params)
    {
        FacebookAndroid.graphRequest( __feed, __httpMethod, __params );
    }

    void OnAuthSuccess()
    {
        Debug.Log ("FACEBOOK LOGGED IN");
        OnAuthorized(true);
    }

    void OnAuthFail(string error)
    {
        Debug.Log ("FACEBOOK LOGIN ERROR! : " + error );
        OnAuthorized(false);
    }


    void OnDialogFail(string error)
    {
        Debug.Log ("FACEBOOK LOGIN DIALOG FAIL: " + error );
        // A failed or cancelled dialog is handled like a failed login, which runs and clears any
        // pending login handler.
        OnAuthorized( false );
    }


    void OnDialogCancel()
    {
        Debug.Log ("FACEBOOK LOGIN DIALOG CANCELLED" );
        OnAuthorized( false );
    }

    void OnDialogSuccess()
    {
        // This only logs; a successful login reaches OnAuthorized through OnAuthSuccess instead.
        Debug.Log ("FACEBOOK DIALOG SUCCESS!" );
    }

    IEnumerator ExecuteFriendRequest (FacebookDelegate __handler)
    {
        Debug.Log("ExecuteFriendRequest");
        // The query returns the current user and their friends who use the app. The extra me()
        // column lets BuildUserList find the current user's row.
        string __fql = WWW.EscapeURL("SELECT me(), uid, name, first_name, middle_name, last_name, is_app_user, pic_square FROM user WHERE (uid = me() OR uid IN (SELECT uid2 FROM friend WHERE uid1 = me())) AND is_app_user = 1");

        Debug.Log("Storing session token");
        string __sessionToken = WWW.EscapeURL(FacebookAndroid.getSessionToken());

        string __url = "https://api.facebook.com/method/fql.query?access_token="+__sessionToken+"&query="+__fql+"&format=json";

        WWW __request = new WWW(__url);

        yield return __request;

        // The list is cleared only after the response arrives, so the old list stays readable
        // while waiting. On error it stays null, which the base login path reads as a failure.
        ClearUsers();

        // The handler runs on success and on error alike; callers tell the two apart through
        // IsUserListAvailable.
        if (string.IsNullOrEmpty(__request.error))
        {
            BuildUserList(__request.text);

            if (__handler != null)
            {
                __handler();
            }
        }
        else
        {
            Debug.Log("FQL error: " + __request.error);

            if (__handler != null)
            {
                __handler();
            }
        }
    }

    void BuildUserList(string __source)
    {
        object parsed = MiniJSON.JsonDecode(__source);
        ArrayList __list = parsed as ArrayList;

        if(__list != null) 
        {
            // fql.query will return an ArrayList of Hashtable
            for (int i = 0; i < __list.Count; i++)
            {
                Hashtable __entry = __list[i] as Hashtable;

                if (__entry != null)
                {
                    // Missing keys become empty strings. A row counts as the current user when its
                    // me value equals its uid, e.g. me "42" and uid "42"; a row lacking both keys
                    // also compares equal.
                    string __str_me = __entry.ContainsKey("me") ? __entry["me"].ToString() : string.Empty;
                    string __str_uid = __entry.ContainsKey("uid") ? __entry["uid"].ToString() : string.Empty;
                    string __str_name = __entry.ContainsKey("name") ? __entry["name"].ToString() : string.Empty;
                    string __str_pic = __entry.ContainsKey("pic_square") ? __entry["pic_square"].ToString() : string.Empty;

                    AddUser( __str_me == __str_uid, __str_uid, __str_name, __str_pic );
                }
            }
        }
        else
        {
            // When the result is not a list no users are added, so the list stays null.
            Debug.LogError("FQL result not an ArrayList: " + __source);
        }

    }
}
