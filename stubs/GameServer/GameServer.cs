// Stand-in for the game's web server (not the real one): answers the addresses that the scripts in
// src/ call (player id, scores, events, friends' records, the web Twitter link, profile pictures)
// on 127.0.0.1, and keeps what it is told in memory for as long as it runs. Nobody is signed in to
// any outside service here: a Twitter user id given is taken as signed in, and there are no friends.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer
{
	public class Event
	{
		public string type;
		public string data1;
		public string data2;
		public string data3;
		public string id_facebook;
		public string id_twitter;
		public string id_gamecenter;
		public string id_ios;
		public string id_android;
		public string id_supplied;
		public string devicetype;
		public string deviceinfo;
	}

	public class Tweet
	{
		public string user;
		public string message;
	}

	public class GraphRequest
	{
		public string graphPath;
		public string httpMethod;
		/// <summary>The parameters as the JSON text the client sent.</summary>
		public string parameters;
	}

	/// <summary>
	/// The GameService salt: environment variable GAME_SERVICE_SALT, "local-salt" when unset or
	/// empty. Read each time.
	/// </summary>
	public static string Salt
	{
		get
		{
			string __salt = Environment.GetEnvironmentVariable("GAME_SERVICE_SALT");
			return string.IsNullOrEmpty(__salt) ? "local-salt" : __salt;
		}
	}

	/// <summary>As the game's Support.MD5Sum: lower-case hex MD5 of the UTF-8 bytes.</summary>
	public static string MD5Sum(string __source)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(__source)));
	}

	readonly object _lock = new object();
	readonly Dictionary<string, int> _bestScores = new Dictionary<string, int>();
	readonly List<Event> _events = new List<Event>();
	readonly List<Tweet> _tweets = new List<Tweet>();
	readonly List<GraphRequest> _graphRequests = new List<GraphRequest>();
	HttpListener _listener;
	Thread _thread;

	/// <summary>Best score of each facebook id (a copy).</summary>
	public IReadOnlyDictionary<string, int> BestScores
	{
		get { lock (_lock) return new Dictionary<string, int>(_bestScores); }
	}

	/// <summary>Events received, oldest first (a copy).</summary>
	public IReadOnlyList<Event> Events
	{
		get { lock (_lock) return _events.ToArray(); }
	}

	/// <summary>Twitter posts received, oldest first (a copy).</summary>
	public IReadOnlyList<Tweet> Tweets
	{
		get { lock (_lock) return _tweets.ToArray(); }
	}

	/// <summary>Facebook graph requests received, oldest first (a copy).</summary>
	public IReadOnlyList<GraphRequest> GraphRequests
	{
		get { lock (_lock) return _graphRequests.ToArray(); }
	}

	/// <summary>Starts answering on http://127.0.0.1:__port/ (on a background thread).</summary>
	public void Start(int __port)
	{
		_listener = new HttpListener();
		_listener.Prefixes.Add("http://127.0.0.1:" + __port + "/");
		_listener.Start();
		_thread = new Thread(Serve);
		_thread.IsBackground = true;
		_thread.Start();
	}

	public void Stop()
	{
		_listener.Close();
		_thread.Join();
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext __context;
			try
			{
				__context = _listener.GetContext();
			}
			catch (Exception)
			{
				return; // Stopped
			}

			int __status = 200;
			string __contentType = "text/plain; charset=utf-8";
			byte[] __body;
			if (__context.Request.Url.AbsolutePath.StartsWith("/pictures/"))
			{
				__contentType = "image/png";
				__body = blankPng;
			}
			else
			{
				__body = Encoding.UTF8.GetBytes(Answer(__context.Request, ref __status, ref __contentType));
			}
			__context.Response.StatusCode = __status;
			__context.Response.ContentType = __contentType;
			__context.Response.ContentLength64 = __body.Length;
			__context.Response.OutputStream.Write(__body, 0, __body.Length);
			__context.Response.Close();
		}
	}

	string Answer(HttpListenerRequest __request, ref int __status, ref string __contentType)
	{
		string __raw = __request.RawUrl;
		int __mark = __raw.IndexOf('?');
		string __path = __mark < 0 ? __raw : __raw.Substring(0, __mark);
		// Form-url-decoding, as the client escapes: '+' is a space.
		NameValueCollection __query = HttpUtility.ParseQueryString(__mark < 0 ? string.Empty : __raw.Substring(__mark + 1));

		switch (__path)
		{
			case "/generate_id.php":
			{
				string __body = RandomNumberGenerator.GetString("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", 16);
				return "rp_" + __body + "_" + MD5Sum(Salt + "rp_" + __body).Substring(5, 5);
			}

			case "/score_register.php":
			{
				string __hashSource = Salt + Get(__query, "score") +
					Get(__query, "id_facebook") +
					Get(__query, "id_twitter") +
					Get(__query, "id_gamecenter") +
					Get(__query, "id_ios") +
					Get(__query, "id_android") +
					Get(__query, "id_supplied") +
					Get(__query, "devicetype") +
					Get(__query, "deviceinfo") +
					Get(__query, "duplicate");
				if (MD5Sum(__hashSource) != Get(__query, "hash"))
				{
					__status = 403;
					return "bad hash";
				}

				int __score;
				if (!int.TryParse(Get(__query, "score"), out __score))
				{
					__status = 400;
					return "bad score";
				}

				string __facebookID = Get(__query, "id_facebook");
				if (__facebookID != string.Empty)
				{
					lock (_lock)
					{
						int __best;
						if (!_bestScores.TryGetValue(__facebookID, out __best) || __score > __best)
							_bestScores[__facebookID] = __score;
					}
				}
				return "ok";
			}

			case "/event_register.php":
			{
				Event __event = new Event();
				__event.type = Get(__query, "type");
				__event.data1 = Get(__query, "data1");
				__event.data2 = Get(__query, "data2");
				__event.data3 = Get(__query, "data3");
				__event.id_facebook = Get(__query, "id_facebook");
				__event.id_twitter = Get(__query, "id_twitter");
				__event.id_gamecenter = Get(__query, "id_gamecenter");
				__event.id_ios = Get(__query, "id_ios");
				__event.id_android = Get(__query, "id_android");
				__event.id_supplied = Get(__query, "id_supplied");
				__event.devicetype = Get(__query, "devicetype");
				__event.deviceinfo = Get(__query, "deviceinfo");

				string __hashSource = Salt + __event.type + __event.data1 + __event.data2 + __event.data3 +
					__event.id_facebook +
					__event.id_twitter +
					__event.id_gamecenter +
					__event.id_ios +
					__event.id_android +
					__event.id_supplied +
					__event.devicetype +
					__event.deviceinfo;
				if (MD5Sum(__hashSource) != Get(__query, "hash"))
				{
					__status = 403;
					return "bad hash";
				}

				lock (_lock) _events.Add(__event);
				return "ok";
			}

			case "/get_facebook_records.php":
			{
				// Each user once: the client's parser adds every pair to a dictionary.
				List<string> __pairs = new List<string>();
				HashSet<string> __seen = new HashSet<string>();
				lock (_lock)
				{
					foreach (string __user in Get(__query, "users").Split(','))
					{
						int __score;
						if (__seen.Add(__user) && _bestScores.TryGetValue(__user, out __score))
							__pairs.Add(__user + ":" + __score);
					}
				}
				return string.Join(",", __pairs);
			}

			case "/api_twitter/twitter_userinfo.php":
			{
				string __user = Get(__query, "user");
				return __user == string.Empty ? "FAILURE" : "username=" + __user;
			}

			case "/api_twitter/twitter_post.php":
			{
				Tweet __tweet = new Tweet();
				__tweet.user = Get(__query, "user");
				__tweet.message = Get(__query, "message");
				lock (_lock) _tweets.Add(__tweet);
				return "ok";
			}

			case "/api_facebook/facebook_getFriends.php":
			{
				__contentType = "application/json";
				return "[]";
			}

			case "/api_facebook/facebook_performGraphRequest.php":
			{
				GraphRequest __graphRequest = new GraphRequest();
				__graphRequest.graphPath = Get(__query, "graphPath");
				__graphRequest.httpMethod = Get(__query, "httpMethod");
				__graphRequest.parameters = Get(__query, "params");
				lock (_lock) _graphRequests.Add(__graphRequest);
				return "ok";
			}
		}

		__status = 404;
		return "not found";
	}

	static string Get(NameValueCollection __query, string __name)
	{
		return __query[__name] ?? string.Empty;
	}

	//
	//	Blank picture: a 1x1 transparent PNG
	//

	static readonly byte[] blankPng = {
		0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A,
		// IHDR: width 1, height 1, 8 bits per channel, RGBA, default compression, filter and no interlace.
		0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01,
		0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4, 0x89,
		// IDAT: one row, filter byte 0, then one transparent pixel, zlib-compressed.
		0x00, 0x00, 0x00, 0x0D, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x60, 0x60, 0x60, 0x00,
		0x00, 0x00, 0x05, 0x00, 0x01, 0xA5, 0xF6, 0x45, 0x40,
		// IEND
		0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82
	};

	//
	//	Run on its own: GameServer PORT
	//

	static void Main(string[] args)
	{
		int __port = int.Parse(args[0]);
		GameServer __server = new GameServer();
		__server.Start(__port);
		Console.WriteLine("GameServer listening on http://127.0.0.1:" + __port + "/");

		// Runs until killed (Ctrl+C or a signal ends the process).
		Thread.Sleep(Timeout.Infinite);
	}
}
