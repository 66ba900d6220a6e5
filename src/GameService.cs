/*
 * Sends scores and events to a remote game server as hashed GET requests, and fetches a
 * server-issued user ID. Each public call creates a host object and starts a coroutine on it. The
 * coroutine builds a UserData snapshot, hashes the salt plus the fields, sends the request, waits
 * for it and then destroys the host. A score that fails to send is kept in PlayerPrefs as a single
 * pending report, which is resent ahead of the next score. Init must run for the ID to be fetched;
 * until then id_supplied is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public static class GameService
{
    /// <summary>
    /// Receives whether the request came back without a transport error, plus the caller's
    /// passThrough string unchanged.
    /// </summary>
    public delegate void ReportHandler(bool __success, string __passThrough);

    /// <summary>
    /// Prepended to every hash source in this class; RequestServerIdentifier also uses it to
    /// recompute the check part of a received ID.
    /// </summary>
    public static string salt = "REPLACE_WITH_SALT";

    /// <summary>
    /// Holds at most one unsent ScoreReport in its ToString form; an empty string means there is
    /// none.
    /// </summary>
    private const string pendingKey = "GameServicePending";
    private const string cacheSizeKey = "GameServiceCacheSize";
    private const string cacheEntryKey = "GameServiceCacheEntry";
    /// <summary>
    /// Stores the whole server-issued ID string that uniqueServerIdentifier reads and writes.
    /// </summary>
    private const string sidKey = "gameservice_usid";

	//
	//	Generic user data
	//

    class UserData
    {
        public string id_facebook;
        public string id_twitter;
        public string id_gamecenter;
        public string id_ios;
        public string id_android;
        public string id_supplied;
        public string devicetype;
        public string deviceinfo;

        /// <summary>
        /// Takes a snapshot at construction time. id_gamecenter and id_ios are always empty when
        /// built here, and id_supplied is empty until Init has stored a server ID.
        /// </summary>
        public UserData()
        {
            id_facebook = FacebookBase.Instance.GetUID();
            id_twitter = TwitterBase.Instance.GetUserName();
            id_gamecenter = string.Empty;
            id_ios = string.Empty;
            id_android = iPhoneSettings.uniqueIdentifier;
            id_supplied = GameService.uniqueServerIdentifier;
            devicetype = Application.platform.ToString();
            deviceinfo = iPhoneSettings.model;
        }
    }

    //
	//	Scores
	//

    class ScoreReport : UserData
    {
        public int score;
        /// <summary>
        /// Kept as 1 or 0; UpdatePending ranks reports by this value before it looks at score.
        /// </summary>
        public int duplicate;

        public ScoreReport(int __score, bool __duplicate)
            : base()
        {
            score = __score;
            duplicate = (__duplicate ? 1 : 0);
        }

        /// <summary>
        /// Used only by FromString, which overwrites the fields afterwards; base() still fills
        /// deviceinfo from the current device.
        /// </summary>
        private ScoreReport()
            : base()
        {
        }

        /// <summary>
        /// Parses the nine colon-separated fields that ToString writes, in the same order; any
        /// other count logs an error and returns null. deviceinfo is not among the nine, so a
        /// reloaded report carries the current device's value. A non-numeric score or duplicate
        /// becomes 0, because TryParse writes 0 when it fails.
        /// </summary>
        public static ScoreReport FromString(string __source)
        {
            string[] parts = __source.Split(':');

            if (parts.Length != 9)
            {
                Debug.LogError("Invalid number of parts: " + parts.Length + " Source: " + __source);
                return null;
            }

            ScoreReport report = new ScoreReport();
            report.id_facebook = parts[0];
            report.id_twitter = parts[1];
            report.id_gamecenter = parts[2];
            report.id_ios = parts[3];
            report.id_android = parts[4];
            report.id_supplied = parts[5];
            report.devicetype = parts[6];

            int.TryParse(parts[7], out report.score);
            int.TryParse(parts[8], out report.duplicate);

            return report;
        }

        /// <summary>
        /// Example: with all six ids empty, devicetype Android, score 120 and duplicate 1, the
        /// result is "::::::Android:120:1", which splits back into nine parts.
        /// </summary>
        public override string ToString()
        {
            return id_facebook + ":" +
                id_twitter + ":" +
                id_gamecenter + ":" +
                id_ios + ":" +
                id_android + ":" +
                id_supplied + ":" +
                devicetype + ":" +
                score + ":" +
                duplicate;
        }
    }

    /// <summary>
    /// Returns at once; the send runs over later frames on a host object named for this call, and
    /// ReportScoreAsync destroys that object when it finishes.
    /// </summary>
    public static void ReportScore(int __score, bool __isDuplicate)
    {
        Dummy dummy = Support.CreateObject<Dummy>("_GameService.ReportScore");
        dummy.StartCoroutine(ReportScoreAsync(__score, __isDuplicate, dummy.gameObject));
    }

    /// <summary>
    /// Sends the pending report first and the new one second, one request at a time, and waits for
    /// each response before building the next.
    /// </summary>
    private static IEnumerator ReportScoreAsync(int score, bool __isDuplicate, GameObject reporter)
    {
        // Build a list of reports including a pending one if available
        List<ScoreReport> __reports = new List<ScoreReport>();

        // Read once here, so the identity check after a success compares against this very object.
        // A malformed stored string yields null and is not resent.
        ScoreReport __pending = GetPending();
        if (__pending != null)
        {
            __reports.Add(__pending);
        }

        // Add the new one
        __reports.Add(new ScoreReport(score, __isDuplicate));

        // Report each one
        for (int i = 0; i < __reports.Count; ++i)
        {
            ScoreReport __report = __reports[i];

            // Remember to update the php if changing these
            string hashsource = salt + __report.score +
                __report.id_facebook +
                __report.id_twitter +
                __report.id_gamecenter +
                __report.id_ios +
                __report.id_android +
                __report.id_supplied +
                __report.devicetype +
                __report.deviceinfo +
                __report.duplicate;

            // Sent as the hash parameter; it covers the same report fields that go into the query
            // string.
            string hash = Support.MD5Sum(hashsource);

            // Build URL
            string url = "http://gameserver.example/score_register.php?" +
                "score=" + __report.score +
                "&id_facebook=" + WWW.EscapeURL(__report.id_facebook) +
                "&id_twitter=" + WWW.EscapeURL(__report.id_twitter) +
                "&id_gamecenter=" + WWW.EscapeURL(__report.id_gamecenter) +
                "&id_ios=" + WWW.EscapeURL(__report.id_ios) +
                "&id_android=" + WWW.EscapeURL(__report.id_android) +
                "&id_supplied=" + WWW.EscapeURL(__report.id_supplied) +
                "&devicetype=" + WWW.EscapeURL(__report.devicetype) +
                "&deviceinfo=" + WWW.EscapeURL(__report.deviceinfo) +
                "&duplicate=" + __report.duplicate +
                "&hash=" + hash;

            WWW request = new WWW(url);

            // Wait for response
            yield return request;

            // Success only means there was no transport error; request.text is logged but not
            // inspected.
            if (string.IsNullOrEmpty(request.error))
            {
                Debug.Log("ReportScore["+i+"] result: " + request.text);

                if (!string.IsNullOrEmpty(__report.id_facebook))
                {
                    Debug.Log("EVENT: FacebookScoreRegistered");
                    // Raised for every successful report with a non-empty id_facebook, including a
                    // resent pending one, and carries that id and score.
                    EventDispatcher.Instance.SendEvent("FacebookScoreRegistered", new KeyValuePair<string, int>(__report.id_facebook, __report.score));
                }

                // Only the kept report's own success clears it; a new one that goes through
                // while the kept one fails again leaves it kept.
                if (__report == __pending)
                    ClearPending();
            }
            else
            {
                // Any failed report, new or pending, goes through UpdatePending, which keeps the
                // better of it and what is stored. Example: a stored score of 500 fails again,
                // then a new score of 300 fails; both have duplicate 0, so 500 stays.
                UpdatePending(__report);
                Debug.LogError("ReportScore["+i+"]: Failed to submit scores to GameService: " + request.error);
            }
        }

        // Reached after every report has been tried, whatever the outcomes were.
        GameObject.Destroy(reporter);
    }

    /// <summary>
    /// Ranks reports by duplicate first, where higher wins, then by score; when both tie, the new
    /// report overwrites the stored one. A missing or malformed stored entry always loses. Example:
    /// stored duplicate 0 with score 900 against new duplicate 1 with score 50 writes the new one.
    /// </summary>
    private static void UpdatePending(ScoreReport __new)
    {
        string __raw = PlayerPrefs.GetString(pendingKey, string.Empty);
        if (!string.IsNullOrEmpty(__raw))
        {
            ScoreReport current = ScoreReport.FromString(__raw);
            if (current != null)
            {
                // If the "duplicate" status is higher, keep it
                if (current.duplicate > __new.duplicate)
                {
                    Debug.Log("UpdatePending: Keeping current (reason:uplicate): " + current.score);
                    return;
                }
                // Lower "duplicate" status means new has higher precedence
                if (current.duplicate < __new.duplicate)
                {
                    Debug.Log("UpdatePending: New has better duplicate status");
                }
                // Same duplicate status, determine by score
                else if (current.score > __new.score)
                {
                    Debug.Log("UpdatePending: Keeping current (reason:score): " + current.score);
                    return;
                }
            }
        }

        Debug.Log("UpdatePending: Using new: " + __new.score);
        PlayerPrefs.SetString(pendingKey, __new.ToString());
    }

    /// <summary>
    /// Returns null both when nothing is stored and when the stored string does not parse.
    /// </summary>
    private static ScoreReport GetPending()
    {
        string __raw = PlayerPrefs.GetString(pendingKey, string.Empty);
        if (!string.IsNullOrEmpty(__raw))
        {
            return ScoreReport.FromString(__raw);
        }

        return null;
    }

    private static void ClearPending()
    {
        // Writes an empty string rather than deleting the key; GetPending and UpdatePending both
        // treat empty as none.
        PlayerPrefs.SetString(pendingKey, string.Empty);
    }

#pragma warning disable 0169
    private static void EnqueueCache(ScoreReport __report)
    {
        int count = PlayerPrefs.GetInt(cacheSizeKey, 0);

        PlayerPrefs.SetString(cacheEntryKey + count, __report.ToString());
        ++count;

        PlayerPrefs.SetInt(cacheSizeKey, count);

        Debug.Log("Cache size: " + count);
    }

    private static ScoreReport DequeueCache()
    {
        int count = PlayerPrefs.GetInt(cacheSizeKey, 0);
        if (count <= 0)
        {
            Debug.Log("Cache empty!");
            return null;
        }

        // Get bottom entry
        string __raw = PlayerPrefs.GetString(cacheEntryKey + 0, string.Empty);

        // Push all entries one step down
        for (int i = 0; i < count - 1; ++i)
        {
            string next = PlayerPrefs.GetString(cacheEntryKey + (i + 1), string.Empty);

            PlayerPrefs.SetString(cacheEntryKey + i, next);

            Debug.Log("Copying from " + (i + 1) + " to " + i + ": " + next);
        }

        --count;
        PlayerPrefs.SetInt(cacheSizeKey, count);

        return ScoreReport.FromString(__raw);
    }
#pragma warning restore 0169

    /// <summary>
    /// Fire-and-forget form that passes no handler and a null passThrough.
    /// </summary>
    public static void ReportEvent(string __type, string __data1, string __data2, string __data3)
    {
        ReportEvent(__type, __data1, __data2, __data3, null, null);
    }

    /// <summary>
    /// Returns at once; if a handler is given, it is called later from the coroutine with the
    /// outcome.
    /// </summary>
    public static void ReportEvent(string __type, string __data1, string __data2, string __data3, ReportHandler __handler, string __passThrough)
    {
        Dummy dummy = Support.CreateObject<Dummy>("_GameService.ReportEvent");
        dummy.StartCoroutine(ReportEventAsync(__type, __data1, __data2, __data3, __handler, __passThrough, dummy.gameObject));
    }

    private static IEnumerator ReportEventAsync(string type, string data1, string data2, string data3, ReportHandler handler, string passThrough, GameObject reporter)
    {
        // StartCoroutine runs this code up to the first yield straight away, so id_supplied
        // reflects whatever ID is stored at the moment of the call.
        UserData __userData = new UserData();

        // Remember to update the php if changing these
        string hashsource = salt + type + data1 + data2 + data3 +
            __userData.id_facebook +
            __userData.id_twitter +
            __userData.id_gamecenter +
            __userData.id_ios +
            __userData.id_android +
            __userData.id_supplied +
            __userData.devicetype +
            __userData.deviceinfo;

        string hash = Support.MD5Sum(hashsource);

        // Build URL
        string url = "http://gameserver.example/event_register.php?" +
            "type=" + type +
            "&data1=" + WWW.EscapeURL(data1) +
            "&data2=" + WWW.EscapeURL(data2) +
            "&data3=" + WWW.EscapeURL(data3) +
            "&id_facebook=" + WWW.EscapeURL(__userData.id_facebook) +
            "&id_twitter=" + WWW.EscapeURL(__userData.id_twitter) +
            "&id_gamecenter=" + WWW.EscapeURL(__userData.id_gamecenter) +
            "&id_ios=" + WWW.EscapeURL(__userData.id_ios) +
            "&id_android=" + WWW.EscapeURL(__userData.id_android) +
            "&id_supplied=" + WWW.EscapeURL(__userData.id_supplied) +
            "&devicetype=" + WWW.EscapeURL(__userData.devicetype) +
            "&deviceinfo=" + WWW.EscapeURL(__userData.deviceinfo) +
            "&hash=" + hash;

        WWW request = new WWW(url);

        // Wait for response
        yield return request;

        // handler is called exactly once, on either branch, before the host object is destroyed.
        if (string.IsNullOrEmpty(request.error))
        {
            Debug.Log("ReportEvent("+type+") result: " + request.text);
            if (handler != null) handler.Invoke(true, passThrough);
        }
        else
        {
            Debug.LogError("ReportEvent("+type+"): Failed to submit event to GameService: " + request.error);
            if (handler != null) handler.Invoke(false, passThrough);
        }

        GameObject.Destroy(reporter);
    }

    /// <summary>
    /// Parses comma-separated name:value pairs into a map. Example: "a:10, b:x,,c:7" gives a=10 and
    /// c=7, because b fails the integer parse and RemoveEmptyEntries drops the empty entry. Names
    /// are trimmed, and int.TryParse accepts spaces around the value. An entry with no colon or
    /// several colons is logged and skipped. A name that appears twice makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<string, int> ParseScores(string __source)
    {
        Dictionary<string, int> scoreMap = new Dictionary<string, int>();

        char[] separators = new char[] { ',' };
        string[] entries = __source.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < entries.Length; ++i)
        {
            string[] keyValue = entries[i].Split(new char[] { ':' });
            if (keyValue.Length != 2)
            {
                Debug.LogWarning("Malformed score entry [" + i + "]: " + entries[i]);
                continue;
            }

            string name = keyValue[0].Trim();

            int value = 0;
            if (!int.TryParse(keyValue[1], out value))
            {
                continue; // Couldn't parse
            }

            scoreMap.Add(name, value);
        }

        return scoreMap;
    }

    /*
     * 
     * 
     * Server generated ID
     * 
     * 
     */

    public static string uniqueServerIdentifier
    {
        // Returns an empty string while no ID has been stored.
        get
        {
            return PlayerPrefs.GetString(sidKey, string.Empty);
        }

        // Private so that only RequestServerIdentifier assigns it, and only after a received ID
        // passes validation.
        private set
        {
            PlayerPrefs.SetString(sidKey, value);
        }
    }

    /// <summary>
    /// Requests an ID only when none is stored: after a success, later calls do nothing; after a
    /// failure, the next call tries again.
    /// </summary>
    public static void Init()
    {
        if (string.IsNullOrEmpty(uniqueServerIdentifier))
        {
            Dummy dummy = Support.CreateObject<Dummy>();
            dummy.StartCoroutine(RequestServerIdentifier(dummy.gameObject));
        }
    }

    private static IEnumerator RequestServerIdentifier(GameObject __reporter)
    {
        // Keeps the host alive across scene loads so the request can finish; every exit path
        // destroys it.
        GameObject.DontDestroyOnLoad(__reporter);

        string __url = "http://gameserver.example/generate_id.php";
        WWW __request = new WWW(__url);

        yield return __request;

        if (string.IsNullOrEmpty(__request.error))
        {
            string __serverGeneratedID = __request.text;
            Debug.Log("ID received from server, verifying...");

            // The expected form is prefix_body_check in exactly three parts, so a body that
            // contains an underscore is rejected.
            string[] __parts = __request.text.Split(new char[] { '_' });

            if (__parts.Length != 3)
            {
                Debug.LogError("Bad id response: Invalid format");
                GameObject.Destroy(__reporter);
                yield break;
            }

            string __prefix = __parts[0];
            string __body = __parts[1];
            string __check = __parts[2];

            if (__prefix != "rp")
            {
                Debug.Log("Bad id response: Bad prefix");
                GameObject.Destroy(__reporter);
                yield break;
            }

            // The check part must equal the five characters at index 5 through 9 of the hash of
            // salt, prefix, an underscore and body.
            string __hash = Support.MD5Sum(salt + __prefix + "_" + __body);
            string __validation = __hash.Substring(5, 5);

            if (__validation != __check)
            {
                Debug.LogError("Bad id response: Check failed");
                GameObject.Destroy(__reporter);
                yield break;
            }

            Debug.Log("ID from server is valid");
            // Stores the whole response text, check part included. The newuser event that follows,
            // with screen size, memory and OS, is sent only after a successful first fetch.
            GameService.uniqueServerIdentifier = __serverGeneratedID;

            // uniqueServerIdentifier is set, it's a new user
            GameService.ReportEvent("newuser",
                Screen.width + "x" + Screen.height,
                SystemInfo.systemMemorySize.ToString(),
                SystemInfo.operatingSystem);
        }
        else
        {
            Debug.LogError("Error getting id from server: " + __request.error);
        }

        GameObject.Destroy(__reporter);
    }
}
