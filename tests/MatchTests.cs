/*
 * Plays matches of two, three and four pads on the first level and checks spawns, split-screen
 * cameras, HUD panels, stick movement and aim, firing, kills and the ammo box. Each test starts
 * with Play.Match and reads results from the shown lines and the players' fields; Count tallies
 * the lines under a path that contain a word.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MatchTests
{
	/// <summary>
	/// Appending 1 to 6 names player 1's shell icons in the two-pad HUD; the first shot removes
	/// Shell6.
	/// </summary>
	const string Shells = "HUD/PanelBottom/LeftRect/ShellsContainer/Shell";

	static int Count(string word, string what)
	{
		return Engine.Show(word).Split('\n').Count(l => l.Contains(what));
	}

	[Fact]
	public void JoinedPadsPlayTheirCharactersFromTheirOwnSpawnsAndTheOthersAreRemoved()
	{
		// Pad 1 pushes left twice before locking, from OldMan past the Zombie row to AfroMan,
		// which the first assertion shows.
		Match(new[] { 1, 2 }, () => { Push("L_XAxis_1", -1); Push("L_XAxis_1", -1); });
		Assert.Equal("Player1  sprite AfroMan_idle  at (-5, 0) scale 1", Line("Player1"));
		Assert.Equal("Player2  sprite Alien_idle  at (5, 0) scale 1", Line("Player2"));
		Assert.Null(Line("Player3"));
		Assert.Null(Line("Player4"));
		Assert.Equal(6, Player(1).m_Weapon.m_Amo);
		Assert.True(CData.INSTANCE.m_Launched);
	}

	[Fact]
	public void ALevelOpenedWithoutTheMenuIsLaunchedWithAllFourPlayers()
	{
		// Menu only sets up scene 0; loading level 1 straight after skips the draw, and pad 4
		// still steers a player.
		Menu();
		Engine.Load(1);
		Engine.Step();
		Assert.NotNull(Line("Player4"));
		Input.SetAxis("L_XAxis_4", 1);
		Wait(0.5f);
		Assert.True(Player(4).transform.position.x > 1);
	}

	[Fact]
	public void TwoPlayersSplitTheScreenSideBySideEachCameraOnItsOwn()
	{
		Match(2, 3);
		// Rects read (x, y, width, height): pads 2 and 3 take the left and right halves, in the
		// order of cameras 0 and 1.
		Assert.StartsWith("Cameras/Camera0  camera rect (0, 0, 0.5, 1) size 7 on  at", Line("Cameras/Camera0"));
		Assert.StartsWith("Cameras/Camera1  camera rect (0.5, 0, 0.5, 1) size 7 on  at", Line("Cameras/Camera1"));
		Assert.Contains(" off ", Line("Cameras/Camera2"));
		Assert.Contains(" off ", Line("Cameras/Camera3"));
		Assert.Null(Line("Cameras/LimitHori"));
		Assert.Null(Line("Cameras/PannelLogo"));
		// A negative Y axis moves up, so player 3 ends above y = -4; each camera then sits on its
		// own player.
		Input.SetAxis("L_YAxis_3", -1);
		Wait(0.5f);
		Input.SetAxis("L_YAxis_3", 0);
		Wait(1);
		Assert.True(Player(3).transform.position.y > -4);
		Assert.Equal(At("Player2"), At("Cameras/Camera0"));
		Assert.Equal(At("Player3"), At("Cameras/Camera1"));
		Press("RB_3");
		Assert.Equal(5, Player(3).m_Weapon.m_Amo);
		Assert.Null(Line("HUD/PanelBottom/RightRect/ShellsContainer/Shell6"));
	}

	[Fact]
	public void ThreeAndFourPlayersTakeQuartersOfTheScreenAndBothHudPanels()
	{
		Match(1, 2, 3);
		// With three pads the cameras take quarters at size 5; camera 2, bottom left, sits on pad
		// 3's spawn, and the bottom-right panel stays empty with no shells.
		Assert.Equal("Cameras/Camera0  camera rect (0, 0.5, 0.5, 0.5) size 5 on  at (-5, 0)", Line("Cameras/Camera0"));
		Assert.Equal("Cameras/Camera2  camera rect (0, 0, 0.5, 0.5) size 5 on  at (0, -5)", Line("Cameras/Camera2"));
		Assert.Contains(" off ", Line("Cameras/Camera3"));
		Assert.NotNull(Line("Cameras/LimitHori"));
		Assert.NotNull(Line("Cameras/PannelLogo"));
		Assert.Contains("image FoxyLady_face", Line("HUD/PanelBottom/LeftRect/Character"));
		Assert.Contains("image empty", Line("HUD/PanelBottom/RightRect/Background"));
		Assert.Contains("image empty", Line("HUD/PanelBottom/RightRect/Character"));
		Assert.Contains("image empty", Line("HUD/PanelBottom/RightRect/Top"));
		Assert.Equal(0, Count("HUD/PanelBottom/RightRect/ShellsContainer/", "image shell"));
		Assert.Null(Line("HUD/BottomScore"));

		Match(1, 2, 3, 4);
		// The fourth pad fills the last quarter, the logo panel goes, and player 1 moves to the
		// top panel.
		Assert.Equal("Cameras/Camera3  camera rect (0.5, 0, 0.5, 0.5) size 5 on  at (0, 5)", Line("Cameras/Camera3"));
		Assert.Null(Line("Cameras/PannelLogo"));
		Assert.Contains("image OldMan_face colour (1, 1, 1, 1)", Line("HUD/PanelTop/LeftRect/Character"));
		Assert.Contains("image AfroMan_face", Line("HUD/PanelBottom/RightRect/Character"));
		Assert.Contains("colour (1, 1, 0, 1)", Line("HUD/PanelBottom/RightRect/Background"));
		Assert.Equal(6, Count("HUD/PanelBottom/RightRect/ShellsContainer/", "image shell"));
		Assert.Equal(4, Count("HUD/CenterScore/Scores/", "text \"0\""));
	}

	[Fact]
	public void TwoPlayersHudShowsCharactersColoursScoresAndShells()
	{
		Match(1, 2);
		Assert.Null(Line("HUD/PanelTop"));
		Assert.Null(Line("HUD/CenterScore"));
		Assert.Contains("image OldMan_face", Line("HUD/PanelBottom/LeftRect/Character"));
		Assert.Contains("image Alien_face", Line("HUD/PanelBottom/RightRect/Character"));
		Assert.Contains("colour (1, 0, 0, 1)", Line("HUD/PanelBottom/LeftRect/Background"));
		Assert.Contains("colour (0, 0, 1, 1)", Line("HUD/PanelBottom/RightRect/Background"));
		Assert.Equal(2, Count("HUD/BottomScore/Scores/", "text \"0\""));
		Assert.Equal(12, Count("HUD/PanelBottom/", "image shell"));
	}

	[Fact]
	public void TheLeftStickMovesThePlayerSmoothlyWithWalkFrames()
	{
		Match(1, 2);
		Input.SetAxis("L_XAxis_1", 1);
		Input.SetAxis("L_YAxis_1", 1);
		Engine.Step();
		// One frame of a full push gives only 0.8 in x, so speed builds up rather than jumping.
		Assert.Equal(0.8f, Player(1).GetComponent<Rigidbody2D>().velocity.x, 3);
		Wait(0.5f);
		Vector3 moved = Player(1).transform.position;
		Assert.InRange(moved.x, -4, -3);
		// A positive Y axis moves down: after 0.5 s the player is 1 to 2 units from (-5, 0) on
		// each axis.
		Assert.InRange(moved.y, -2, -1);
		Assert.Contains("sprite OldMan_walk", Line("Player1"));
		Input.SetAxis("L_XAxis_1", 0);
		Input.SetAxis("L_YAxis_1", 0);
		Wait(0.5f);
		Assert.Contains("sprite OldMan_idle", Line("Player1"));
		Vector3 stopped = Player(1).transform.position;
		Wait(0.5f);
		Assert.Equal(stopped.x, Player(1).transform.position.x, 2);
	}

	[Fact]
	public void TheRightStickTurnsThePlayerOnlyWhenPushedFar()
	{
		Match(1, 2);
		// A push of 0.4 on both axes, about 0.57 long, is too short to turn the player.
		Input.SetAxis("R_XAxis_1", 0.4f);
		Input.SetAxis("R_YAxis_1", 0.4f);
		Engine.Step();
		Assert.Equal(0, Player(1).transform.eulerAngles.z, 3);
		Input.SetAxis("R_XAxis_1", 0);
		Input.SetAxis("R_YAxis_1", 1);
		Engine.Step();
		// A push straight along +Y aims the player and the weapon's cast start down the screen.
		Assert.Equal(-1, Player(1).transform.up.y, 3);
		Assert.Equal(-1, Player(1).m_Weapon.m_CastStart[0].up.y, 3);
	}

	[Fact]
	public void FiringSpendsAShellWithSoundFlashAndAFadingLaser()
	{
		Match(1, 2);
		Press("RB_1");
		Assert.Contains("playing shot", Engine.Show("Sounds"));
		Assert.NotNull(Line("Player1/Weapon/Fire"));
		Assert.Null(Line("Player1/Weapon/Idle"));
		// The shot takes the highest-numbered shell; the laser's alpha is 0.9 at once and 0.6
		// after 0.3 s, and the laser is gone by 1.1 s.
		Assert.Null(Line(Shells + "6"));
		Assert.NotNull(Line(Shells + "5"));
		Assert.StartsWith("Laser/Beam  colour (1, 0, 0, 0.9", Line("Laser/Beam"));
		Assert.StartsWith("Laser/Glow  colour (1, 0, 0, 0.9", Line("Laser/Glow"));
		Wait(0.3f);
		Assert.Null(Line("Player1/Weapon/Fire"));
		Assert.NotNull(Line("Player1/Weapon/Idle"));
		Assert.StartsWith("Laser/Beam  colour (1, 0, 0, 0.6", Line("Laser/Beam"));
		Wait(0.8f);
		Assert.Null(Line("Laser"));
	}

	[Fact]
	public void FireWaitsForTheFireRateAndAnEmptyWeaponClicks()
	{
		Match(1, 2);
		Press("RB_1");
		// LB fires too, but straight after RB the fire rate holds it back: one shell gone.
		Press("LB_1");
		Assert.Equal(5, Player(1).m_Weapon.m_Amo);
		for (int shot = 0; shot < 5; shot++)
		{
			Wait(0.5f);
			Press("LB_1");
		}
		Assert.Equal(0, Player(1).m_Weapon.m_Amo);
		Assert.Equal(0, Count(Shells, "image shell"));
		Wait(1.5f);
		Press("RB_1");
		Assert.Contains("playing empty", Engine.Show("Sounds"));
		Assert.Null(Line("Laser"));
	}

	/// <summary>
	/// The half second lets the aim turn and the fire rate pass; Shoot(1, 1, 0) aims player 1 along
	/// +x, at player 2 across the arena.
	/// </summary>
	static void Shoot(int shooter, float x, float y)
	{
		Input.SetAxis("R_XAxis_" + shooter, x);
		Input.SetAxis("R_YAxis_" + shooter, y);
		Wait(0.5f);
		Press("RB_" + shooter);
	}

	[Fact]
	public void AShotPlayerDiesAndRespawnsAndTheShooterScores()
	{
		Match(1, 2);
		Shoot(1, 1, 0);
		Assert.True(Player(2).m_IsDead);
		Assert.Contains("playing Alien_hit", Engine.Show("Sounds"));
		Assert.NotNull(Line("Alien_headshot"));
		Assert.EndsWith("text \"1\" alpha 1", Line("HUD/BottomScore/Scores/Text0"));
		// A corpse replaces the headshot within 0.45 s while the hidden player stays where it
		// died; by 0.95 s it is back on a spawn point with a full load.
		Wait(0.45f);
		Assert.Null(Line("Alien_headshot"));
		Assert.StartsWith("Alien_corpse  sprite Alien_corpse", Line("Alien_corpse"));
		Assert.EndsWith("hidden  at (5, 0) scale 1", Line("Player2"));
		Wait(0.5f);
		Assert.False(Player(2).m_IsDead);
		Assert.DoesNotContain("hidden", Line("Player2"));
		Assert.Contains(Player(2).transform.position, CSpawnManager.INSTANCE.m_SpawnList.Select(s => s.position));
		Assert.Equal(6, Player(2).m_Weapon.m_Amo);
	}

	[Fact]
	public void ADeadPlayerIsNotHitAgainAndOneRayKillsOnce()
	{
		Match(1, 2);
		Shoot(1, 1, 0);
		// Shots at the dead player add nothing: the score stays 1 and player 2 scores nothing.
		Press("RB_1");
		Wait(0.2f);
		Press("RB_1");
		Assert.EndsWith("text \"1\" alpha 1", Line("HUD/BottomScore/Scores/Text0"));
		Assert.Equal(1, Player(1).m_Score);
		Assert.Equal(0, Player(2).m_Score);
		Assert.Equal(0, Count("Alien_corpse", "Alien_corpse"));
	}

	[Fact]
	public void WalkingIntoTheAmmoBoxRefillsAndMovesItElsewhere()
	{
		Match(1, 2);
		Vector3 box = At("AmmoBox");
		Assert.Contains(box, new[] { new Vector3(-3, 3, 0), new Vector3(3, 3, 0), new Vector3(3, -3, 0), new Vector3(-3, -3, 0) });
		Press("RB_1");
		Wait(0.5f);
		Press("RB_1");
		// Two shots leave 4 shells, and walking onto the box stops as soon as the ammo reads 6.
		WalkTo(1, box, () => Player(1).m_Weapon.m_Amo == 6);
		Assert.Equal(6, Count(Shells, "image shell"));
		Assert.Contains("playing refill", Engine.Show("Sounds"));
		Assert.NotEqual(box, At("AmmoBox"));
		Assert.Single(Engine.Show("AmmoBox").Trim().Split('\n'));
		// The moved box grows from scale 0, reading 0.84 at 0.35 s, 0.75 at 0.65 s and 0.76 at
		// 1.65 s.
		Assert.EndsWith("scale 0", Line("AmmoBox"));
		Wait(0.35f);
		Assert.EndsWith("scale 0.84", Line("AmmoBox"));
		Wait(0.3f);
		Assert.EndsWith("scale 0.75", Line("AmmoBox"));
		Wait(1);
		Assert.EndsWith("scale 0.76", Line("AmmoBox"));
	}
}
