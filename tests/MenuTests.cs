/*
 * Checks the menu scene from fade and splash through joining, row locking, the pad draw and level
 * choice, then the blinking text, sound volumes and camera size. Tests drive the pads with Play's
 * Press and Push, step frames and read the shown lines. RowOf turns a pad's icon line into the
 * name of the row it sits on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void FadeInGoesFromOpaqueWhiteToClearThenOpensTheMenu()
	{
		Menu();
		Engine.Step();
		Assert.Equal("Canvas/Fader  raw image colour (1, 1, 1, 0.95)", Line("Canvas/Fader"));
		Assert.Null(Line("Canvas/Validation"));
		Wait(0.5f);
		// Start pressed while the fade runs leaves the splash up; once the fader is clear the
		// validation line appears.
		Press("Start_1");
		Assert.NotNull(Line("Canvas/Splash"));
		Assert.Null(Line("Canvas/Validation"));
		Wait(0.5f);
		Assert.Equal("Canvas/Fader  raw image colour (1, 1, 1, 0)", Line("Canvas/Fader"));
		Assert.NotNull(Line("Canvas/Validation"));
	}

	[Fact]
	public void StartOnAnyPadPassesTheSplash()
	{
		Menu();
		Wait(1.5f);
		Press("Start_3");
		Assert.Null(Line("Canvas/Splash"));
		Assert.Null(Line("Canvas/Validation"));
		Assert.StartsWith("Canvas/BlinkingText  text \"Press START to join\"", Line("Canvas/BlinkingText"));
		Assert.Contains("playing Menu_start at 0.7", Engine.Show("Sounds"));
	}

	[Fact]
	public void PadsJoinOnTheirOwnRowAndLeaveWithB()
	{
		Joining();
		// A_2 joins pad 2 on the Alien row and Start_4 joins pad 4 on AfroMan, each pad on row pad
		// - 1.
		Press("A_2");
		Press("Start_4");
		Assert.EndsWith("image pad2_icon colour (1, 1, 1, 1)", Line("Canvas/Characters/Alien/PlayersBottom/Pad2"));
		Assert.EndsWith("image pad4_icon colour (1, 1, 1, 1)", Line("Canvas/Characters/AfroMan/PlayersBottom/Pad4"));
		Press("B_2");
		Assert.EndsWith("image empty colour (1, 1, 1, 1)", Line("Canvas/Characters/Alien/PlayersBottom/Pad2"));
		Assert.Contains("playing Menu_back", Engine.Show("Sounds"));
	}

	static string RowOf(int pad)
	{
		// The row is the third segment of the icon line's path, "Alien" in
		// "Canvas/Characters/Alien/PlayersBottom/Pad2"; Single throws when no line shows the icon.
		return Engine.Show("/Pad" + pad).Split('\n').Single(l => l.Contains("pad" + pad + "_icon")).Split('/')[2];
	}

	[Fact]
	public void StickMovesTheIconOneRowAPushAndWraps()
	{
		Joining();
		Press("A_1");
		Push("L_XAxis_1", 1);
		Assert.Equal("Alien", RowOf(1));
		// A half push still moves one row: Alien, then OldMan, then past the left end to Zombie,
		// and right again to OldMan.
		Push("L_XAxis_1", -0.5f);
		Push("L_XAxis_1", -1);
		Assert.Equal("Zombie", RowOf(1));
		Push("L_XAxis_1", 1);
		Assert.Equal("OldMan", RowOf(1));
	}

	[Fact]
	public void ALocksTheRowAndBUnlocksIt()
	{
		Joining();
		Press("A_1");
		Press("A_1");
		Assert.EndsWith("image pad1_icon colour (1, 1, 1, 1)", Line("Canvas/Characters/OldMan/PlayerTop"));
		Assert.EndsWith("image empty colour (1, 1, 1, 1)", Line("Canvas/Characters/OldMan/PlayersBottom/Pad1"));
		Assert.Contains("playing OldMan_welcome at 1", Engine.Show("Sounds"));
		// Once locked, the icon sits in the top slot, where the "/Pad1" search finds no icon line,
		// so RowOf throws; the push has not moved it, since B leaves it on OldMan.
		Push("L_XAxis_1", 1);
		Assert.Throws<System.InvalidOperationException>(() => RowOf(1));
		Press("B_1");
		Assert.EndsWith("image empty colour (1, 1, 1, 1)", Line("Canvas/Characters/OldMan/PlayerTop"));
		Assert.Equal("OldMan", RowOf(1));
	}

	[Fact]
	public void TheZombieRowAndAHeldRowRefuseTheLock()
	{
		Joining();
		Press("A_1");
		Press("A_2");
		Press("A_2");
		// Pad 2 holds Alien, so pad 1's lock there is refused and its icon stays below.
		Push("L_XAxis_1", 1);
		Press("A_1");
		Assert.EndsWith("image pad2_icon colour (1, 1, 1, 1)", Line("Canvas/Characters/Alien/PlayerTop"));
		Assert.Equal("Alien", RowOf(1));
		Push("L_XAxis_1", -1);
		Push("L_XAxis_1", -1);
		// Zombie can never be locked: the refusal and its text appear, are gone within 2.6 s, and
		// then the stick moves pad 1 on to OldMan.
		Press("A_1");
		Assert.NotNull(Line("Canvas/Forbidden"));
		Assert.NotNull(Line("Canvas/ZombiesText"));
		Assert.Contains("playing Zombie_welcome", Engine.Show("Sounds"));
		Assert.EndsWith("image empty colour (1, 1, 1, 1)", Line("Canvas/Characters/Zombie/PlayerTop"));
		Wait(2.6f);
		Assert.Null(Line("Canvas/Forbidden"));
		Assert.Null(Line("Canvas/ZombiesText"));
		Push("L_XAxis_1", 1);
		Assert.Equal("OldMan", RowOf(1));
	}

	[Fact]
	public void TwoLockedPadsBringTheValidationAndStartConfirms()
	{
		Joining();
		Press("A_1");
		Press("A_1");
		// The validation needs two locked pads and goes away again when one unlocks.
		Assert.Null(Line("Canvas/Validation"));
		Press("A_2");
		Assert.Null(Line("Canvas/Validation"));
		Press("A_2");
		Assert.NotNull(Line("Canvas/Validation"));
		Press("B_2");
		Assert.Null(Line("Canvas/Validation"));
		Press("A_2");
		Press("Start_2");
		Assert.Null(Line("Canvas/Validation"));
		Assert.StartsWith("Canvas/BlinkingText  text \"Who will choose the map ?\"", Line("Canvas/BlinkingText"));
	}

	[Fact]
	public void TheDrawSpinsOverHeldRowsThenHandsTheLevelsToThatPad()
	{
		Joining();
		foreach (string button in new[] { "A_1", "A_3", "A_1", "A_3", "Start_3" })
			Press(button);
		// Pads 1 and 3 lock OldMan and FoxyLady; for a second the cursor passes only over those
		// rows, and the levels come up once it stops.
		HashSet<string> rows = new HashSet<string>();
		float start = Time.time;
		while (Time.time - start < 1)
		{
			Engine.Step();
			rows.UnionWith(Engine.Show("Cursor").Split('\n').Where(l => l.Contains("image cursor")).Select(l => l.Split('/')[2]));
		}
		Assert.Equal(new[] { "FoxyLady", "OldMan" }, rows.OrderBy(r => r));
		Assert.Null(Line("Canvas/Levels"));
		Until(() => Line("Canvas/Levels") != null);
		Assert.Null(Line("Canvas/Characters"));
		Assert.Contains("playing Menu_start", Engine.Show("Sounds"));
	}

	[Fact]
	public void TheDrawnPadBrowsesTheLevelsStoppingAtBothEnds()
	{
		int chooser = Drawn(new[] { 1, 2 }), other = 3 - chooser;
		// The other pad's push does nothing; with two levels the first push reaches Rooftop with
		// Docks shown as previous, and the second stops at the end, as do the pushes back.
		Push("L_XAxis_" + other, 1);
		Assert.EndsWith("text \"Docks\" alpha 1", Line("Canvas/Levels/Current/Title"));
		Assert.EndsWith("image empty colour (1, 1, 1, 1)", Line("Canvas/Levels/Previous/Image"));
		Push("L_XAxis_" + chooser, 1);
		Push("L_XAxis_" + chooser, 1);
		Assert.EndsWith("text \"Rooftop\" alpha 1", Line("Canvas/Levels/Current/Title"));
		Assert.EndsWith("text \"Open ground under the sky\" alpha 1", Line("Canvas/Levels/Current/Desc"));
		Assert.Contains("image level_rooftop", Line("Canvas/Levels/Current/Image"));
		Assert.Contains("image level_docks", Line("Canvas/Levels/Previous/Image"));
		Assert.Contains("image empty", Line("Canvas/Levels/Next/Image"));
		Push("L_XAxis_" + chooser, -1);
		Push("L_XAxis_" + chooser, -1);
		Assert.EndsWith("text \"Docks\" alpha 1", Line("Canvas/Levels/Current/Title"));
		Assert.Contains("image level_rooftop", Line("Canvas/Levels/Next/Image"));
	}

	[Fact]
	public void ADrawnPadStartsTheChosenLevelWithTheCharacters()
	{
		int chooser = Drawn(new[] { 1, 2 });
		// A from the other pad starts nothing, even after 2.5 s.
		Press("A_" + (3 - chooser));
		Wait(2.5f);
		Assert.Equal(0, Application.loadedLevel);
		Push("L_XAxis_" + chooser, 1);
		Press("A_" + chooser);
		Assert.Contains("playing Menu_begin", Engine.Show("Sounds"));
		// The choice is made: the stick no longer moves through the levels.
		Push("L_XAxis_" + chooser, -1);
		// The fader is partway at 0.6 alpha, reaches 1 within a second, and the level loads within
		// 66 more frames.
		Assert.Contains("(1, 1, 1, 0.6", Line("Canvas/Fader"));
		Wait(1);
		Assert.Equal(1f, CFader.INSTANCE.GetComponent<UnityEngine.UI.RawImage>().color.a);
		Assert.Null(Line("Canvas/Validation"));
		Until(() => Application.loadedLevel != 0, 1.1f);
		// Rooftop, second in the list, is level 2; pad 1 logged row 0, pad 2 row 1, and -1 marks
		// pads that did not join.
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(new[] { 0, 1, -1, -1 }, CDataPassingThroughScenes.INSTANCE.m_PlayersLogged);
	}

	[Fact]
	public void BlinkingTextSwingsBetweenItsMinimumAndOne()
	{
		Joining();
		List<float> alphas = new List<float>();
		for (int frame = 0; frame < 240; frame++)
		{
			Engine.Step();
			alphas.Add(float.Parse(Line("Canvas/BlinkingText").Split("alpha ")[1], System.Globalization.CultureInfo.InvariantCulture));
		}
		// Over 240 frames the alpha falls steadily to 0.25, then climbs back to 1.
		Assert.Equal(0.25f, alphas.Min());
		int bottom = alphas.IndexOf(0.25f);
		Assert.True(alphas.Take(bottom).SequenceEqual(alphas.Take(bottom).OrderByDescending(a => a)));
		Assert.Equal(1f, alphas.Skip(bottom).Max());
	}

	[Fact]
	public async Task SoundsOverlapOnThePoolAtTheirMenuVolumes()
	{
		Joining();
		Press("A_1");
		Press("A_1");
		string sounds = Engine.Show("Sounds");
		Assert.Contains("playing Menu_bip at 0.7", sounds);
		Assert.Contains("playing OldMan_welcome at 1", sounds);
		Press("A_2");
		Press("A_2");
		Press("Start_1");
		Assert.Contains("playing Menu_loterie at 0.45", Engine.Show("Sounds"));

		// Four pads joining, locking, unlocking and locking again at once ask for more clips than
		// the pool has sources: the run goes on and the last clip still plays.
		Joining();
		// Every pad's button is pressed in one frame and released in the next; a run that hangs
		// loses the race with the five-second delay.
		Task mashing = Task.Run(() =>
		{
			foreach (string button in new[] { "A", "A", "B", "A" })
			{
				for (int pad = 1; pad <= 4; pad++) Input.SetButton(button + "_" + pad, true);
				Engine.Step();
				for (int pad = 1; pad <= 4; pad++) Input.SetButton(button + "_" + pad, false);
				Engine.Step();
			}
		});
		Assert.Same(mashing, await Task.WhenAny(mashing, Task.Delay(5000)));
		// Pad 4 joins on the AfroMan row, so this is its welcome.
		Assert.Contains("playing AfroMan_welcome at 1", Engine.Show("Sounds"));
	}

	[Fact]
	public void PixelPerfectCameraFollowsTheScreenHeight()
	{
		// The height is set back after the frame and before the assert, so the size checked comes
		// from 640 and later tests run at 720.
		Screen.height = 640;
		Menu();
		Engine.Step();
		Screen.height = 720;
		Assert.Equal("Camera  camera rect (0, 0, 1, 1) size 10 on  at (0, 0)", Line("Camera"));
	}
}
