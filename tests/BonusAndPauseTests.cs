/*
 * Checks the timed bonuses and the pause menu in matches played through the Play helpers, reading
 * the shown lines. BonusAppears plays up to the bonus roll, and Loot walks player 1 onto the spawn
 * point. Walk measures how far player 1 travels, so the tests can compare effects before and after
 * their timers run out.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class BonusAndPauseTests
{
	static readonly Vector3 s_BonusSpawn = new Vector3(0, -2.5f, 0);

	static string[] Bonuses()
	{
		return Engine.Show().Split('\n').Where(l => l.StartsWith("Bonus") && !l.StartsWith("Bonuses")).ToArray();
	}

	// Chance is fixed just before the roll, 20 s into the match, so that it gives this bonus.
	static void BonusAppears(int seed, string bonus)
	{
		Match(1, 2);
		Wait(19.5f);
		Assert.Empty(Bonuses());
		UnityEngine.Random.InitState(seed);
		Wait(0.5f);
		Assert.Equal(s_BonusSpawn, At(bonus));
	}

	static void Loot(string bonus)
	{
		WalkTo(1, s_BonusSpawn, () => Line(bonus) == null);
		// WalkTo leaves the stick at its last setting, so the stick is released and one frame is
		// run to stop player 1 on the bonus.
		Input.SetAxis("L_XAxis_1", 0);
		Input.SetAxis("L_YAxis_1", 0);
		Engine.Step();
	}

	/// <summary>
	/// Each call takes one second: half with the stick held, half released, so any glide is counted
	/// too; a normal walk covers between 1.5 and 2.5.
	/// </summary>
	static float Walk(float x)
	{
		float start = Player(1).transform.position.x;
		Input.SetAxis("L_XAxis_1", x);
		Wait(0.5f);
		Input.SetAxis("L_XAxis_1", 0);
		Wait(0.5f);
		return Mathf.Abs(Player(1).transform.position.x - start);
	}

	[Fact]
	public void ABonusAppearsAfterTwentySecondsAndTheNextOneAfterItIsLooted()
	{
		BonusAppears(1, "BonusSpeed");
		Assert.Single(Bonuses());
		Loot("BonusSpeed");
		Walk(1);
		// With Walk's second this is 19.8 s after the loot, so there is no bonus yet; 0.3 s more
		// gives 20.1 s and the next bonus.
		Wait(18.8f);
		Assert.Empty(Bonuses());
		Wait(0.3f);
		Assert.Contains(" at (0, -2.5)", Bonuses().Single());
	}

	[Fact]
	public void SpeedBonusDoublesTheSpeedForFiveSeconds()
	{
		BonusAppears(1, "BonusSpeed");
		Loot("BonusSpeed");
		Wait(0.5f);
		float fast = Walk(1);
		// The fast walk ended 1.5 s after the loot; 4 s more puts the normal walk past the five
		// seconds.
		Wait(4);
		float normal = Walk(-1);
		Assert.InRange(fast / normal, 1.9f, 2.1f);
		Assert.InRange(normal, 1.5f, 2.5f);
	}

	[Fact]
	public void TourbilolSpinsAndFiresWithoutAmmoForTwoSeconds()
	{
		BonusAppears(5, "BonusTourbilol");
		Loot("BonusTourbilol");
		float before = Player(1).transform.eulerAngles.z;
		Wait(0.25f);
		Assert.Equal((before + 180) % 360, Player(1).transform.eulerAngles.z, 1);
		Wait(0.375f);
		// Six to eight beams within 0.625 s, while the ammo stays at 6, show firing that costs
		// nothing.
		Assert.InRange(Engine.Show("Laser/Beam").Split('\n').Count(l => l.Length > 0), 6, 8);
		Assert.Equal(6, Player(1).m_Weapon.m_Amo);
		Wait(1.6f);
		// By about 2.2 s the spin has ended: the angle holds still, and a shot spends a shell
		// again.
		float after = Player(1).transform.eulerAngles.z;
		Wait(0.5f);
		Assert.Equal(after, Player(1).transform.eulerAngles.z);
		Press("RB_1");
		Assert.Equal(5, Player(1).m_Weapon.m_Amo);
	}

	[Fact]
	public void InfiniteAmmoFiresWithoutSpendingForFiveSeconds()
	{
		BonusAppears(0, "BonusInfiniteAmo");
		Loot("BonusInfiniteAmo");
		// Seven shots, one more than a full load, spend nothing and never click empty.
		for (int shot = 0; shot < 7; shot++)
		{
			Press("RB_1");
			Wait(0.55f);
		}
		Assert.Equal(6, Player(1).m_Weapon.m_Amo);
		Assert.DoesNotContain("playing empty", Engine.Show("Sounds"));
		// This carries past the five seconds, so the next shot spends one.
		Wait(1.5f);
		Press("RB_1");
		Assert.Equal(5, Player(1).m_Weapon.m_Amo);
	}

	[Fact]
	public void StartPausesTheMatchAndOnlyThePausingPadResumes()
	{
		Match(1, 2);
		Press("Start_2");
		Assert.NotNull(Line("StartMenu/Panel"));
		Assert.Equal("StartMenu/Text  text \"PAUSE\" alpha 1", Line("StartMenu/Text"));
		Assert.Equal(0, Time.timeScale);
		float time = Time.time;
		// Pad 1's stick, fire and Start during the pause change nothing: the position, ammo and
		// clock checked below stay put.
		Input.SetAxis("L_XAxis_1", 1);
		Press("RB_1");
		Wait(0.5f);
		Press("Start_1");
		Assert.Equal(-5, Player(1).transform.position.x);
		Assert.Equal(6, Player(1).m_Weapon.m_Amo);
		Assert.Equal(time, Time.time);
		Assert.NotNull(Line("StartMenu/Panel"));
		Press("Start_2");
		Assert.Null(Line("StartMenu/Panel"));
		Wait(0.5f);
		Assert.True(Player(1).transform.position.x > -4);
	}

	[Fact]
	public void BackOnThePausingPadReturnsToTheMenuWithOneCarriedData()
	{
		Match(1, 2);
		CDataPassingThroughScenes carried = CDataPassingThroughScenes.INSTANCE;
		Press("Start_1");
		Press("Back_2");
		Assert.Equal(1, Application.loadedLevel);
		Press("Back_1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		// After the fade, scene 0 still holds one carried-data object, the same one as before, and
		// shows the validation without any pad joining again.
		Wait(1.5f);
		Assert.Single(Engine.Show("CarriedData").Trim().Split('\n'));
		Assert.Same(carried, CDataPassingThroughScenes.INSTANCE);
		Assert.NotNull(Line("CarriedData"));
		Assert.NotNull(Line("Canvas/Validation"));
	}
}
