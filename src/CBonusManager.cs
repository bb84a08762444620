/*
 * Spawns one randomly chosen bonus prefab at m_Spawn after a countdown, then stops counting until
 * that bonus is looted; looting restarts the countdown from m_TimeBetweenSpawn.
 */
using UnityEngine;

public class CBonusManager : MonoBehaviour {

    public Transform m_Spawn;

    public GameObject[] m_Bonuses;

    public float m_TimeBetweenSpawn = 20;
    /// <summary>
    /// This starts at 20 whatever m_TimeBetweenSpawn is set to, so the first bonus appears after 20
    /// seconds.
    /// </summary>
    private float m_CurTimeBeforeSpawn = 20;

    private bool m_CanSpawn = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(m_CanSpawn)
        {
            m_CurTimeBeforeSpawn -= Time.deltaTime;
            if(m_CurTimeBeforeSpawn <= 0)
            {
                m_CurTimeBeforeSpawn = 0;
                m_CanSpawn = false;
                RespawnRandom();
            }
        }
	}
    public void RespawnRandom()
    {
        int RandomValue = Random.Range(0, m_Bonuses.Length);
        //Spawn
        GameObject Bonus = Instantiate(m_Bonuses[RandomValue]) as GameObject;
        Bonus.GetComponent<CBonus>().Spawn(this);
    }
    public void NotifyLooted()
    {
        m_CurTimeBeforeSpawn = m_TimeBetweenSpawn;
        m_CanSpawn = true;
    }
}
