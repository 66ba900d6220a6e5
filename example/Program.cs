using System;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Parses the options (--android, --size WxH), starts the game and feeds each line of standard
	/// input to the host as a command.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] __args)
		{
			bool android = false;
			int width = 960, height = 640;
			for (int i = 0; i < __args.Length; i++)
			{
				if (__args[i] == "--android")
				{
					android = true;
				}
				else if (__args[i] == "--size" && i + 1 < __args.Length)
				{
					string[] size = __args[++i].Split('x');
					width = int.Parse(size[0]);
					height = int.Parse(size[1]);
				}
				else
				{
					Console.Error.WriteLine("usage: Example [--android] [--size WIDTHxHEIGHT] < commands");
					return 2;
				}
			}
			
			Host host = new Host();
			host.Start(android, width, height);
			
			string line;
			while (!Application.hasQuit && (line = Console.ReadLine()) != null)
			{
				if (!host.Run(line))
					break;
			}
			return 0;
		}
	}
}
