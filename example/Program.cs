using System;
using UnityEngine;

// Starts the game at its first scene and plays the commands read on standard input.
public static class Program {
	public static void Main() {
		Player.Start();
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
			Player.Run(line);
	}
}
