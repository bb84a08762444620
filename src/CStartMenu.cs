using UnityEngine;

/// <summary>
/// Any pad can pause with Start; only the pad that paused can resume with Start or return to scene
/// 0 with Back.
/// </summary>
public class CStartMenu : MonoBehaviour 
{

	// To get the Singleton
	public static CStartMenu INSTANCE;

	public bool m_GamePaused = false;

	// Panel aux searched bonus
	public GameObject 	m_Panel;
	public GameObject	m_Text;

	private int m_PlayerIndex = -1;

	///////////////////////////////////////////////
	/*
	 *	Public flow
	 */
	///////////////////////////////////////////////
	// Use this for initialization
	void Start () 
	{
		INSTANCE = this;

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Pads are numbered 1 to 4 to match the input names.
		for( int i = 1 ; i < 5 ; ++i )
		{

			if( !m_GamePaused)
			{
				if( Input.GetButtonUp("Start_" + i.ToString())  )
				{
					 m_PlayerIndex = i;
					// Pause the game
					m_GamePaused = true;

					Show( true );
					// timeScale 0 stops deltaTime-based timers, and players also check
					// m_GamePaused.
					Time.timeScale = 0.0f;
				}
			}
			else
			{
				if( m_PlayerIndex == i )
				{
					if( Input.GetButtonUp("Start_" + i.ToString()) )
					{
						
						m_PlayerIndex = -1;

						// Play game
						m_GamePaused = false;

						Show( false );
						Time.timeScale = 1.0f;
						
					}
					else if( Input.GetButtonUp("Back_" + i.ToString()) )
					{
						// timeScale is restored before loading, since it persists across scene
						// loads.
						Time.timeScale = 1.0f;
						Application.LoadLevel(0);
					}
				}
			}
		}
	}

	public void Show( bool show )
	{
		m_Text.SetActive( show );
		m_Panel.SetActive( show );
	}
}
