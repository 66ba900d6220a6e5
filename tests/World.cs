using System;
using System.Collections;
using System.Collections.Generic;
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
	/// The first values of the static fields of the game's scripts and of the plugin stand-ins, read
	/// before any test changes them.
	/// </summary>
	static readonly List<KeyValuePair<FieldInfo, object>> _firstValues = new List<KeyValuePair<FieldInfo, object>>();

	static World()
	{
		List<Type> types = new List<Type>(typeof(Ball).Assembly.GetTypes());
		types.AddRange(Array.FindAll(typeof(Engine).Assembly.GetTypes(), t => t.Namespace == null));
		foreach (Type type in types)
			if (!type.ContainsGenericParameters)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly)
						_firstValues.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
	}

	/// <summary>
	/// A fresh world, as a new run of the program has it: nothing loaded, and those static fields back
	/// to their first values (a collection anew).
	/// </summary>
	public static void Fresh()
	{
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> first in _firstValues)
			first.Key.SetValue(null, first.Value is ICollection ? Activator.CreateInstance(first.Value.GetType()) : first.Value);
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

	/// <summary>The text shown at a path, null when nothing active shows text there.</summary>
	public static string Text(Example.Host __host, string __path)
	{
		foreach (string line in __host.Texts())
			if (line.StartsWith(__path + ": "))
				return line.Substring(__path.Length + 2);
		return null;
	}

	/// <summary>
	/// Starts the stand-in server on a free port and points WWW at it; call it before the world is
	/// started, and stop the server at the end (a later request then fails as offline).
	/// </summary>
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
