/*
 * Gun that sits under a player and fires instant rays. Cast plays the shot, shows the fire sprite,
 * can spend ammo and update the HUD, then casts a ray from each start point. A ray that reaches a
 * live player calls Hit on that player and AddKill on the owner, and each ray gets a coloured
 * laser. Update counts down the fire-rate cooldown that CanShoot checks, and the timer that
 * switches back to the idle sprite.
 */
using UnityEngine;

public class CWeapon : MonoBehaviour 
{
	// Start
	public float m_ReloadTimeCurrent = 0.0f;
	public float m_FireRate = 0.5f;
	/// <summary>
	/// Ray length, also used as the beam length when a ray hits nothing.
	/// </summary>
	private float m_Dist = 1000.0f;
	public int m_MaxAmo = 6;	// outside blessing...
	public int m_Amo = 6;
	/// <summary>
	/// One ray and one beam for each entry, so a single shot can hit several players.
	/// </summary>
	public Transform[] m_CastStart;

	// Graphics
	public GameObject m_Display;
	public GameObject m_FireSrite;
	public GameObject m_IdleSprite;
	public float m_FireDisapearTime = 0.2f;
	/// <summary>
	/// Time the fire sprite has left; Start zeroes it so no swap happens before the first shot.
	/// </summary>
	private float m_CurrentDisapearTime = 0.2f;

	// owner
	public CPlayer m_Owner;


	// Sound
	public AudioClip[] m_ShotSounds;
	public AudioClip m_EmptySound;
	public AudioClip m_ReFillSound;

	///////////////////////////////////////////////
	/*
	 *	Main Flow
	 */
	///////////////////////////////////////////////
	void Start() 
	{
		m_CurrentDisapearTime = 0.0f;

		m_Amo = m_MaxAmo;
		// The weapon's parent must carry the CPlayer, which HUD lookups and kill credit go
		// through.
		m_Owner = this.transform.parent.GetComponent<CPlayer>();
	}
	
	///////////////////////////////////////////////
	void Update() 
	{
		// Time
		if( m_ReloadTimeCurrent > 0.0f )
		{
			m_ReloadTimeCurrent -= Time.deltaTime;
		}

		if(m_CurrentDisapearTime > 0.0f)
		{
			m_CurrentDisapearTime -= Time.deltaTime;
			if( m_CurrentDisapearTime < 0.0f )
			{
				m_CurrentDisapearTime = 0.0f;
				// Change sprite
				m_IdleSprite.SetActive(true);
				m_FireSrite.SetActive(false);
			}
		}
	}

	///////////////////////////////////////////////
	/*
	 *	Public flow
	 */
	///////////////////////////////////////////////
	public CPlayer Cast( Transform Pos, Vector3 Up, bool ConsumeAmo = true )
	{
		// Cast does not check CanShoot; callers gate it.
		Fire();
		if( ConsumeAmo )
		{
			// Down ammo
			m_Amo--;

			// Display ammo
			int CameraIndex = CCameraManager.INSTANCE.GetPlayerAttachedToCameraIndex(m_Owner);
			CHUDController.INSTANCE.SetAmmoForPlayer(CameraIndex, m_Amo);
		}
		
		// Restart counter of shot/s
		m_ReloadTimeCurrent = m_FireRate;

		// Hit ray
		RaycastHit2D RayHit;
		// Returns the CPlayer found on the last ray that struck a collider, which may be null or a
		// player who was skipped.
		CPlayer PlayerHit = null;

		// Check each raycast
		foreach( Transform start in m_CastStart )
		{
			RayHit = Physics2D.Raycast(start.position, start.up, m_Dist);
			// A miss leaves distance 0, so its beam takes the full range.
			float RealDist = RayHit.collider != null ? RayHit.distance : m_Dist;

			Debug.DrawLine( start.position, start.position + start.up * RealDist, Color.red, 0.2f );

			// Dead players and players already hit this frame are skipped; Hit sets both flags, so
			// a second ray of the same shot passes over the victim.
			if( RayHit.collider != null && RayHit.collider.gameObject != null)
			{
				// Player check
				PlayerHit = RayHit.collider.gameObject.GetComponent<CPlayer>();
				if( PlayerHit != null && !PlayerHit.m_AlreadyHitThisFrame && !PlayerHit.m_IsDead )
				{
					// Old Man HS
					PlayerHit.Hit(start.rotation.eulerAngles + new Vector3(0.0f, 0.0f, 180.0f) );
					m_Owner.AddKill(PlayerHit);
				}
			}

			// Display laser
			int CameraIndex = CCameraManager.INSTANCE.GetPlayerAttachedToCameraIndex(m_Owner);
			// The beam takes the background colour of the HUD slot for the owner's camera.
			DisplayLaserBeam( RealDist, start.position, start.up, CHUDController.INSTANCE.m_BGColors[CameraIndex] );
		}
		return PlayerHit;
	}

	///////////////////////////////////////////////
	public bool CanShoot( bool InfiniteAmo = false)
	{
		// For example, with 0 ammo and no bonus this is false; with infinite ammo it is true once
		// the cooldown has reached 0.
		return ((m_Amo > 0 || InfiniteAmo) && m_ReloadTimeCurrent <= 0.0f);
	}

	///////////////////////////////////////////////
	public void RefillAmo()
	{		
		PlayRefillSound();
		// Also plays the refill sound; ammo is reset to m_MaxAmo.
		m_Amo = m_MaxAmo;
	}

	///////////////////////////////////////////////
	public void DisplayLaserBeam( float Dist, Vector3 Pos, Vector3 Up, Color col)
	{
		// Create laser
		GameObject Laser = GameObject.Instantiate(m_Display) as GameObject;
		// The beam is moved 2.5 units toward negative z from the ray start.
		Laser.transform.position = Pos - new Vector3(0.0f, 0.0f, 2.5f);
		Laser.transform.up = Up;
		// After up is aligned with the ray, a 90 degree turn puts the local x axis along the ray,
		// so the x scale sets the beam length.
		Laser.transform.Rotate( new Vector3( 0.0f, 0.0f, 90.0f ) );
		// A 5-unit hit gives an x scale of 10.
		Laser.transform.localScale = new Vector3(Dist * 2.0f, Laser.transform.localScale.y, 1.0f);

		// Color laser
		Laser.GetComponent<CLaser>().m_LaserRenderer.material.color = col;

	}

	///////////////////////////////////////////////
	/*
	 *	Management
	 */
	///////////////////////////////////////////////
	public void Equip()
	{
		// Change sprite
		m_IdleSprite.SetActive( true );
		// Shows the idle sprite and hides the fire sprite.
		m_FireSrite.SetActive( false );
	}

	public void Fire()
	{
		// Play Shot sound
		PlayShotSound();

		// Change sprite
		m_CurrentDisapearTime = m_FireDisapearTime;
		// The fire sprite stays for m_FireDisapearTime, then Update restores the idle sprite.
		m_IdleSprite.SetActive(false);
		m_FireSrite.SetActive(true);
	}

	///////////////////////////////////////////////
	/*
	 *	Sounds
	 */
	///////////////////////////////////////////////
	public void PlayShotSound()
	{
		// Picks one of m_ShotSounds at random, so the array needs at least one clip.
		CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_ShotSounds[Random.Range(0, m_ShotSounds.Length)]);
	}

	///////////////////////////////////////////////
	public void PlayEmptySound()
	{
		CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_EmptySound);
	}
	///////////////////////////////////////////////
	public void PlayRefillSound()
	{
		CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_ReFillSound);
	}
}
