/*
 * Keeps the menu's player selection alive across scene loads as four slots, each holding a
 * character id or -1 for empty. Other scripts read it to count players and to map between slots,
 * occupied-slot order and the players in CData.
 */
using UnityEngine;

public class CDataPassingThroughScenes : MonoBehaviour {

    public static CDataPassingThroughScenes INSTANCE;

    public int[]m_PlayersLogged = new int[] { -1, -1, -1, -1 };

    // Use this for initialization
    void Start () {
        // A second copy is destroyed only when scene 0 loads with an instance already present; in
        // other scenes the newer object replaces INSTANCE.
        if (INSTANCE != null && Application.loadedLevel == 0)
        {
            Destroy(this.gameObject);
        }
        else
        {
            INSTANCE = this;
            DontDestroyOnLoad(this.gameObject);
        }


    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void ResetArray()
    {
        for (int i = 0; i < m_PlayersLogged.Length; i++)
        {
            m_PlayersLogged[i] = -1;
        }
    }

    /// <summary>
    /// Copies one value per slot, so array needs at least four entries.
    /// </summary>
    public void SetArray(int[]array)
    {
        for (int i = 0; i < m_PlayersLogged.Length; i++)
        {
            m_PlayersLogged[i] = array[i];
        }
    }
    /// <summary>
    /// Counts the slots that are not -1, so the result ranges from 0 to 4.
    /// </summary>
    public int GetPlayerCount()
    {
        int Count = 0;
        for(int i = 0; i < m_PlayersLogged.Length; i++)
        {
            if(m_PlayersLogged[i] != -1)
            {
                Count++;
            }
        }
        return Count;
    }
    /// <summary>
    /// Returns the index-th occupied slot's player. Example: slots {-1,2,0,-1}, index 0 gives
    /// slot 1's player, m_PlayersList[1].
    /// </summary>
    public CPlayer GetPlayer(int index)
    {
        int Count = -1;

        for (int i = 0; i < m_PlayersLogged.Length; i++)
        {
            if (m_PlayersLogged[i] != -1) Count++;

            if (Count == index) return CData.INSTANCE.m_PlayersList[i];
        }

        return null;
    }

        /// <summary>
        /// Returns the index of a slot holding this character id, or -1 if no slot has it.
        /// </summary>
        public int GetPlayerIdFromCharacter(int CharacterId)
    {
        int Count = -1;
        // Scans every slot; a character in several slots returns the last one.
        for (int i = 0; i < m_PlayersLogged.Length; i++)
        {
            if(m_PlayersLogged[i] == CharacterId)
            {
                Count = i;
            }
        }
        return Count;
    }

    /// <summary>
    /// Returns the player's position among occupied slots by matching slot values against
    /// m_PlayerNumber; slots {-1,3,1,-1} with m_PlayerNumber 1 give 1, because slot 2 is the second
    /// occupied slot.
    /// </summary>
    public int GetPlayerIdFromCharacter(CPlayer player)
    {
        Debug.Log(player.m_PlayerNumber);
        int Count = -1;
        for (int i = 0; i < m_PlayersLogged.Length; i++)
        {
            if (m_PlayersLogged[i] != -1)
            {
                Debug.Log(m_PlayersLogged[i]);
                Count++;
                if (m_PlayersLogged[i] == player.m_PlayerNumber)
                {
                    return Count;
                }

            }

        }

        return -1;

    }


}
