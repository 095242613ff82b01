// The start: `SCENE [--android]` builds the scene, then runs frames on the commands typed on
// standard input, one a line, until the input ends.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.WriteLine("usage: player game|editor|unscramble [--android]");
			return;
		}
		Scenes.Start(args[0], Array.IndexOf(args, "--android") > 0);
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	/// <summary>
	/// click X Y, key NAME, wait SECONDS or show.
	/// </summary>
	public static void Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		if (words[0] == "click" && words.Length == 3)
		{
			Engine.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
			Engine.Frame();
		}
		else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
		{
			Engine.Press(key);
			Engine.Frame();
		}
		else if (words[0] == "wait" && words.Length == 2)
		{
			int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60);
			for (int i = 0; i < frames; i++)
				Engine.Frame();
		}
		else if (words[0] == "show")
			foreach (string drawn in Engine.Show())
				Console.WriteLine(drawn);
		else
			Console.WriteLine("unknown command: " + command);
	}
}
