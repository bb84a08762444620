/*
 * Drives a menu for up to four controllers through phases tracked by bool flags. First comes a
 * splash screen that waits for any Start press once StartingFadeDone has been called. Next,
 * players join, move between character panels and lock one, and a timed lottery coroutine then
 * picks which joined player chooses the map. Finally that player alone drives a level carousel.
 * Update reads the flags each frame and sends input to the helpers for the current phase, with
 * shared state kept in arrays indexed by player (controller number minus one). EndMenu hands the
 * per-player panel choices to CDataPassingThroughScenes before loading the level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CMenuController : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Start, so it is null until this component's Start has run.
	/// </summary>
	public static CMenuController INSTANCE;
	[SerializeField] GameObject m_SplashScreen;
	[SerializeField] GameObject m_CharactersChoicePanel;
	[SerializeField] GameObject m_LevelChoicePanel;
	[SerializeField] GameObject m_ValidationItem;
	[SerializeField] GameObject m_IconForbidden;
	[SerializeField] GameObject m_BlinkingText;
	[SerializeField] GameObject m_BlinkingTextZombies;
	[SerializeField] Sprite m_EmptySprite;
	[SerializeField] Sprite m_CursorSprite;
	/// <summary>
	/// One icon per player. Its length sets how many controllers every loop polls, and it must not
	/// exceed four, the size of the per-player arrays created in Start.
	/// </summary>
	[SerializeField] Sprite[] m_PlayersIconsSprites;
	/// <summary>
	/// Three slots, read as previous, current and next level by StartLevelChoicePanel and
	/// MoveLevelChoiceLeftOrRight.
	/// </summary>
	[SerializeField] GameObject[] m_LevelsContainers;
	/// <summary>
	/// Parallel with m_LevelsTitles and m_LevelsDescriptions, all indexed by m_CurrentLevelId; its
	/// length bounds the carousel.
	/// </summary>
	[SerializeField] Sprite[] m_LevelsSprites;
	[SerializeField] string[] m_LevelsTitles;
	[SerializeField] string[] m_LevelsDescriptions;
	/// <summary>
	/// Indexed by character panel and played whenever a player tries to lock that panel.
	/// </summary>
	[SerializeField] AudioClip[] m_CharactersWelcomeClips;
	[SerializeField] AudioClip m_BeginClip;
	[SerializeField] AudioClip m_BackClip;
	[SerializeField] AudioClip m_BipClip;
	[SerializeField] AudioClip m_StartClip;
	[SerializeField] AudioClip m_LotteryClip;
	
	
	//bool private members
	bool m_StartingFadeOver;
	bool m_SplashScreenOver;
	bool m_PlayerChoiceOver;
	bool m_RandomPlayerChoiceOver;
	bool m_LotteryCoroutineStarted;
	
	//Array containers
	Image[][] m_PlayersSelectionIcons;
	/// <summary>
	/// Top image of each character panel: the icon of the player who locked it, or m_EmptySprite
	/// while free. m_PlayersSelectionIcons above is indexed [panel][player], and each unlocked
	/// player's icon in it marks the panel their cursor is on.
	/// </summary>
	Image[] m_PlayersSelectedIcons;
	/// <summary>
	/// One cursor per character panel, lit by the lottery on the panel currently drawn.
	/// </summary>
	Image[] m_RandomPlayersCursors;
	Image[] m_LevelsSelectedIcons;
	
	//integer members
	int m_NumberOfPlayersLogged;
	/// <summary>
	/// Holds different things by phase: the Start presser's panel index, then a panel index while
	/// the lottery steps, and after it the chosen player's index.
	/// </summary>
	int m_RandomPlayerId;
	int m_CurrentLevelId;
	/// <summary>
	/// Per player: -1 when not joined, otherwise the index of the character panel their cursor or
	/// lock is on.
	/// </summary>
	int[] m_PlayersLogged;
	
	//Time members
	float m_LotteryTimer;
	
	//bool arrays containers
	bool[] m_PlayersLocked;
	/// <summary>
	/// Per-player latch so a held stick moves only once; it is released only when the raw axis
	/// reads exactly zero.
	/// </summary>
	bool[] m_IsAxisInUse;
	
	/// <summary>
	/// The panel image arrays are built first. StartLevelChoicePanel reads m_CurrentLevelId while
	/// it still holds its default of zero.
	/// </summary>
	void Start ()
	{
		INSTANCE = this;
		
		StartCharacterChoicePanel();
		StartLevelChoicePanel();
		
		m_PlayersLogged = new int[4]{-1,-1,-1,-1};
		m_PlayersLocked = new bool[]{false,false,false,false};
		m_IsAxisInUse   = new bool[]{false,false,false,false};
		m_StartingFadeOver = m_SplashScreenOver = m_PlayerChoiceOver = m_RandomPlayerChoiceOver = m_LotteryCoroutineStarted = false;
		
		m_ValidationItem.SetActive( false );
		m_LevelChoicePanel.SetActive( false );
		m_IconForbidden.SetActive( false );
		m_BlinkingText.SetActive( false );
		m_BlinkingTextZombies.SetActive( false );
		
		m_NumberOfPlayersLogged = 0;
		m_RandomPlayerId = -1;
		m_CurrentLevelId = 0;
		// First lottery delay. Each step multiplies it by 1 to 1.5 until it passes one second.
		m_LotteryTimer = 0.01f;
		
		m_BlinkingText.GetComponent<Text>().text = "Press START to join";
	}

	void Update () 
	{
		// Until StartingFadeDone has been called, Start presses are ignored.
		if( m_StartingFadeOver && !m_SplashScreenOver )
		{
			if( Input.GetButtonUp("Start_1") ||  Input.GetButtonUp("Start_2") ||  Input.GetButtonUp("Start_3") || Input.GetButtonUp("Start_4") )
			{
				m_BlinkingText.SetActive (true);
				m_ValidationItem.SetActive(false);
				m_SplashScreen.SetActive ( false );
				m_SplashScreenOver = true;
				CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_StartClip);
			}
		}
		else if( m_SplashScreenOver )
		{
			if( !m_PlayerChoiceOver )
			{
				CheckForLeftRightInputs();

				// Player i reads buttons named with i+1, so controller numbers start at 1.
				for( int actualCharacterPanelIndex = 0; actualCharacterPanelIndex < m_PlayersIconsSprites.Length; actualCharacterPanelIndex++ )
				{
					if( Input.GetButtonUp("A_"+(actualCharacterPanelIndex+1)) || Input.GetButtonUp("Start_"+(actualCharacterPanelIndex+1)) )
					{
						// A first press joins the player, with the cursor on their own panel in
						// that panel's slot for them. A later press tries to lock.
						if( m_PlayersLogged[actualCharacterPanelIndex] == -1 )
						{
							m_PlayersLogged[actualCharacterPanelIndex] = actualCharacterPanelIndex;
							m_NumberOfPlayersLogged++;
							m_PlayersSelectionIcons[actualCharacterPanelIndex][actualCharacterPanelIndex].sprite = m_PlayersIconsSprites[ actualCharacterPanelIndex ];
							CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_BipClip);
							if( m_ValidationItem.activeInHierarchy ) { m_ValidationItem.SetActive(false); }
						}
						else if( !m_PlayersLocked[actualCharacterPanelIndex] )
						{
							TryToLockCharacterForPlayer( actualCharacterPanelIndex );
							// The validation prompt appears only when at least two players are
							// joined and every joined player is locked.
							if( m_NumberOfPlayersLogged > 1 && CheckAllPlayersLocked() ) { m_ValidationItem.SetActive(true); }
						}
					}
					
					if( Input.GetButtonUp("B_"+(actualCharacterPanelIndex+1)) && m_PlayersLogged[actualCharacterPanelIndex] != -1 )
					{
						// Back while locked frees the panel whose top shows this player and puts
						// the cursor icon back in that panel's bottom slot. Back while unlocked
						// removes the player from the game.
						if( m_PlayersLocked[actualCharacterPanelIndex] )
						{
							for( int actualSelectedIndex = 0; actualSelectedIndex < m_PlayersSelectionIcons.Length; actualSelectedIndex++ )
							{
								if( m_PlayersSelectedIcons[actualSelectedIndex].sprite.Equals( m_PlayersIconsSprites[actualCharacterPanelIndex] ) )
								{
									m_PlayersSelectedIcons[actualSelectedIndex].sprite = m_EmptySprite;
									m_PlayersSelectionIcons[actualSelectedIndex][actualCharacterPanelIndex].sprite = m_PlayersIconsSprites[ actualCharacterPanelIndex ];
									CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_BackClip);
								}
							}
							m_PlayersLocked[actualCharacterPanelIndex] = false;
							m_ValidationItem.SetActive(false);
						}
						else
						{
							for( int actualSelectedIndex = 0; actualSelectedIndex < m_PlayersSelectionIcons.Length; actualSelectedIndex++ )
							{
								if( m_PlayersSelectionIcons[actualSelectedIndex][actualCharacterPanelIndex].sprite.Equals( m_PlayersIconsSprites[actualCharacterPanelIndex] ) )
								{
									m_PlayersSelectionIcons[actualSelectedIndex][actualCharacterPanelIndex].sprite = m_EmptySprite;
									CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_BackClip);
								}
							}
							
							m_PlayersLogged[actualCharacterPanelIndex] = -1;
							m_NumberOfPlayersLogged --;
						}
					}
				}
				// Any joined player's Start press ends character choice, and their panel index
				// seeds the lottery. If several press in the same frame, the highest player index
				// wins.
				if( m_ValidationItem.activeInHierarchy )
				{
					for( int actualCharacterPanelIndex = 0; actualCharacterPanelIndex < m_PlayersIconsSprites.Length; actualCharacterPanelIndex++ )
					{
						if( (m_NumberOfPlayersLogged > 1 && m_PlayersLogged[actualCharacterPanelIndex] != -1) )
						{
							if( Input.GetButtonDown("Start_"+ (actualCharacterPanelIndex+1)) )
							{
								m_ValidationItem.SetActive(false);
								m_RandomPlayerId = m_PlayersLogged[ actualCharacterPanelIndex ];
								m_PlayerChoiceOver = true;
								m_BlinkingText.SetActive(true);
								m_BlinkingText.GetComponent<Text>().text = "Who will choose the map ?";
							}
						}
					}
				}
			}
			else if( !m_RandomPlayerChoiceOver )
			{
				// Guarded so the coroutine starts once; it chains itself and sets
				// m_RandomPlayerChoiceOver when finished.
				if( !m_LotteryCoroutineStarted )
				{
					m_LotteryCoroutineStarted = true;
					StartCoroutine( LotteryRoutine(m_LotteryTimer) );
				}
			}
			else
			{
				// Level phase: only the chosen player's controller is read.
				if( !m_ValidationItem.activeInHierarchy )
				{
					CheckForLeftRightSoloInput();

					if( Input.GetButtonUp("A_"+(m_RandomPlayerId+1)) )
					{
						EndMenu();
					}
				}
				else
				{
					if( Input.GetButtonUp("B_"+(m_RandomPlayerId+1)) )
					{
						m_ValidationItem.SetActive(false);
					}
					
					if( Input.GetButtonUp("Start_"+(m_RandomPlayerId+1)) )
					{
						EndMenu();
					}
				}
			}
		}
	}

	/// <summary>
	/// Each child of m_CharactersChoicePanel must have PlayersBottom, PlayerTop and Cursor
	/// children. Child order fixes the panel indices used everywhere else, and every image starts
	/// empty.
	/// </summary>
	void StartCharacterChoicePanel()
	{
		List<Transform> _CharactersPanel = new List<Transform>();
		foreach( Transform child in m_CharactersChoicePanel.transform ) { _CharactersPanel.Add( child ); }

		m_PlayersSelectionIcons = new Image[ _CharactersPanel.Count ][];
		m_PlayersSelectedIcons  = new Image[ _CharactersPanel.Count ];
		m_RandomPlayersCursors  = new Image[ _CharactersPanel.Count ];
		for( int playerPanelIndex = 0; playerPanelIndex < m_PlayersSelectionIcons.Length; playerPanelIndex ++ )
		{
			List<Transform> _FinalImagesForThisPanel = new List<Transform>();
			foreach( Transform child in _CharactersPanel[ playerPanelIndex ].FindChild("PlayersBottom") )
			{ _FinalImagesForThisPanel.Add( child ); }
			
			m_PlayersSelectionIcons[ playerPanelIndex ] = new Image[ _FinalImagesForThisPanel.Count ];
			for( int _CharactersIndex = 0; _CharactersIndex < m_PlayersSelectionIcons[ playerPanelIndex ].Length; _CharactersIndex++ )
			{
				m_PlayersSelectionIcons[ playerPanelIndex ][ _CharactersIndex ] = _FinalImagesForThisPanel[ _CharactersIndex ].GetComponent<Image>();
				m_PlayersSelectionIcons[ playerPanelIndex ][ _CharactersIndex ].sprite = m_EmptySprite;
			}
			m_PlayersSelectedIcons[ playerPanelIndex ] = _CharactersPanel[playerPanelIndex].FindChild("PlayerTop").GetComponent<Image>();
			m_PlayersSelectedIcons[ playerPanelIndex ].sprite = m_EmptySprite;
			m_RandomPlayersCursors[ playerPanelIndex ] = _CharactersPanel[playerPanelIndex].FindChild("Cursor").GetComponent<Image>();
			m_RandomPlayersCursors[ playerPanelIndex ].sprite = m_EmptySprite;
		}
	}
	
	/// <summary>
	/// Shows level 0 in the middle, nothing on the left and level 1 on the right, so at least two
	/// levels are required.
	/// </summary>
	void StartLevelChoicePanel()
	{
		m_LevelsContainers[0].GetComponentInChildren<Image>().sprite = m_EmptySprite;
		m_LevelsContainers[1].transform.FindChild("Image").GetComponent<Image>().sprite = m_LevelsSprites[0];
		m_LevelsContainers[2].GetComponentInChildren<Image>().sprite = m_LevelsSprites[1];
		m_LevelsContainers[1].transform.FindChild("Title").GetComponent<Text>().text = m_LevelsTitles[ m_CurrentLevelId ];
		m_LevelsContainers[1].transform.FindChild("Desc").GetComponent<Text>().text = m_LevelsDescriptions[ m_CurrentLevelId ];
	}
	
	/// <summary>
	/// Holding the stick right moves a cursor once; it moves again only after the stick passes
	/// through zero.
	/// </summary>
	void CheckForLeftRightInputs()
	{
		for( int characterPanelIndex = 0; characterPanelIndex < m_PlayersIconsSprites.Length; characterPanelIndex ++ )
		{
			if( Input.GetAxisRaw("L_XAxis_"+(characterPanelIndex+1)) != 0.0f && !m_IsAxisInUse[ characterPanelIndex ])
			{
				MovePlayerLeftOrRight( characterPanelIndex, Input.GetAxisRaw("L_XAxis_"+(characterPanelIndex+1)) > 0.0f );
				m_IsAxisInUse[ characterPanelIndex ] = true;
			}
			if( Input.GetAxisRaw("L_XAxis_"+(characterPanelIndex+1)) == 0.0f ) { m_IsAxisInUse[ characterPanelIndex ] = false; }
		}
	}

	void CheckForLeftRightSoloInput()
	{
		if( Input.GetAxisRaw("L_XAxis_"+(m_RandomPlayerId+1)) != 0.0f && !m_IsAxisInUse[ m_RandomPlayerId ])
		{
			MoveLevelChoiceLeftOrRight( Input.GetAxisRaw("L_XAxis_"+(m_RandomPlayerId+1)) > 0.0f );
			m_IsAxisInUse[ m_RandomPlayerId ] = true;
		}
		if( Input.GetAxisRaw("L_XAxis_"+(m_RandomPlayerId+1)) == 0.0f ) { m_IsAxisInUse[ m_RandomPlayerId ] = false; }
	}
	
	/// <summary>
	/// Clears this player's icon from the panel that shows it, then steps to the neighbouring panel
	/// with wraparound and stores the new index in m_PlayersLogged. Example with 4 panels: right
	/// from 3 goes to 0, and left from 0 goes to 3.
	/// </summary>
	void MovePlayerLeftOrRight( int PlayerId, bool TrueForRight )
	{
		if( m_PlayersLogged[PlayerId] == -1 || m_PlayersLocked[PlayerId] ) { return; }
		
		int _ActualSelectedIconIndex = -1;
		for( int _IndexSelection = 0; _IndexSelection < m_PlayersSelectionIcons.Length; _IndexSelection ++ )
		{
			if( m_PlayersSelectionIcons[_IndexSelection][PlayerId].sprite.Equals(m_PlayersIconsSprites[PlayerId]) )
			{ _ActualSelectedIconIndex = _IndexSelection; m_PlayersSelectionIcons[_IndexSelection][PlayerId].sprite = m_EmptySprite; }
		}
		
		if( TrueForRight )
		{
			_ActualSelectedIconIndex++;
			if( _ActualSelectedIconIndex == m_PlayersSelectedIcons.Length ) { _ActualSelectedIconIndex = 0; }
		}
		else
		{
			_ActualSelectedIconIndex--;
			if( _ActualSelectedIconIndex == -1 ) { _ActualSelectedIconIndex = m_PlayersSelectedIcons.Length-1; }
		}
		m_PlayersSelectionIcons[ _ActualSelectedIconIndex ][ PlayerId ].sprite = m_PlayersIconsSprites[PlayerId];
		m_PlayersLogged[PlayerId] = _ActualSelectedIconIndex;
		
		CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_BipClip);
	}

	/// <summary>
	/// Clamps instead of wrapping: at either end the index stays put and no bip plays, yet all
	/// three slots are redrawn. Example with 3 levels at index 2: pressing right keeps 2 and the
	/// right slot shows m_EmptySprite.
	/// </summary>
	void MoveLevelChoiceLeftOrRight( bool TrueForRight )
	{
		if( TrueForRight )
		{
			if( m_CurrentLevelId < m_LevelsSprites.Length - 1)
			{
				m_CurrentLevelId++;
				CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_BipClip);
			}
		}
		else
		{
			if( m_CurrentLevelId > 0 )
			{
				m_CurrentLevelId--;
				CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_BipClip);
			}
		}
		m_LevelsContainers[0].GetComponentInChildren<Image>().sprite = m_CurrentLevelId > 0 ? m_LevelsSprites[ m_CurrentLevelId - 1 ] : m_EmptySprite;
		m_LevelsContainers[1].transform.FindChild("Image").GetComponent<Image>().sprite = m_LevelsSprites[ m_CurrentLevelId ];
		m_LevelsContainers[2].GetComponentInChildren<Image>().sprite = m_CurrentLevelId < m_LevelsSprites.Length - 1 ? m_LevelsSprites[ m_CurrentLevelId + 1 ] : m_EmptySprite;
		m_LevelsContainers[1].transform.FindChild("Title").GetComponent<Text>().text = m_LevelsTitles[ m_CurrentLevelId ];
		m_LevelsContainers[1].transform.FindChild("Desc").GetComponent<Text>().text = m_LevelsDescriptions[ m_CurrentLevelId ];
	}

	/// <summary>
	/// Locks only when this player's cursor is on a panel whose top is still free. The last panel
	/// cannot be locked here; it shows the forbidden icon and zombie text for 2.5 seconds instead.
	/// The panel's welcome clip plays in both cases.
	/// </summary>
	void TryToLockCharacterForPlayer( int PlayerId )
	{
		for( int _IndexSelection = 0; _IndexSelection < m_PlayersSelectedIcons.Length; _IndexSelection++ )
		{
			if( m_PlayersSelectedIcons[_IndexSelection].sprite == m_EmptySprite && m_PlayersSelectionIcons[_IndexSelection][PlayerId].sprite.Equals( m_PlayersIconsSprites[PlayerId] ) )
			{
				if( _IndexSelection == m_PlayersSelectedIcons.Length - 1 )
				{
					m_IconForbidden.SetActive( true );
					m_BlinkingTextZombies.SetActive(true);
					CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_BipClip);
					StartCoroutine( WaitToRemoveZombie(2.5f) );
				}
				else
				{
					m_PlayersSelectedIcons[_IndexSelection].sprite = m_PlayersIconsSprites[PlayerId];
					m_PlayersSelectionIcons[_IndexSelection][PlayerId].sprite = m_EmptySprite;
					m_PlayersLocked[ PlayerId ] = true;
					CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_BipClip);
				}
				CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_CharactersWelcomeClips[_IndexSelection]);
			}
		}
	}

	/// <summary>
	/// Returns true when every joined player is locked, and also when nobody has joined, which is
	/// why Update checks the player count as well.
	/// </summary>
	bool CheckAllPlayersLocked()
	{
		for( int playerPanelIndex = 0; playerPanelIndex < m_PlayersIconsSprites.Length; playerPanelIndex ++ )
		{
			if( m_PlayersLogged[playerPanelIndex] != -1 && !m_PlayersLocked[ playerPanelIndex ] ) { return false; }
		}
		return true;
	}
	
	/// <summary>
	/// Reverse lookup from panel to player, giving -1 when no player is on it. If several players
	/// share the panel, the highest player index is returned.
	/// </summary>
	int GetPlayerIdFromCharacter( int CharacterId )
	{
		int _playerId = -1;
		for( int playerPanelIndex = 0; playerPanelIndex < m_PlayersIconsSprites.Length; playerPanelIndex ++ )
		{
			if( m_PlayersLogged[playerPanelIndex] == CharacterId ) { _playerId = playerPanelIndex; }
		}
		return _playerId;
	}
	
	void EndMenu()
	{
		// The level is chosen: no more menu input, while the coroutine below still runs.
		enabled = false;
		CFader.INSTANCE.FadeIn();
		CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer( m_BeginClip );
		StartCoroutine( EndMenuCoroutine() );
	}
	
	/// <summary>
	/// Waits two seconds, then passes m_PlayersLogged on and loads build index m_CurrentLevelId +
	/// 1. Level 0 is therefore scene 1.
	/// </summary>
	IEnumerator EndMenuCoroutine()
	{
		yield return new WaitForSeconds(2);
		
		CDataPassingThroughScenes.INSTANCE.ResetArray();
		CDataPassingThroughScenes.INSTANCE.SetArray( m_PlayersLogged );
		Application.LoadLevel( m_CurrentLevelId + 1 );
	}
	
	/// <summary>
	/// Each call plays the lottery clip and waits. If the wait was at most one second, it moves the
	/// cursor to the next panel that holds a joined player and restarts with a wait 1 to 1.5 times
	/// longer. Otherwise it converts that panel to its player and opens the level panel. Example
	/// from 0.01 s at the 1.5 maximum: 0.01 × 1.5^11 ≈ 0.87 but 0.01 × 1.5^12 ≈ 1.30, so at least
	/// twelve steps run.
	/// </summary>
	IEnumerator LotteryRoutine( float TimeToWait )
	{
		CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_LotteryClip);
		yield return new WaitForSeconds( TimeToWait );
		if( TimeToWait > 1.0f )
		{
			m_RandomPlayerId = GetPlayerIdFromCharacter(m_RandomPlayerId);
			m_RandomPlayerChoiceOver = true;
			m_CharactersChoicePanel.SetActive( false );
			m_LevelChoicePanel.SetActive( true );
			CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_StartClip);
			m_BlinkingText.SetActive(false);
		}
		else
		{
			// Ends because joined players occupy panels. The index wraps at the player count.
			do
			{
				m_RandomPlayerId++;
				if( m_RandomPlayerId == m_PlayersIconsSprites.Length ) { m_RandomPlayerId = 0; }
			}while( GetPlayerIdFromCharacter(m_RandomPlayerId) == -1 );
			
			for( int _CharactersIndex = 0; _CharactersIndex < m_PlayersIconsSprites.Length; _CharactersIndex ++ )
			{
				m_RandomPlayersCursors[_CharactersIndex].sprite = m_EmptySprite;
				if( _CharactersIndex == m_RandomPlayerId ) { m_RandomPlayersCursors[_CharactersIndex].sprite = m_CursorSprite; }
			}

			StartCoroutine( LotteryRoutine( TimeToWait * Random.Range(1.0f,1.5f) ) );
		}
	}
	
	/// <summary>
	/// Hides the forbidden icon and zombie text after the given delay.
	/// </summary>
	IEnumerator WaitToRemoveZombie( float TimeToTakeOff )
	{
		yield return new WaitForSeconds( TimeToTakeOff );
		m_IconForbidden.SetActive( false );
		m_BlinkingTextZombies.SetActive( false );
	}

	/// <summary>
	/// Opens the splash phase. m_ValidationItem serves as the splash prompt until Start is pressed.
	/// </summary>
	public void StartingFadeDone()
	{
		m_StartingFadeOver = true;
		m_ValidationItem.SetActive( true );
	}
}
