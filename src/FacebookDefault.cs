/*
 * Runs the shared login flow without any network or plugin, and is the variant Instance builds in
 * the editor. Login sets a local authorized flag and reports success at once, so the base class
 * asks for the friend list. The coroutine here waits one second, fills a fixed list of ten users
 * with the second marked as self, and calls the handler back. Graph requests are only logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//----------------------------------------------------------
//  Default version of facebook
//----------------------------------------------------------
public class FacebookDefault : FacebookBase
{
    private bool _isAuthorized = false;
    
    public override bool IsAuthorized()
    {
        return _isAuthorized;
    }
    
    public override void Init( string __appID )
    {}

    protected override void FetchApplicationUsersFromServer(FacebookDelegate __handler)
    {
        StartCoroutine(SimulateFriendRequest(__handler));
    }

    protected override void PerformLogIn( bool __allowAutoLogin )
    {
        // The auto-login flag is ignored, and every login succeeds.
        _isAuthorized = true;
        OnAuthorized(true);
    }

    protected override void PerformLogOut()
    {
        // The flag is cleared before OnAuthorized(false), so the base class and any handler it
        // runs already see the logged-out state.
        _isAuthorized = false;
        OnAuthorized(false);
    }

    protected override void PerformGraphRequest( string __feed, string __httpMethod, Dictionary<string, string> __params )
    {
        Debug.Log("Facebook Graph request: " + __feed);
    }

    IEnumerator SimulateFriendRequest(FacebookDelegate __handler)
    {
        // Fake some delay
        yield return new WaitForSeconds(1);

        string __type= "q";
        // Clearing first keeps repeated fetches from appending duplicates. The true flag on the
        // second call below sets _self to 1.
        ClearUsers();
        AddUser( false, "1000000001", "Test User One", "http://profiles.example/pictures/1000000001_" + __type + ".jpg");
        AddUser( true, "1000000002", "Test User Two", "http://profiles.example/pictures/1000000002_" + __type + ".jpg");
        AddUser( false, "1000000003", "Test User Three", "http://profiles.example/pictures/1000000003_" + __type + ".jpg");
        AddUser( false, "1000000004", "Test User Four", "http://profiles.example/pictures/1000000004_" + __type + ".jpg");
        AddUser( false, "1000000005", "Test User Five", "http://profiles.example/pictures/1000000005_" + __type + ".jpg");
        AddUser( false, "1000000006", "Test User Six", "http://profiles.example/pictures/1000000006_" + __type + ".jpg");
        AddUser( false, "1000000007", "Test User Seven", "http://profiles.example/pictures/1000000007_" + __type + ".jpg");
        AddUser( false, "1000000008", "Test User Eight", "http://profiles.example/pictures/1000000008_" + __type + ".jpg");
        AddUser( false, "1000000009", "Test User Nine", "http://profiles.example/pictures/1000000009_" + __type + ".jpg");
        AddUser( false, "1000000010", "Test User Ten", "http://profiles.example/pictures/1000000010_" + __type + ".jpg");

        if ( __handler != null )
        {
            __handler();
        }
    }
}
