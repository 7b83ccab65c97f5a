// The game's start: builds the loader scene and runs the frame loop, printing what the game logs.
using System;
using UnityEngine;

namespace GameHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			for (int i = 0; i < args.Length - 1; i++)
				if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
			Debug.Logged = (type, text) => Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
			Scenes.Start();
			Engine.Run(3);
			Console.WriteLine("scene: " + string.Join(", ", Array.ConvertAll(Engine.Roots(), g => g.name + (g.activeInHierarchy ? "" : " (inactive)"))));
			return 0;
		}
	}
}
