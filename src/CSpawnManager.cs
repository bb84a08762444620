/*
 * Keeps a list of spawn transforms and publishes itself through a static INSTANCE. Players take a
 * random entry on respawn and a numbered entry on their first placement.
 */
using UnityEngine;

public class CSpawnManager : MonoBehaviour 
{
	///////////////////////////////////////////////
	/*
	 *	Main Flow
	 */
	///////////////////////////////////////////////
	/// 
	/// Members
	/// 
	public Transform[] m_SpawnList;
	
	/// <summary>
	/// Stays null until Start runs, so callers must wait for that first frame.
	/// </summary>
	public static CSpawnManager INSTANCE;
	
	///////////////////////////////////////////////
	/*
	 *	Main Flow
	 */
	///////////////////////////////////////////////
	void Start() 
	{
		INSTANCE = this;
	}
	
	///////////////////////////////////////////////
	void Update() 
	{
		
	}
	
	///////////////////////////////////////////////
	/*
	 *	Getter
	 */
	///////////////////////////////////////////////
	public Transform GetRandomSpawn()
	{
		// The integer Random.Range excludes its maximum, so every index is valid; an empty list
		// makes the access below throw.
		int RandomIndex = Random.Range(0, m_SpawnList.Length);

		return m_SpawnList[RandomIndex];
	}

	///////////////////////////////////////////////
	public Transform GetSpawn( int index )
	{
		// Index 0 and out-of-range indexes both return entry 0; with 4 spawns, index 4 gets spawn
		// 0.
		if( index > 0 && index < m_SpawnList.Length)
			return m_SpawnList[index];
		else
			return m_SpawnList[0];
	}
}
