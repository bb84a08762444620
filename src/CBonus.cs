/*
 * Timed power-up that grows in at its manager's spawn point and pulses in size. When a player
 * touches it, it tells the manager it was looted and applies an effect chosen by m_Type.
 * CBonusManager creates it and calls Spawn, which supplies both the position and the manager that
 * the trigger needs.
 */
using UnityEngine;

public class CBonus : MonoBehaviour {

    public BonusType m_Type;

    public CBonusManager m_BonusManager;

    private bool m_Spawning = false;
    private float m_ApparitionRatio = 0;

	// Use this for initialization
	void Start () {
	
	}
	
    private float m_SinAdd = -0.5f;
    public float m_SinMin = 0.75f;

	// Update is called once per frame
	void Update () {
        if (m_Spawning)
        {
            // Growing at two units per second, the ratio reaches 1 in half a second, which ends
            // the growth phase.
            m_ApparitionRatio += Time.deltaTime * 2;
            if (m_ApparitionRatio >= 1)
            {
                m_ApparitionRatio = 1;
                m_Spawning = false;
            }
            this.transform.localScale = new Vector3(Mathf.Sin(m_ApparitionRatio), Mathf.Sin(m_ApparitionRatio), Mathf.Sin(m_ApparitionRatio));
        }
        else
        {
            m_ApparitionRatio += Time.deltaTime * m_SinAdd;
            if (m_ApparitionRatio >= 1)
            {
                m_ApparitionRatio = 1;
                m_SinAdd = -0.5f;
            }
            // Below m_SinMin the ratio restarts at 0.75 and climbs again, so the pulse stays
            // between that floor and 1.
            if (m_ApparitionRatio < m_SinMin)
            {
                m_ApparitionRatio = 0.75f;
                m_SinAdd = 0.5f;
            }
            this.transform.localScale = new Vector3(Mathf.Sin(m_ApparitionRatio), Mathf.Sin(m_ApparitionRatio), Mathf.Sin(m_ApparitionRatio));
        }
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        CPlayer player = col.GetComponent<CPlayer>();
        if (player != null)
        {
            // Notifying the manager restarts its countdown to the next bonus.
            m_BonusManager.NotifyLooted();
            switch (m_Type)
            {
                case BonusType.Speed:
                    player.ActivateSpeedBonus(2, 5f);
                    Destroy(this.gameObject);
                    break;
                case BonusType.Tourbilol:
                    player.ActivateTourbilolBonus(0.075f, 720, 2);
                    Destroy(this.gameObject);
                    break;
                case BonusType.InfiniteAmo:
                    player.ActivateInfiniteAmmoBonus(5);
                    Destroy(this.gameObject);
                    break;
            }
        }
    }

    /// <summary>
    /// Scale starts at zero so the growth phase in Update makes the bonus appear smoothly.
    /// </summary>
    public void Spawn(CBonusManager manager)
    {
        m_Spawning = true;
        this.transform.localScale = new Vector3(0, 0, 0);
        m_BonusManager = manager;
        this.transform.position = manager.m_Spawn.transform.position;
    }



}
