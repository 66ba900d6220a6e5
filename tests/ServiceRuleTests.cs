using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules of the web services: GameService's pending score report, score lists and server id, the
/// score back ends behind ScoreManager, and FacebookBase's user list and auto login (the editor's
/// offline test users).
/// </summary>
public class ServiceRuleTests
{
	/// <summary>The main menu, signed in to the offline test users (the player is the second).</summary>
	static Example.Host SignedIn()
	{
		Example.Host host = World.MainMenu();
		FacebookBase.Instance.LogIn(null);
		host.Wait(1.1f);
		return host;
	}

	/// <summary>The scores the game hears were registered for the player, in order.</summary>
	static List<int> Registered()
	{
		List<int> scores = new List<int>();
		EventDispatcher.Instance.AddHandler("FacebookScoreRegistered", (e, p) => scores.Add(((KeyValuePair<string, int>)p).Value));
		return scores;
	}

	static void Report(Example.Host __host, int __score, bool __duplicate)
	{
		GameService.ReportScore(__score, __duplicate);
		__host.Wait(0.1f);
	}

	[Fact]
	public void GameService_AFailedReportIsKeptAndGoesFirstNextTime()
	{
		// Offline: the server stops before the world starts.
		World.StartServer().Stop();
		Example.Host host = SignedIn();
		List<int> registered = Registered();
		Report(host, 30, false);
		Assert.Empty(registered);

		GameServer server = World.StartServer();
		try
		{
			Report(host, 20, false);
			Report(host, 10, false);
			Assert.Equal(new int[] { 30, 20, 10 }, registered);
			Assert.Equal(30, server.BestScores["1000000002"]);
		}
		finally
		{
			server.Stop();
		}

		// The kept report fails again (its request goes out at once, offline), the new one then
		// goes through: the kept one stays kept and goes first next time.
		Report(host, 50, false);
		GameService.ReportScore(40, false);
		server = World.StartServer();
		try
		{
			host.Wait(0.1f);
			Report(host, 1, false);
			Assert.Equal(new int[] { 30, 20, 10, 40, 50, 1 }, registered);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void GameService_PendingReportKeepsTheDuplicateThenTheHigherScore()
	{
		// Offline: the server stops before the world starts.
		World.StartServer().Stop();
		Example.Host host = SignedIn();
		List<int> registered = Registered();
		Report(host, 10, false);
		Report(host, 30, true);  // a duplicate beats a plain report
		Report(host, 50, false); // a plain report does not beat a duplicate
		Report(host, 40, true);  // between duplicates the higher score wins
		Report(host, 20, true);

		GameServer server = World.StartServer();
		try
		{
			Report(host, 1, false);
			Assert.Equal(new int[] { 40, 1 }, registered);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void GameService_ParseScoresSkipsMalformedEntries()
	{
		World.Fresh();
		Dictionary<string, int> scores = GameService.ParseScores("1:10,,broken,2:many,3:4:5, 4 : 7,");
		Assert.Equal(2, scores.Count);
		Assert.Equal(10, scores["1"]);
		Assert.Equal(7, scores["4"]);
	}

	static string _answer;

	/// <summary>A web server on a free port that answers every request with _answer; GAME_SERVER points at it.</summary>
	static HttpListener Answering()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		Task.Run(() =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					byte[] body = Encoding.UTF8.GetBytes(_answer);
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			}
			catch (Exception)
			{
				// Closed
			}
		});
		Environment.SetEnvironmentVariable("GAME_SERVER", url);
		return listener;
	}

	[Fact]
	public void GameService_ABadServerIdIsRefused()
	{
		World.StartServer().Stop();
		Example.Host host = World.MainMenu();
		HttpListener listener = Answering();
		try
		{
			// The check is five hex digits of the salted hash of prefix and body.
			string[] answers = {
				"rp_body",
				"xx_body_" + GameServer.MD5Sum(GameServer.Salt + "xx_body").Substring(5, 5),
				"rp_body_zzzzz",
			};
			foreach (string answer in answers)
			{
				_answer = answer;
				GameService.Init();
				host.Wait(0.1f);
				Assert.Equal("", GameService.uniqueServerIdentifier);
			}
		}
		finally
		{
			listener.Close();
		}

		GameServer server = World.StartServer();
		try
		{
			GameService.Init();
			host.Wait(0.1f);
			Assert.StartsWith("rp_", GameService.uniqueServerIdentifier);
			GameServer.Event newUser = Assert.Single(server.Events, e => e.type == "newuser");
			Assert.Equal(GameService.uniqueServerIdentifier, newUser.id_supplied);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ScoreManager_RecordIsTheBestBackEndAndTiesGoToTheFirst()
	{
		GameServer server = World.StartServer();
		try
		{
			Example.Host host = World.MainMenu();
			ScoreManager scores = ScoreManager.Instance;
			Assert.Equal("N/A", scores.recordBackEnd);
			scores.ReportScore(30);
			scores.ReportScore(20);
			host.Wait(0.1f);
			Assert.Contains("MainMenu/POD_Record/TXT_Score: 30", host.Texts());
			Assert.Equal("Local", scores.recordBackEnd);

			// Signed in, the server has no score of the player yet; the next one registered ties,
			// and the tie goes to the first back end, FacebookScoreManager (the player's name).
			FacebookBase.Instance.LogIn(null);
			host.Wait(1.1f);
			Assert.Equal("Local", scores.recordBackEnd);
			scores.ReportScore(30);
			host.Wait(0.1f);
			Assert.Equal("Test User Two", scores.recordAlias);
			// A lower score registered leaves its score as it was.
			scores.ReportScore(10);
			host.Wait(0.1f);
			Assert.Equal("Test User Two", scores.recordAlias);

			// Signed out it reads 0; signed in again, the server's best comes back.
			FacebookBase.Instance.LogOut();
			Assert.Equal("Local", scores.recordBackEnd);
			FacebookBase.Instance.LogIn(null);
			host.Wait(1.1f);
			Assert.Equal("Test User Two", scores.recordAlias);
			Assert.Equal(30, scores.record);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void FacebookBase_ThePlayersOwnRowAndTheIdList()
	{
		Example.Host host = World.MainMenu();
		FacebookBase service = FacebookBase.Instance;
		Assert.Null(service.GetSelf());
		Assert.Empty(service.GetUserList());
		Assert.Equal("", service.GetUserListIDs());
		Assert.Equal("", service.GetUID());

		service.LogIn(null);
		host.Wait(1.1f);
		Assert.Equal("Test User Two", service.GetSelf().name);
		Assert.Equal("1000000002", service.GetUID());
		Assert.Equal("1000000002", Assert.Single(service.GetUserList(), u => u.isMe).uid);
		List<string> ids = new List<string>();
		for (int i = 1; i <= 10; i++)
			ids.Add("10000000" + i.ToString("00"));
		Assert.Equal(string.Join(",", ids), service.GetUserListIDs());
	}

	[Fact]
	public void FacebookBase_AutoLoginIsRememberedOnlyWhenUsersCameBack()
	{
		Example.Host host = World.MainMenu();
		FacebookBase service = FacebookBase.Instance;
		// Signed out before the users came back.
		service.LogIn(null);
		service.LogOut();
		host.Wait(1.1f);
		Assert.False(service.IsLoggedIn());
		Assert.Equal(0, PlayerPrefs.GetInt("facebookautologin", 0));

		service.LogIn(null);
		host.Wait(1.1f);
		Assert.True(service.IsLoggedIn());
		Assert.Equal(1, PlayerPrefs.GetInt("facebookautologin", 0));
	}
}
