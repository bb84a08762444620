/*
 * Pickup that grows in when placed, then pulses in size, and on first contact with a player
 * refills that player's weapon and asks the spawn manager for a replacement. Spawn must be called
 * after instantiation, since it sets the manager that the trigger later calls.
 */
using UnityEngine;

public class CAmoBox : MonoBehaviour {

    public int m_Index;

    private bool m_Spawning = false;
    private float m_ApparitionRatio = 0;

    public CAmoSpawnManager m_SpawnManager;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (m_Spawning)
        {
            // At three units per second the ratio climbs from 0 to 1 in about a third of a second,
            // and the scale sin(ratio) ends near 0.84.
            m_ApparitionRatio += Time.deltaTime * 3;
            if (m_ApparitionRatio >= 1)
            {
                m_ApparitionRatio = 1;
                m_Spawning = false;
            }
            this.transform.localScale = new Vector3(Mathf.Sin(m_ApparitionRatio), Mathf.Sin(m_ApparitionRatio), Mathf.Sin(m_ApparitionRatio));
        }
        else
        {
            // In the idle pulse the ratio falls at 0.5 per second from 1 to below m_SinMin, then
            // rises again, so the scale swings between roughly sin(0.75) and sin(1).
            m_ApparitionRatio += Time.deltaTime * m_SinAdd;
            if (m_ApparitionRatio >= 1)
            {
                m_ApparitionRatio = 1;
                m_SinAdd = -0.5f;
            }
            if (m_ApparitionRatio < m_SinMin)
            {
                m_ApparitionRatio = 0.75f;
                m_SinAdd = 0.5f;
            }
            this.transform.localScale = new Vector3(Mathf.Sin(m_ApparitionRatio), Mathf.Sin(m_ApparitionRatio), Mathf.Sin(m_ApparitionRatio));
        }
	}

    private float m_SinAdd = -0.5f;
    public float m_SinMin = 0.75f;

    void OnTriggerEnter2D(Collider2D col)
    {
        CPlayer player = col.gameObject.GetComponent<CPlayer>();
        // Taken once: a second player entering in the same step finds the box disabled.
        if (player != null && enabled)
        {
            enabled = false;
            player.RefillWeapon();
            Destroy(this.gameObject);
            // Passing this box's index keeps the replacement off the same spawn point when more
            // than one point exists.
            m_SpawnManager.RespawnRandom(m_Index);
        }
    }

    public void Spawn(CAmoSpawnManager SM)
    {
        m_Spawning = true;
        this.transform.localScale = new Vector3(0, 0, 0);
        m_SpawnManager = SM;
    }

}
