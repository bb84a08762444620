using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's own scenes through the stand-in's frames, with the pads pressed as a player
/// presses them.
/// </summary>
public static class Play
{
	// A fresh start of the program: scene 0 loaded, chance fixed.
	public static void Menu()
	{
		Console.SetError(TextWriter.Null);
		Engine.Reset();
		CDataPassingThroughScenes.INSTANCE = null;
		UnityEngine.Random.InitState(1);
		Scenes.Register();
		Engine.Load(0);
	}

	// Fade done and splash passed.
	public static void Joining()
	{
		Menu();
		Wait(1.5f);
		Press("Start_1");
	}

	// The pads join on their own rows, may move (pick), lock and confirm; the draw runs to its end.
	// Returns the pad on the row where the cursor stopped: pads join on row pad - 1.
	public static int Drawn(int[] pads, Action pick = null)
	{
		Joining();
		foreach (int pad in pads)
			Press("A_" + pad);
		pick?.Invoke();
		foreach (int pad in pads)
			Press("A_" + pad);
		Press("Start_" + pads[0]);
		string row = null;
		Until(() =>
		{
			row = Engine.Show("Cursor").Split('\n').Where(l => l.Contains("image cursor")).Select(l => l.Split('/')[2]).FirstOrDefault() ?? row;
			return Line("Canvas/Levels") != null;
		});
		return Array.IndexOf(new[] { "OldMan", "Alien", "FoxyLady", "AfroMan" }, row) + 1;
	}

	// A match of these pads on the first level, after the arena's first frame.
	public static void Match(params int[] pads) { Match(pads, null); }

	public static void Match(int[] pads, Action pick)
	{
		Press("A_" + Drawn(pads, pick));
		Until(() => Application.loadedLevel != 0);
		Engine.Step();
	}

	public static void Press(string button)
	{
		Input.SetButton(button, true);
		Engine.Step();
		Input.SetButton(button, false);
		Engine.Step();
	}

	// One push of a stick, then back to rest.
	public static void Push(string axis, float value)
	{
		Input.SetAxis(axis, value);
		Wait(0.3f);
		Input.SetAxis(axis, 0);
		Engine.Step();
	}

	public static void Wait(float seconds) { Engine.Run(seconds); }

	public static void Until(Func<bool> done, float seconds = 30)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < seconds * 60, "still waiting after " + seconds + " s");
			Engine.Step();
		}
	}

	// The screen's line for exactly this path, or null when it is not shown.
	public static string Line(string path)
	{
		return Engine.Show(path).Split(Environment.NewLine).FirstOrDefault(l => l == path || l.StartsWith(path + "  "));
	}

	public static CPlayer Player(int number) { return CData.INSTANCE.m_PlayersList[number - 1]; }

	// Holds the left stick toward the point until the player is there, or until stop holds.
	public static void WalkTo(int number, Vector3 target, Func<bool> stop = null)
	{
		Until(() =>
		{
			Vector3 d = target - Player(number).transform.position;
			float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y);
			Input.SetAxis("L_XAxis_" + number, length < 0.1f ? 0 : d.x / length);
			Input.SetAxis("L_YAxis_" + number, length < 0.1f ? 0 : -d.y / length);
			return length < 0.1f || (stop != null && stop());
		}, 5);
	}

	public static Vector3 At(string path)
	{
		string[] xy = Line(path).Split(" at (")[1].Split(')')[0].Split(", ");
		return new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0);
	}
}
