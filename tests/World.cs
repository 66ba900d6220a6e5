using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// What every test shares: a fresh engine world, and the stand-in game server on a free port of
/// this machine, reached through the GAME_SERVER setting.
/// </summary>
public static class World
{
	/// <summary>A fresh world with nothing loaded and no server set.</summary>
	public static void Fresh()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
	}

	/// <summary>Starts the stand-in server on a free port and points WWW at it. Stop it at the end.</summary>
	public static GameServer StartServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		GameServer server = new GameServer();
		server.Start(port);
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		return server;
	}
}
