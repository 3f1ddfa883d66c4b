// Stand-in for the Unity player: it builds the scenes, runs frames and takes typed commands as
// the device's input. Options: --data DIR (or GAME_DATA_DIR) for the persistent-data folder,
// --version math|reading|combined (or GAME_VERSION) for the build, --web-host HOST=URL (or
// GAME_WEB_HOSTS, HOST=URL;HOST=URL) to map a web service's host to a local address, --seed N.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		string version = Environment.GetEnvironmentVariable("GAME_VERSION");
		string webHosts = Environment.GetEnvironmentVariable("GAME_WEB_HOSTS");
		int seed = -1;
		for(int i = 0; i+1 < args.Length; i += 2)
		{
			switch(args[i])
			{
				case "--data": data = args[i+1]; break;
				case "--version": version = args[i+1]; break;
				case "--web-host": webHosts = args[i+1]; break;
				case "--seed": seed = int.Parse(args[i+1]); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		if(string.IsNullOrEmpty(data))
			data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");
		
		Host.Start(data, string.IsNullOrEmpty(version) ? "math" : version, webHosts, seed);
		string line;
		while(!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if(!Host.Run(line)) break;
		}
		return 0;
	}
}
