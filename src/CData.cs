/*
 * Holds the scene's player and character objects. At Start it sets up each player from the
 * persisted selection: logged slots get their chosen character and are initialised, empty slots
 * are disabled, and then m_Launched turns true.
 */
using UnityEngine;

public class CData : MonoBehaviour {

    public static CData INSTANCE;

    public CPlayer[] m_PlayersList;

    public CCharacter[] m_CharacterList;

    public bool m_Launched = false; 

	// Use this for initialization
	void Start () {
        INSTANCE = this;

        if(CDataPassingThroughScenes.INSTANCE != null)
        {
            for(int i = 0; i < CDataPassingThroughScenes.INSTANCE.m_PlayersLogged.Length; i++)
            {
                if(CDataPassingThroughScenes.INSTANCE.m_PlayersLogged[i] != -1)
                {
                    // Slot i drives m_PlayersList[i] and the slot's value indexes m_CharacterList,
                    // so slots {2,-1,...} give player 0 m_CharacterList[2] and disable player 1.
                    EnablePlayer(i, (Character)CDataPassingThroughScenes.INSTANCE.m_PlayersLogged[i]);
                }
                else
                {
                    m_PlayersList[i].DisableCharacter();
                }
            }
        }
        m_Launched = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void AddPlayer(CPlayer Player)
    {
        
    }
    public void EnablePlayer(int index, Character character)
    {
        m_PlayersList[index].m_Character = this.m_CharacterList[(int)character];
        m_PlayersList[index].Init(true);
    }

}
