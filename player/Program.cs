// The start: registers the scenes, loads the level selection, then reads one command a line, runs
// it and runs one frame, until the input ends or the game quits.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.LoadScene(xsSceneConfig.SCENE_NAME_SELECTION);
		Engine.RunFrame();
		string line;
		while (!Engine.quitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			Commands.Run(line);
		}
	}
}
