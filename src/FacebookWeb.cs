/*
 * IsAuthorized always returns true and login reports success at once, so the real work is fetching
 * data through a game server. The friend list is downloaded as JSON rows and rebuilt into the base
 * user list. A second coroutine then fetches scores for those users, sorts them and hands them to
 * the hosting page's initUsers function as JSON. Graph requests are forwarded to the server with
 * their parameters encoded as JSON in the query string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------
//  Web version of facebook using javascript binding
//----------------------------------------------------------
public class FacebookWeb : FacebookBase
{
    private bool _isInitialized = false;

    public override bool IsAuthorized()
    {
        // Because this always returns true, every base-class authorization check passes, and
        // IsLoggedIn depends only on the user list.
        return true;
    }

    public override void Init( string __appID )
    {
    }

    protected override void FetchApplicationUsersFromServer(FacebookDelegate __handler)
    {
        StartCoroutine(ExecuteFriendRequest(__handler));
        Debug.Log("XXXXXXXXXXXXXXXX");
    }

    protected override void PerformLogIn( bool __allowAutoLogin )
    {
        OnAuthorized(true);
    }

    protected override void PerformLogOut()
    {
        // OnAuthorized(false) runs any pending login handler and clears auto login before the page
        // binding logs out.
        OnAuthorized( false );
        FacebookBinding.logout();
    }

    protected override void PerformGraphRequest( string __feed, string __httpMethod, Dictionary<string, string> __params )
    {
        // The parameters are copied into a Hashtable for MiniJSON. A null dictionary gives an
        // empty table, which the coroutine rejects with an error.
        Hashtable __table = new Hashtable ();
        if (__params != null) {
            foreach (KeyValuePair<string, string> __pair in __params)
                __table.Add (__pair.Key, __pair.Value);
        }
        // Needs to be exucuted in Co-Routine since we fetch from php server
        StartCoroutine(PerformGraphRequestAsync(__feed, __httpMethod, __table));
    }

    IEnumerator PerformGraphRequestAsync(string __feed, string __httpMethod, Hashtable __params)
    {
        // Needed to make this work for WebPlayers as well. Seeing as we cannot use custom HTTP headers on web players, the parameters are passed to the server as JSON in the query string.
        if(__params == null || __params.Count == 0)
        {
            Debug.LogError("FacebookWeb: Tried to perform graph request with no parameters!");
            yield break;
        }

        // MiniJSON returns null when it cannot encode a value, which is checked below.
        string jsonDict = MiniJSON.JsonEncode(__params);

        if(jsonDict == null)
        {
            Debug.LogError("Invalid JSON generated from parameters!");
            yield break;
        }
		
        // Each part is URL-escaped so that slashes, spaces and the JSON braces survive in the
        // query string.
        string __url = "http://game-server.example/api_facebook/facebook_performGraphRequest.php?graphPath=" + WWW.EscapeURL( __feed ) + "&httpMethod=" + WWW.EscapeURL( __httpMethod ) + "&params=" + WWW.EscapeURL(jsonDict);

        WWW __request = new WWW( __url );

        yield return __request;
        
        if ( string.IsNullOrEmpty( __request.error ) )
        {
            Debug.Log("FacebookWeb: Graph request result: " + __request.text);
        }
        else
        {
            Debug.LogError("FacebookWeb: Graph request failed: " + __request.error);
        }
    }


    //-----------------------------------------------
    // SEND THE "FRIEND"-LIST TO THE WEBSITE BUILD;
    //-----------------------------------------------
    public IEnumerator SendUserlistToJS()
    {
        // Create list with userID and name from facebook
        List<ScoreEntry> __scoreEntries = new List<ScoreEntry>();
        
        // The entries are built before the score request, so users added or cleared during the
        // wait are not reflected in them.
        foreach (FacebookBase.User __user in FacebookBase.Instance.GetUserList())
        {
            ScoreEntry __entry = new ScoreEntry();

            Debug.Log("name: "+__user.name);
            __entry.name = __user.name;
            __entry.uid = __user.uid;
            __entry.pictureURL = __user.pictureURL;
			__entry.highLight = __user.isMe;
            __scoreEntries.Add(__entry);
        }

        // Fetch scores for the users
        string __url = "http://game-server.example/get_facebook_records.php?users=" + FacebookBase.Instance.GetUserListIDs();
        WWW request = new WWW(__url);
        yield return request;

        // The user list may have been cleared while waiting; in that case nothing is sent to the
        // page.
        if (!FacebookBase.Instance.IsLoggedIn())
        {
            Debug.LogError("Facebook logged out during UpdateScore!");
            yield break;
        }

        if (string.IsNullOrEmpty(request.error))
        {
            // Process result (score list)
            Dictionary<string, int> __scores = GameService.ParseScores(request.text);

            for (int i = 0; i < __scoreEntries.Count; i++)
            {
                // TryGetValue writes 0 into the field when a uid has no score, so users without
                // records rank with zero.
                __scores.TryGetValue(__scoreEntries[i].uid, out __scoreEntries[i].score);
            }
        }
        else
        {
            Debug.LogError("FacebookScoreManager: Failed to fetch scores from server: " + request.error);
            yield break;
        }

        // Sort scores
        __scoreEntries.Sort(delegate(ScoreEntry a, ScoreEntry b)
        {
            // Negating the comparison sorts highest first, e.g. 50, 120, 80 becomes 120, 80, 50.
            return -a.score.CompareTo(b.score);
        });
        string __jsonobj = LitJson.JsonMapper.ToJson(__scoreEntries);
        // The page function receives the sorted list as a JSON array of ScoreEntry objects.
        Application.ExternalCall("initUsers", __jsonobj);
    }

	/// <summary>
	/// The shape of each entry sent to the page; highLight copies the user's isMe flag.
	/// </summary>
	public class ScoreEntry
    {
        public string uid;
        public string name;
        public int score;
        public string pictureURL;
		public bool highLight;
    }

    IEnumerator ExecuteFriendRequest (FacebookDelegate __handler)
    {
		string __url = "http://game-server.example/api_facebook/facebook_getFriends.php";

		WWW __request = new WWW(__url);
        yield return __request;

        // Clear user list
        ClearUsers();
		
		// The list is cleared only after the response, so an error leaves it null and the base
		// login path treats that as a failure.
		if (string.IsNullOrEmpty(__request.error))
		{
			Debug.Log("FQL result: " + __request.text);
			BuildUserList(__request.text);
            // The score coroutine runs on its own, and the handler below does not wait for it.
            StartCoroutine(SendUserlistToJS());
			
			if(__handler != null)
			{
                Debug.Log("handler is not null");
				__handler();
            }
            else
            {
                Debug.Log("handler is null");
            }
		}
		else
		{
			Debug.Log("FQL error: " + __request.error);
			
			if(__handler != null)
			{
				__handler();
            }
		}
	}
	
	void BuildUserList(string __source)
	{
        Debug.Log("BuildUserListt: "+__source);
        object parsed = MiniJSON.JsonDecode( __source );
        
        ArrayList __result = parsed as ArrayList;
        if (__result != null)
        {
            Debug.Log("__result.Count: "+__result.Count);
            for(int i=0; i< __result.Count; i++){
                Hashtable __entry = __result[i] as Hashtable;
                
                if(__entry != null){
                    // The matching is the same as on Android: a row is the current user when its
                    // me value equals its uid, and missing keys read as empty strings.
                    string __str_me = __entry.ContainsKey("me") ? __entry["me"].ToString() : string.Empty;
                    string __str_uid = __entry.ContainsKey("uid") ? __entry["uid"].ToString() : string.Empty;
                    string __str_name = __entry.ContainsKey("name") ? __entry["name"].ToString() : string.Empty;
                    string __str_pic = __entry.ContainsKey("pic_square") ? __entry["pic_square"].ToString() : string.Empty;
                    AddUser( __str_me == __str_uid, __str_uid, __str_name, __str_pic );
                }else{
                    Debug.Log("__entry is not Hashtable");
                }
            }
        }
        else
        {
            Debug.LogError("FQL result not an ArrayList");
        }
	}
}
