/*
 * Creates ammo boxes at one of several spawn points, one at Start and one more each time a box
 * reports it was taken.
 */
using UnityEngine;

public class CAmoSpawnManager : MonoBehaviour {

    public Transform[] m_Spawns;

    public GameObject m_CAmoBox;

	// Use this for initialization
	void Start () {
        RespawnRandom(0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void RespawnRandom(int Index)
    {
        int Add = Random.Range(0, m_Spawns.Length);
        // A roll equal to the excluded index moves to the next point and wraps, so with 4 points
        // and Index 3 a roll of 3 becomes 0.
        if (Add == Index)
        {
            Add++;
            if (Add >= m_Spawns.Length)
            {
                Add = 0;
            }
        }
        //Spawn
        GameObject Box = Instantiate(m_CAmoBox) as GameObject;
        Box.transform.position = m_Spawns[Add].position;
        Box.GetComponent<CAmoBox>().m_Index = Add;
        Box.GetComponent<CAmoBox>().Spawn(this);


    }

}
