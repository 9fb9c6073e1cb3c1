using UnityEngine;
using System;

/// <summary>
/// Starts the game: builds the scene, runs its first frame, then one command a line from standard
/// input. "--editor" runs it as the editor, for the editor-only keys.
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		Application.isEditor = Array.IndexOf(args, "--editor") >= 0;
		Scene.build();
		Host.frames(1);
		Console.WriteLine(Host.status());
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line.Trim());
			string answer = Host.run(line);
			if (answer != null) {
				Console.WriteLine(answer);
			}
		}
		if (Application.quitRequested) {
			Console.WriteLine("Application quit.");
		}
	}
}
