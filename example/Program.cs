// Starts the game in the example host: boots the loader scene, then runs one command per line of
// standard input (see README) and sends OnApplicationQuit at the end of input.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			Host.Start(Application.persistentDataPath);
			string line;
			while ((line = Console.ReadLine()) != null)
				if (!Host.Run(line)) break;
			UnityEngine.Engine.SendQuit();
		}
	}
}
