/// <summary>
/// Declares a score back end's contract (start-up, score reporting, shutdown, stored score and
/// alias) alongside a static class of fixed version, service endpoint and social app configuration
/// strings.
/// </summary>
public interface ScoreInterface
{
    int storedScore     { get; }
    string alias        { get; }
    string backEndName  { get; }

    void    ReportScore(int __score);
    void    Init(); 
    void    Shutdown();
}

public static class Settings
{
    /// <summary>
    /// These are const, so their values are compiled into each call site; changing one means
    /// rebuilding every assembly that reads it.
    /// </summary>
    public const string Version                 = "v1.03";

    public const string FacebookInterfaceURL    = "http://game.example/api_facebook/";
    public const string TwitterInterfaceURL     = "http://game.example/api_twitter/";
    public const string GameServiceURL          = "http://game.example/";

    public const string FacebookAppID           = "YOUR_FACEBOOK_APP_ID";
    public const string FacebookPostImage       = "http://files.example/examplegame/share_picture.png";
    public const string FacebookPostLink        = "http://www.facebook.com/examplegame?sk=app_YOUR_FACEBOOK_PAGE_APP_ID";

    public const string TwitterConsumerKey      = "YOUR_TWITTER_CONSUMER_KEY";
    public const string TwitterConsumerSecret   = "YOUR_TWITTER_CONSUMER_SECRET";
}
