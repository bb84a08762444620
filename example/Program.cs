using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. Loads scene 0, then runs frames while it reads pad commands from
/// standard input: press NAME, axis NAME VALUE, wait SECONDS, show [WORD].
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Loaded += scene => Console.WriteLine("scene " + scene);
		Engine.Load(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float value = 0;
			bool number = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			if (words[0] == "press" && words.Length == 2)
			{
				// Down on one frame, up on the next.
				Input.SetButton(words[1], true);
				Engine.Step();
				Input.SetButton(words[1], false);
				Engine.Step();
			}
			else if (words[0] == "axis" && words.Length == 3 && number)
				Input.SetAxis(words[1], value);
			else if (words[0] == "wait" && words.Length == 2 && number)
				Engine.Run(value);
			else if (words[0] == "show" && words.Length <= 2)
				Console.Write(Engine.Show(words.Length == 2 ? words[1] : null));
			else
				Console.Error.WriteLine("cannot read: " + line);
		}
	}
}
