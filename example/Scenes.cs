/*
 * Registers one builder per scene index and builds each scene in code. Menu lays out the title
 * screen's canvas and hands all its parts to a CMenuController. Arena builds the pause screen,
 * spawn points, HUD, four cameras, four characters and four players with weapons, then the ammo,
 * bonus and data holders. Obj creates a GameObject that joins the loaded scene at once, under an
 * optional parent and at a local offset, and Add, Img, Label and Sprite each put one component on
 * such a node. Private serialized fields are filled by reflection through Set, while Prefab turns
 * finished objects into assets with Engine.Asset.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes in code, the way Unity would load them, with blank placeholder art: sprites
/// and clips named for what they show. Objects are made in the order that their Start calls need.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Rows in order. Menu uses all five, but Arena uses only the first four (OldMan to AfroMan),
	/// so Zombie gets a menu row and a welcome clip but no character, player or HUD face.
	/// </summary>
	static readonly string[] s_Rows = { "OldMan", "Alien", "FoxyLady", "AfroMan", "Zombie" };

	// Like Unity's build settings: scene 0 is the menu, level n is scene n + 1.
	public static void Register()
	{
		Engine.Register(0, Menu);
		// Scenes 1 and 2 share one builder that takes no index, so both levels get the same
		// objects at the same positions.
		Engine.Register(1, Arena);
		Engine.Register(2, Arena);
	}

	public static void Menu()
	{
		SoundPool();
		Add<CDataPassingThroughScenes>("CarriedData");
		Camera cam = Add<Camera>("Camera");
		CPixelPerfect pixelPerfect = cam.gameObject.AddComponent<CPixelPerfect>();
		pixelPerfect.spriteRatio = 32;
		pixelPerfect.targetedCam = cam;

		Transform canvas = Obj("Canvas").transform;
		CFader fader = Add<RawImage>("Fader", canvas).gameObject.AddComponent<CFader>();
		// 3f is boxed as a float, so the field must be declared float; FieldInfo.SetValue does not
		// convert between numeric types.
		Set(fader, "m_FadingSpeed", 3f);
		Image splash = Img("Splash", canvas, Art("splash"));
		Image validation = Img("Validation", canvas, Art("press_start"));
		Image forbidden = Img("Forbidden", canvas, Art("forbidden"));
		Text blinking = Label("BlinkingText", canvas, "");
		blinking.gameObject.AddComponent<CBlinkText>();
		Text zombies = Label("ZombiesText", canvas, "No zombies here!");
		zombies.gameObject.AddComponent<CBlinkText>();

		GameObject characters = Obj("Characters", canvas);
		// Five row panels, one per entry of s_Rows, each with PlayersBottom holding Pad1 to Pad4,
		// then PlayerTop and Cursor. That makes 5 × 4 = 20 pad images, all starting with no
		// sprite.
		foreach (string row in s_Rows)
		{
			Transform panel = Obj(row, characters.transform).transform;
			Transform bottom = Obj("PlayersBottom", panel).transform;
			for (int pad = 1; pad <= 4; pad++)
				Img("Pad" + pad, bottom, null);
			Img("PlayerTop", panel, null);
			Img("Cursor", panel, null);
		}

		GameObject levels = Obj("Levels", canvas);
		// Three slots for the previous, current and next level. Only Current gets the Title and
		// Desc labels, and the three go into m_LevelsContainers in this order.
		GameObject previous = Obj("Previous", levels.transform), current = Obj("Current", levels.transform), next = Obj("Next", levels.transform);
		Img("Image", previous.transform, null);
		Img("Image", current.transform, null);
		Label("Title", current.transform, "");
		Label("Desc", current.transform, "");
		Img("Image", next.transform, null);

		// Added after every object it refers to. AddComponent calls Awake at once on an active
		// object, so during Awake the fields below are still unset; all are in place by Start,
		// which runs on the next Engine.Step.
		CMenuController menu = Add<CMenuController>("Menu");
		Set(menu, "m_SplashScreen", splash.gameObject);
		Set(menu, "m_CharactersChoicePanel", characters);
		Set(menu, "m_LevelChoicePanel", levels);
		Set(menu, "m_ValidationItem", validation.gameObject);
		Set(menu, "m_IconForbidden", forbidden.gameObject);
		Set(menu, "m_BlinkingText", blinking.gameObject);
		Set(menu, "m_BlinkingTextZombies", zombies.gameObject);
		Set(menu, "m_EmptySprite", Art("empty"));
		Set(menu, "m_CursorSprite", Art("cursor"));
		// Pad icons pad1 to pad4 sit at indexes 0 to 3.
		Set(menu, "m_PlayersIconsSprites", new[] { Art("pad1_icon"), Art("pad2_icon"), Art("pad3_icon"), Art("pad4_icon") });
		Set(menu, "m_LevelsContainers", new[] { previous, current, next });
		// Sprites, titles and descriptions line up by index, with Docks at 0 and Rooftop at 1 in
		// all three arrays, so a new level needs an entry in each.
		Set(menu, "m_LevelsSprites", new[] { Art("level_docks"), Art("level_rooftop") });
		Set(menu, "m_LevelsTitles", new[] { "Docks", "Rooftop" });
		Set(menu, "m_LevelsDescriptions", new[] { "Crates and cranes by the water", "Open ground under the sky" });
		// One welcome clip per row in s_Rows order, five in all, ending with Zombie_welcome.
		Set(menu, "m_CharactersWelcomeClips", s_Rows.Select(row => Clip(row + "_welcome")).ToArray());
		Set(menu, "m_BeginClip", Clip("Menu_begin"));
		Set(menu, "m_BackClip", Clip("Menu_back"));
		Set(menu, "m_BipClip", Clip("Menu_bip"));
		Set(menu, "m_StartClip", Clip("Menu_start"));
		Set(menu, "m_LotteryClip", Clip("Menu_loterie"));
	}

	public static void Arena()
	{
		SoundPool();
		CStartMenu pause = Add<CStartMenu>("StartMenu");
		// m_Panel and m_Text are reachable from here, so they are assigned directly; Set is used
		// for the fields that are not.
		pause.m_Panel = Img("Panel", pause.transform, Art("pause_panel")).gameObject;
		pause.m_Text = Label("Text", pause.transform, "PAUSE").gameObject;
		pause.Show(false);

		CSpawnManager spawns = Add<CSpawnManager>("Spawns");
		// Spawn points at local (0, 5), (-5, 0), (5, 0) and (0, -5). Spawns itself is a root at
		// the origin, so these are also world positions.
		spawns.m_SpawnList = new[] { Point("Spawn0", spawns, 0, 5), Point("Spawn1", spawns, -5, 0), Point("Spawn2", spawns, 5, 0), Point("Spawn3", spawns, 0, -5) };

		CHUDController hud = Add<CHUDController>("HUD");
		// Each HudPanel call makes a LeftRect and a RightRect, so the two panels hold four rects
		// in all.
		Set(hud, "m_PanelTop", HudPanel("PanelTop", hud.transform));
		Set(hud, "m_PanelBottom", HudPanel("PanelBottom", hud.transform));
		// The centre score gets four labels (Text0 to Text3), the bottom score two (Text0 and
		// Text1).
		Set(hud, "m_CenterScore", HudScores("CenterScore", hud.transform, 4));
		Set(hud, "m_BottomScore", HudScores("BottomScore", hud.transform, 2));
		Set(hud, "m_EmptySprite", Art("empty"));
		// Take(4) leaves out Zombie, so the faces are OldMan_face, Alien_face, FoxyLady_face and
		// AfroMan_face, in the same order as characters 0 to 3.
		Set(hud, "m_CharacterSprites", s_Rows.Take(4).Select(row => Art(row + "_face")).ToArray());
		hud.m_BGColors = new[] { new Color(1, 0, 0, 1), new Color(0, 0, 1, 1), new Color(0, 1, 0, 1), new Color(1, 1, 0, 1) };

		CCameraManager cameras = Add<CCameraManager>("Cameras");
		// Camera0 to Camera3 are children of Cameras. Camera i is handed to player i below and
		// follows that player's CameraTarget.
		cameras.m_Cameras = Enumerable.Range(0, 4).Select(i => Add<Camera>("Camera" + i, cameras.transform)).ToArray();
		cameras.m_LimitVert = Img("LimitVert", cameras.transform, Art("limit_vertical")).gameObject;
		cameras.m_LimitHori = Img("LimitHori", cameras.transform, Art("limit_horizontal")).gameObject;
		cameras.m_PannelLogo = Img("PannelLogo", cameras.transform, Art("logo")).gameObject;

		CCharacter[] characters = new CCharacter[4];
		for (int i = 0; i < 4; i++)
		{
			string name = s_Rows[i];
			characters[i] = Add<CCharacter>(name);
			// The enum value is the loop index, so OldMan gets (Character)0 and AfroMan
			// (Character)3; this ties the enum's numbering to the order of s_Rows.
			characters[i].m_Character = (Character)i;
			characters[i].m_WalkAnim = new[] { Art(name + "_walk1"), Art(name + "_walk2") };
			characters[i].m_IdleSprite = Art(name + "_idle");
			characters[i].m_SoundHit = new[] { Clip(name + "_hit") };
			// Headshot and corpse art become prefabs outside the scene, one pair per character.
			characters[i].m_BloodHeadShotSprite = Prefab(name + "_headshot");
			characters[i].m_SpriteDead = Prefab(name + "_corpse");
		}

		// Only one laser is built, with Beam and Glow renderers as children, and then made an
		// asset. All four weapons get this same object as m_Display, and they also share the shot,
		// empty and refill clips.
		GameObject laser = Obj("Laser");
		CLaser beam = laser.AddComponent<CLaser>();
		beam.m_LaserRenderer = Add<Renderer>("Beam", laser.transform);
		beam.m_LaserRenderer2 = Add<Renderer>("Glow", laser.transform);
		Engine.Asset(laser);
		AudioClip[] shots = { Clip("shot1"), Clip("shot2") };
		AudioClip empty = Clip("empty"), refill = Clip("refill");

		CPlayer[] players = new CPlayer[4];
		for (int i = 0; i < 4; i++)
		{
			// Player names and numbers start at 1 (Player1 to Player4), while arrays start at 0,
			// so player i + 1 is paired with characters[i] and Camera i.
			CPlayer player = players[i] = Add<CPlayer>("Player" + (i + 1));
			player.gameObject.AddComponent<SpriteRenderer>();
			player.gameObject.AddComponent<Rigidbody2D>();
			player.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
			player.m_PlayerNumber = i + 1;
			player.m_Speed = 240;
			player.m_Character = characters[i];
			player.m_ScoreDisp = Label("Score", player.transform, "");
			player.m_Shadow = Sprite("Shadow", player.transform, "shadow").gameObject;
			player.m_Aim = Sprite("Aim", player.transform, "aim").gameObject;
			player.m_CameraTarget = Obj("CameraTarget", player.transform).transform;
			cameras.m_Cameras[i].gameObject.AddComponent<CFollowTarget>().m_Target = player.m_CameraTarget;

			// Add places the weapon at local (0, 0), the player's centre. CastStart at local (0,
			// 0.6) is therefore 0.1 beyond the 0.5 collider radius set above, as long as the
			// weapon stays unscaled.
			CWeapon weapon = player.m_Weapon = Add<CWeapon>("Weapon", player.transform);
			player.m_WeaponPos = weapon.transform;
			// The ray starts just outside the player's own collider.
			weapon.m_CastStart = new[] { Obj("CastStart", weapon.transform, 0, 0.6f).transform };
			weapon.m_IdleSprite = Sprite("Idle", weapon.transform, "gun_idle").gameObject;
			weapon.m_FireSrite = Sprite("Fire", weapon.transform, "gun_fire").gameObject;
			// At first only the idle gun shows, because the fire sprite starts inactive.
			weapon.m_FireSrite.SetActive(false);
			weapon.m_Display = laser;
			weapon.m_ShotSounds = shots;
			weapon.m_EmptySound = empty;
			weapon.m_ReFillSound = refill;
		}

		CAmoSpawnManager ammo = Add<CAmoSpawnManager>("Ammo");
		ammo.m_Spawns = new[] { Point("AmmoSpawn0", ammo, -3, 3), Point("AmmoSpawn1", ammo, 3, 3), Point("AmmoSpawn2", ammo, 3, -3), Point("AmmoSpawn3", ammo, -3, -3) };
		// The box is made an asset before its collider and CAmoBox are added. An asset is not
		// active in the hierarchy, so AddComponent does not wake CAmoBox here; only the copies
		// made from it are woken.
		GameObject box = Prefab("AmmoBox");
		box.AddComponent<CircleCollider2D>().isTrigger = true;
		box.AddComponent<CAmoBox>();
		ammo.m_CAmoBox = box;

		CBonusManager bonuses = Add<CBonusManager>("Bonuses");
		bonuses.m_Spawn = Point("BonusSpawn", bonuses, 0, -2.5f);
		// One prefab per bonus type, named from the enum member: BonusSpeed, BonusTourbilol and
		// BonusInfiniteAmo. Each gets a trigger collider and a CBonus holding that type.
		bonuses.m_Bonuses = new[] { BonusType.Speed, BonusType.Tourbilol, BonusType.InfiniteAmo }.Select(type =>
		{
			GameObject bonus = Prefab("Bonus" + type);
			bonus.AddComponent<CircleCollider2D>().isTrigger = true;
			bonus.AddComponent<CBonus>().m_Type = type;
			return bonus;
		}).ToArray();

		// Comes last, once the players and characters it lists exist.
		CData data = Add<CData>("Data");
		data.m_PlayersList = players;
		data.m_CharacterList = characters;
	}

	// Sixteen sources, so that clips overlap.
	static void SoundPool()
	{
		CMenuSoundManager pool = Add<CMenuSoundManager>("Sounds");
		for (int i = 0; i < 16; i++)
			Add<AudioSource>("Source" + i, pool.transform);
	}

	/// <summary>
	/// Builds LeftRect and RightRect, each holding Background, an empty Character image, Top and a
	/// ShellsContainer with Shell1 to Shell6. Children keep this creation order.
	/// </summary>
	static GameObject HudPanel(string name, Transform parent)
	{
		GameObject panel = Obj(name, parent);
		foreach (string side in new[] { "LeftRect", "RightRect" })
		{
			Transform rect = Obj(side, panel.transform).transform;
			Img("Background", rect, Art("hud_background"));
			Img("Character", rect, null);
			Img("Top", rect, Art("hud_top"));
			Transform shells = Obj("ShellsContainer", rect).transform;
			for (int i = 1; i <= 6; i++)
				Img("Shell" + i, shells, Art("shell"));
		}
		return panel;
	}

	/// <summary>
	/// Adds count empty labels, Text0 to Text(count - 1), under a Scores child.
	/// </summary>
	static GameObject HudScores(string name, Transform parent, int count)
	{
		GameObject scores = Obj(name, parent);
		Transform texts = Obj("Scores", scores.transform).transform;
		for (int i = 0; i < count; i++)
			Label("Text" + i, texts, "");
		return scores;
	}

	// A prefab: an asset with a blank sprite, not a scene object.
	static GameObject Prefab(string name)
	{
		// Sprite builds the node in the scene with art of the same name. Asset then takes it and
		// its children out, so it is not updated or shown until it is copied.
		return Engine.Asset(Sprite(name, null, name).gameObject);
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		// The new object joins the loaded scene at once. Its parent is set before its position, so
		// x and y are relative to the parent, or world values when the parent is null.
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	static Transform Point(string name, Component owner, float x, float y)
	{
		return Obj(name, owner.transform, x, y).transform;
	}

	/// <summary>
	/// A null sprite leaves the image blank, and Show prints it as none.
	/// </summary>
	static Image Img(string name, Transform parent, Sprite sprite)
	{
		Image image = Add<Image>(name, parent);
		image.sprite = sprite;
		return image;
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static SpriteRenderer Sprite(string name, Transform parent, string art)
	{
		SpriteRenderer renderer = Add<SpriteRenderer>(name, parent);
		renderer.sprite = Art(art);
		return renderer;
	}

	/// <summary>
	/// Makes a new Sprite on every call, with no cache. Art("empty") in Menu and in Arena therefore
	/// gives two different objects with the same name.
	/// </summary>
	static Sprite Art(string name)
	{
		return new Sprite(name);
	}

	/// <summary>
	/// Every clip lasts 0.2 seconds, which is how long an AudioSource reports isPlaying after
	/// PlayOneShot.
	/// </summary>
	static AudioClip Clip(string name)
	{
		return new AudioClip(name, 0.2f);
	}

	// Fills a private [SerializeField] field, as Unity's serializer does from a scene.
	static void Set(object target, string field, object value)
	{
		// GetField returns null for a misspelt name or for a private field declared in a base
		// class, and SetValue then throws NullReferenceException. A value of another type, such as
		// an int for a float field, makes SetValue throw ArgumentException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
