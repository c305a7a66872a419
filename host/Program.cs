// The host: plays the Unity player's part for the game, reading typed commands from standard input.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Start();
			UnityEngine.Engine.Frame();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				if (!Commands.Execute(line))
					break;
			}
			return 0;
		}
	}
}
