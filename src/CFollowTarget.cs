using UnityEngine;

/// <summary>
/// Copies the target's position in FixedUpdate; m_Target must be set, or this throws every step.
/// </summary>
public class CFollowTarget : MonoBehaviour {

    public Transform m_Target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        this.transform.position = m_Target.position;
	}
}
