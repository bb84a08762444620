/*
 * Runs one gamepad-driven player each frame. It reads axes and buttons whose names end in the
 * player number, moves through Rigidbody2D velocity, aims with the right stick and fires the
 * CWeapon, and counts down the timed bonuses. It also plays a death sequence that goes from
 * headshot to corpse to respawn through Init. CWeapon.Cast calls Hit on the victim and AddKill on
 * the shooter. Update does nothing while CStartMenu reports a pause, and does nothing beyond death
 * handling until CData reports the game launched.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Death stages in order: HS shows the headshot sprite, Floor shows the corpse, and Spawn is set
/// just before Init respawns the player.
/// </summary>
public enum DeathState
{
	HS,
	Floor,
	Spawn
}


public class CPlayer : MonoBehaviour 
{
	/*
	 *	Inputs section
	 */
	// Player parameters
	public DeathState m_DeathState;
	/// <summary>
	/// Suffix for every input name built in Start; Init(true) also uses it as the spawn index.
	/// </summary>
	public int m_PlayerNumber;
	/// <summary>
	/// Empty until Start builds the real input name.
	/// </summary>
	private string m_XAxis = string.Empty;
	private string m_YAxis = string.Empty;
	private string m_XAxisR = string.Empty;
	private string m_YAxisR = string.Empty;
	private string m_ButtonShoot = string.Empty;
	private string m_ButtonShoot2 = string.Empty;
	private string m_AxisShoot = string.Empty;
	private string m_AxisShoot2 = string.Empty;
	public Transform m_WeaponPos;
	public Text m_ScoreDisp;
	public Text m_AmmoDisp;
	/// <summary>
	/// Incremented by AddKill; m_ScoreDisp only shows it again on the next Init, while the HUD
	/// score changes at once.
	/// </summary>
	public int m_Score;

	// Player Init
	private bool m_Init = false;
	public float m_Speed = 1.0f;
	public CWeapon m_Weapon;
	public CCharacter m_Character;

	// Animations
	private bool m_IsWalking = false;
	public float m_LerpSpeed = 0.01f;
	public float m_WalkAnimTime = 0.25f;
	/// <summary>
	/// Countdown to the next walk frame; Init resets it to m_WalkAnimTime.
	/// </summary>
	private float m_TimeBeforeNextFrameWalkAnim = 0.25f;
	private int m_AnimFrameIndex = 0;
	public GameObject m_Aim;
	public Transform m_CameraTarget;
	public GameObject m_Shadow;
		
	// Colors management
	public Color m_PlayerColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

	// Move vector
	private Vector3 m_SpeedMove = new Vector3();

	// Shooting status
	private bool m_AxisShootReleased = true;
	private bool m_AxisShootReleased2 = true;
	/// <summary>
	/// Cleared at the start of every unpaused Update and set by Hit; CWeapon.Cast skips players
	/// with this flag or m_IsDead, so one shot kills a player once.
	/// </summary>
	public bool m_AlreadyHitThisFrame = false;

	// Player status
	public bool m_IsDead = false;

	// Death
	public float m_HeadShotDissapearTime = 0.4f;
	/// <summary>
	/// Seconds the corpse stays before the respawn.
	/// </summary>
	public float m_DeathFloorTime = 0.5f;

	// Temp
	private float m_CurHSTime = 0.0f;
	/// <summary>
	/// Countdown for the Floor stage, loaded from m_DeathFloorTime when HS ends.
	/// </summary>
	private float m_CurDeathFloorTime = 0.0f;

	// Bonuses
	private bool m_SpeedBonusActivated = false;
	/// <summary>
	/// Seconds left on the speed bonus; ActivateSpeedBonus overwrites it, so a second pickup
	/// restarts the timer rather than adding to it.
	/// </summary>
	private float m_SpeedBonusTimeLeft = 1.0f;
	/// <summary>
	/// Multiplies m_Speed in ManageMove while the speed bonus is active.
	/// </summary>
	private float m_SpeedBonusRatio = 1.0f;

	private bool m_TourbilolBonusActivated = false;
	private float m_TourbilolBonusTimeLeft = 1.0f;
	/// <summary>
	/// Degrees per second added to the z rotation while spinning.
	/// </summary>
	private float m_TourbilolBonusTurnSpeed = 1.0f;
	/// <summary>
	/// Seconds between the automatic shots fired while spinning.
	/// </summary>
	private float m_TourbilolBonusFireSpeed = 1.0f;

	/// <summary>
	/// Countdown to the next automatic spin shot.
	/// </summary>
	private float m_CurTourbilolFireTimeLeft = 0.0f;
	
	private bool m_InfiniteAmoBonusActivated = false;
	/// <summary>
	/// Seconds left of free shots; no ammo is spent while it runs.
	/// </summary>
	private float m_InfiniteAmoTimeLeft = 0.0f;

	/// <summary>
	/// Camera that UpdateCam moves onto the player.
	/// </summary>
	public Transform m_Cam;
	/// <summary>
	/// Headshot instance created in Hit and destroyed when the HS stage ends.
	/// </summary>
	public GameObject m_SpriteHeadShot;

	///////////////////////////////////////////////
	/*
	 *	Main Flow
	 */
	///////////////////////////////////////////////
	/// 
	void Start()
	{		
		// For example, player 2 reads the axis "L_XAxis_2"; each name must exist in the Unity
		// input settings, or the input calls throw.
		m_XAxis = "L_XAxis_"  		+ m_PlayerNumber.ToString();
		m_YAxis = "L_YAxis_"  		+ m_PlayerNumber.ToString();
		m_XAxisR = "R_XAxis_"		+ m_PlayerNumber.ToString();
		m_YAxisR = "R_YAxis_"		+ m_PlayerNumber.ToString();
		m_ButtonShoot = "RB_"		+ m_PlayerNumber.ToString();
		m_ButtonShoot2 = "LB_" 		+ m_PlayerNumber.ToString();
		m_AxisShoot = "TriggersR_" 	+ m_PlayerNumber.ToString();
		m_AxisShoot2 = "TriggersL_" + m_PlayerNumber.ToString();
	}


	// Update is called once per frame
	void Update () 
	{

		// Returning before any countdown freezes bonus, animation and death timers during a pause.
		if( CStartMenu.INSTANCE.m_GamePaused )
			return;


		// Reset every frame, so the guard in CWeapon.Cast only covers the current frame.
		m_AlreadyHitThisFrame = false;

		if( !m_Init )
		{
			// Runs on the first unpaused frame rather than in Start, so placement reads
			// CSpawnManager.INSTANCE, which that manager sets in its own Start.
			Init(true);
			m_Init = true;
		}

		// Active
		if( CData.INSTANCE.m_Launched && !m_IsDead )
		{

			// Bonus check
			if( m_SpeedBonusActivated )
			{
				m_SpeedBonusTimeLeft -= Time.deltaTime;
				if( m_SpeedBonusTimeLeft <= 0.0f )
				{
					m_SpeedBonusTimeLeft = 0.0f;
					m_SpeedBonusActivated = false;
				}
			}

			// The time is not clamped here, and ActivateInfiniteAmmoBonus overwrites it anyway.
			if( m_InfiniteAmoBonusActivated )
			{
				m_InfiniteAmoTimeLeft -= Time.deltaTime;
				if( m_InfiniteAmoTimeLeft <= 0.0f )
					m_InfiniteAmoBonusActivated = false;
			}

			// Move management
			ManageMove();

			// While spinning, the automatic spin and fire below replace stick aiming and manual
			// shooting.
			if( !m_TourbilolBonusActivated )
			{
				// Rotation management
				// Rotation quand on utilise pas les directional pad
				if( Mathf.Abs(Input.GetAxis(m_YAxisR)) + Mathf.Abs(Input.GetAxis(m_XAxisR)) > 0.9f)
				{
					// Angle in degrees from the right stick, with Y negated. The 90 subtracted
					// next makes transform.up, the firing direction, follow the stick: stick right
					// (1,0) gives atan2 0, then z = -90, which turns up to +x. The sum threshold
					// above is a dead zone, so releasing the stick keeps the last aim.
					Vector3 Eulerio = new Vector3(0.0f, 0.0f, Mathf.Atan2(-Input.GetAxis(m_YAxisR), Input.GetAxis(m_XAxisR)) * 180.0f / Mathf.PI);
					Eulerio.z -= 90.0f;
					transform.eulerAngles = Eulerio;
				}
				

				// Shoot management
				if( Input.GetButtonDown(m_ButtonShoot) || Input.GetButtonDown(m_ButtonShoot2) )
				{
					// Infinite ammo lets CanShoot ignore an empty magazine, but the fire-rate
					// cooldown still applies; Cast then spends ammo only when the bonus is off.
					if( m_Weapon.CanShoot(m_InfiniteAmoBonusActivated) )
					{
						m_Weapon.Cast(m_WeaponPos, transform.up, !m_InfiniteAmoBonusActivated);
					}
					else
					{
						//Play sound empty
						m_Weapon.PlayEmptySound();
					}
				}
			}
			else
			{
				// Testing
				m_CurTourbilolFireTimeLeft -= Time.deltaTime;
				if( m_CurTourbilolFireTimeLeft <= 0.0f  )
				{
					// Spin shots skip CanShoot and spend no ammo, so a fire speed of 0.1 gives ten
					// shots a second, whatever the magazine or cooldown.
					m_CurTourbilolFireTimeLeft = m_TourbilolBonusFireSpeed;
					m_Weapon.Cast(m_WeaponPos, transform.up, false);
				}

				// The rotation scales with deltaTime, so a turn speed of 360 gives one full turn
				// per second.
				Vector3 EulerSpin = new Vector3(0.0f, 0.0f, m_TourbilolBonusTurnSpeed * Time.deltaTime);
				transform.Rotate(EulerSpin);

				// Time
				m_TourbilolBonusTimeLeft -= Time.deltaTime;
				// The time left is not reset here; ActivateTourbilolBonus sets it again on the
				// next pickup.
				if( m_TourbilolBonusTimeLeft <= 0.0f )
				{
					// You are no longer tourbiloleux
					m_TourbilolBonusActivated = false;
				}
			}

			// Animate
			if( m_IsWalking )
			{
				m_TimeBeforeNextFrameWalkAnim -= Time.deltaTime;
				if( m_TimeBeforeNextFrameWalkAnim <= 0.0f )
				{
					// With 4 frames and 0.25 s per frame, the walk cycle loops once a second.
					m_TimeBeforeNextFrameWalkAnim = m_WalkAnimTime;
					m_AnimFrameIndex++;
					if( m_AnimFrameIndex >= m_Character.m_WalkAnim.Length )
						m_AnimFrameIndex = 0;
					// Set animation frame
					this.GetComponent<SpriteRenderer>().sprite = m_Character.m_WalkAnim[m_AnimFrameIndex];
				}
			}
		}

		// Inactive
		if( m_IsDead )
		{
			// Init(false) sets m_IsDead false, so this switch stops running once the player has
			// respawned.
			switch(m_DeathState)
			{
				case DeathState.HS:
					
					// Wait HS time to disapear
					m_CurHSTime -= Time.deltaTime;
					if( m_CurHSTime <= 0.0f )
					{
						m_CurHSTime = 0.0f;

						// Player on the floor
						m_CurDeathFloorTime = m_DeathFloorTime;
						// The headshot lasts m_HeadShotDissapearTime, then a corpse copy of
						// m_SpriteDead is left in the world with the player's pose.
						m_DeathState = DeathState.Floor;
						Destroy(m_SpriteHeadShot);

						GameObject NewDeadSprite = GameObject.Instantiate(m_Character.m_SpriteDead) as GameObject;
						NewDeadSprite.SetActive(true);
						NewDeadSprite.transform.position = transform.position;
						NewDeadSprite.transform.rotation = transform.rotation;

						// Hides the player's own sprites while the corpse is shown.
						Show(false);
						
					}

					break;
				case DeathState.Floor:
					// Wait death time
					m_CurDeathFloorTime -= Time.deltaTime;
					if( m_CurDeathFloorTime <= 0.0f )
					{
						m_CurDeathFloorTime = 0.0f;

						// Player dis-respawn
						m_DeathState = DeathState.Spawn;
						// Respawns at a random spawn point and clears m_IsDead.
						Init(false);
					}
					break;
				case DeathState.Spawn:
					break;
				default:
					break;
			}
		}
	}

	///////////////////////////////////////////////
	/*
	 *	Flow
	 */
	///////////////////////////////////////////////
	public void Hit( Vector3 EuleurAngleShot)
	{
		// Hit does not check m_IsDead itself; CWeapon.Cast does that before calling it.
		m_AlreadyHitThisFrame = true;

		// Player Ouch sound
		m_Character.PlaySoundHit();

		// HS draaaamatik
		this.GetComponent<Rigidbody2D>().velocity = new Vector3() ;

		// Player inactive
		m_IsDead = true;

		// Just Hit head shot
		m_CurHSTime = m_HeadShotDissapearTime;
			
		// Display head shot for some seconds
		m_SpriteHeadShot = GameObject.Instantiate(m_Character.m_BloodHeadShotSprite) as GameObject;
		// The sprite is rotated to the shot angle, which Cast reverses by 180 degrees.
		m_SpriteHeadShot.SetActive(true);
		m_SpriteHeadShot.transform.position = transform.position;
		m_SpriteHeadShot.transform.rotation = Quaternion.Euler(EuleurAngleShot);

		// Player Head shot (HS)
		m_DeathState = DeathState.HS;

		// Disable collider
		GetComponent<Collider2D>().enabled = false;

	}

	///////////////////////////////////////////////
	/*
	 *	Move
	 */
	///////////////////////////////////////////////
	void ManageMove()
	{
		// Update control vector
		Vector2 MoveVector = GetComponent<Rigidbody2D>().velocity;

		if(!m_SpeedBonusActivated)
		{
			// Lerp(target, current, 0.8) keeps 80% of the current velocity and takes 20% of the
			// stick target. With axis 1, speed 300 and deltaTime 0.016, the target is 4.8, so from
			// rest the velocity reaches 0.96 in the first frame. The target scales with frame
			// time. Y is negated like the aim stick.
			MoveVector.x = Mathf.Lerp(Input.GetAxis(m_XAxis) * m_Speed * Time.deltaTime, MoveVector.x, 0.8f);
			MoveVector.y = Mathf.Lerp(-Input.GetAxis(m_YAxis) * m_Speed * Time.deltaTime, MoveVector.y, 0.8f);
		}
		else
		{
			// Same smoothing as above, with the target multiplied by the bonus ratio.
			MoveVector.x = Mathf.Lerp(Input.GetAxis(m_XAxis) * m_Speed * m_SpeedBonusRatio * Time.deltaTime, MoveVector.x, 0.8f);
			MoveVector.y = Mathf.Lerp(-Input.GetAxis(m_YAxis) * m_Speed * m_SpeedBonusRatio * Time.deltaTime, MoveVector.y, 0.8f);
		}

		// Update move
		GetComponent<Rigidbody2D>().velocity = MoveVector;

		// Eventually play anim
		if( Mathf.Abs(MoveVector.x) > 0.25f || Mathf.Abs(MoveVector.y) > 0.25f )
		{
			// The player counts as walking once either velocity component exceeds 0.25.
			m_IsWalking= true;
		}
		else
		{
			if( m_IsWalking )
			{
				// The idle sprite is set only on the frame walking stops, so the walk animation is
				// not overwritten every frame.
				this.GetComponent<SpriteRenderer>().sprite = m_Character.m_IdleSprite;
			}
			m_IsWalking = false;
		}
	}
		
	///////////////////////////////////////////////
	/*
	 *	Others
	 */
	///////////////////////////////////////////////
	public void RefillWeapon()
	{
		// Also plays the refill sound, then shows the full magazine in the HUD slot of the camera
		// this player is attached to.
		m_Weapon.RefillAmo();

		// Display ammo
		int CameraIndex = CCameraManager.INSTANCE.GetPlayerAttachedToCameraIndex(this);
		CHUDController.INSTANCE.SetAmmoForPlayer(CameraIndex, m_Weapon.m_Amo);
	}

	///////////////////////////////////////////////
	public void AddKill( CPlayer Player )
	{
		// Display score
		int CameraIndex = CCameraManager.INSTANCE.GetPlayerAttachedToCameraIndex(this);
		// The HUD counter is found through the player's camera index; m_Score counts separately.
		CHUDController.INSTANCE.IncrementPlayerScore(CameraIndex);
		m_Score++;
	}

	///////////////////////////////////////////////
	public void Init( bool FirstTime = false)
	{
		// Reset
		m_InfiniteAmoBonusActivated = false;
		// Every bonus is cancelled on spawn, and the player is made visible and hittable again.
		m_SpeedBonusActivated = false;
		m_TourbilolBonusActivated = false;

		Show(true);

		GetComponent<Collider2D>().enabled = true;

		m_IsDead = false;
		m_TimeBeforeNextFrameWalkAnim = m_WalkAnimTime;

		m_ScoreDisp.text = "Score : " + m_Score.ToString();
		
		this.GetComponent<SpriteRenderer>().sprite = m_Character.m_IdleSprite;

		if( !FirstTime )
		{
			// A respawn picks any spawn point, so players can reappear at the same place.
			transform.position = CSpawnManager.INSTANCE.GetRandomSpawn().position;
		}
		else
		{
			// The first placement uses the spawn at m_PlayerNumber; CSpawnManager.GetSpawn falls
			// back to entry 0 when that index is 0 or out of range.
			transform.position = CSpawnManager.INSTANCE.GetSpawn(m_PlayerNumber).position;
		}

		// The magazine is refilled on every spawn, including the first.
		RefillWeapon();
	}

	///////////////////////////////////////////////
	public void UpdateCam()
	{
		Vector3 NewCamPos = transform.position;
		// Keeps the camera's own depth and copies only x and y.
		NewCamPos.z = m_Cam.position.z;
		m_Cam.position = NewCamPos;
	}

	///////////////////////////////////////////////
	public void Show( bool show )
	{
		// The cam is not disabled, it lerps to whatever culls it

		// Visuals
		m_Shadow.SetActive( show );
		// Show(false) also hides the aim indicator, whatever state it had before.
		m_Aim.SetActive( show );	// Overides whatver activation we can have in this function
		this.GetComponent<Renderer>().enabled = show;

		// The muzzle-flash sprite is hidden even when showing, so a flash cannot remain visible
		// across death or respawn.
		m_Weapon.m_FireSrite.SetActive( false );

		m_Weapon.m_IdleSprite.GetComponent<Renderer>().enabled = show;
	}

	public void DisableCharacter()
	{
		// Deactivates the whole GameObject, which stops Update.
		this.gameObject.SetActive( false );
	}

	///////////////////////////////////////////////
	/*
	 *	Bonuses
	 */
	///////////////////////////////////////////////
	public void ActivateSpeedBonus( float Ratio, float time )
	{		
		m_SpeedBonusActivated = true;
		m_SpeedBonusTimeLeft = time;
		m_SpeedBonusRatio = Ratio;
	}

	public void ActivateTourbilolBonus( float FireSpeed, float TurnSpeed, float time  )
	{
		// An active spin replaces the current timers and speeds.
		m_TourbilolBonusActivated = true;
		m_TourbilolBonusTimeLeft = time;
		m_TourbilolBonusTurnSpeed = TurnSpeed;
		m_TourbilolBonusFireSpeed = FireSpeed;
		// The first automatic shot comes one FireSpeed interval after pickup, not at once.
		m_CurTourbilolFireTimeLeft = FireSpeed;
	}

	public void ActivateInfiniteAmmoBonus( float time )
	{
		// A second pickup restarts the timer rather than extending it.
		m_InfiniteAmoTimeLeft = time;
		m_InfiniteAmoBonusActivated = true;
	}
}
