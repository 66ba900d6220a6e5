using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What every test shares: a fresh world, as a new run of the program has it, and the stand-in game
/// server on a free port of this machine, reached through the GAME_SERVER setting.
/// </summary>
public static class World
{
	/// <summary>
	/// A fresh world: nothing loaded, no server set, and the scripts' static fields (and the plugin
	/// stand-ins') back to their first values, as in a new process.
	/// </summary>
	public static void Fresh()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		foreach (Type type in typeof(Ball).Assembly.GetTypes())
			ResetStatics(type);
		foreach (Type type in typeof(Engine).Assembly.GetTypes())
			if (type.Namespace == null)
				ResetStatics(type);
	}

	static void ResetStatics(Type __type)
	{
		if (__type.ContainsGenericParameters)
			return;
		foreach (FieldInfo field in __type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			if (!field.IsLiteral && !field.IsInitOnly)
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		if (__type.TypeInitializer != null)
			__type.TypeInitializer.Invoke(null, null);
	}

	/// <summary>A fresh run of the example, taken past the splash to the main menu.</summary>
	public static Example.Host MainMenu(bool __android = false, int __width = 960, int __height = 640)
	{
		Fresh();
		Example.Host host = new Example.Host();
		host.Start(__android, __width, __height);
		host.Wait(1);
		host.Key(KeyCode.Return);
		host.Wait(2);
		return host;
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
