using UnityEngine;

/// <summary>
/// Per-character assets: sprites, hit sounds and death visuals.
/// </summary>
public class CCharacter : MonoBehaviour {

    public Character m_Character;

    public Sprite[] m_WalkAnim;
    public Sprite m_IdleSprite;

    public AudioClip[] m_SoundHit;

    public GameObject m_BloodHeadShotSprite;

    public GameObject m_SpriteDead;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void PlaySoundHit()
    {
        // Random.Range with int bounds excludes the maximum, so every clip can play; an empty
        // m_SoundHit throws.
        CMenuSoundManager.INSTANCE.PlayAudioClipOnBuffer(m_SoundHit[Random.Range(0,m_SoundHit.Length)]);
    }
}
