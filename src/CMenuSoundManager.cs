/*
 * Plays menu sounds through a round-robin pool of AudioSources taken from this object's children.
 * It prefers a source that is not already playing, so that clips overlap instead of cutting each
 * other off.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMenuSoundManager : MonoBehaviour 
{	
	public static CMenuSoundManager INSTANCE;
	
	AudioSource[] m_SoundBufferSources;
	
	int m_BufferIndex;
	
	void Start () 
	{
		INSTANCE = this;
		List<AudioSource> _ListBufferSources = new List<AudioSource>();
		foreach (Transform child in transform) { _ListBufferSources.Add(child.GetComponent<AudioSource>()); }
		
		m_SoundBufferSources = new AudioSource[ _ListBufferSources.Count ];
		m_SoundBufferSources = _ListBufferSources.ToArray();
	}
	
	void Update()
	{
		
	}

	public void PlayAudioClipOnBuffer( AudioClip Clip )
	{
		// Skips busy sources; if every source is playing, the clip goes on the one it started from.
		int _Tries = 0;
		while( m_SoundBufferSources[ m_BufferIndex ].isPlaying && _Tries++ < m_SoundBufferSources.Length )
		{
			m_BufferIndex++;
			if( m_BufferIndex == m_SoundBufferSources.Length ) { m_BufferIndex = 0; }
		}
		
		// In build index 0 the volume is chosen from the clip name; in other scenes each source
		// keeps its last volume.
		if( Application.loadedLevel == 0 )
		{
			if( Clip.name.Contains("welcome") ) { m_SoundBufferSources[ m_BufferIndex ].volume = 1.0f;}
			else if ( Clip.name.Contains("Menu_loterie") ) { m_SoundBufferSources[ m_BufferIndex ].volume = 0.45f; }
			else { m_SoundBufferSources[ m_BufferIndex ].volume = 0.7f; }
		}
		
		m_SoundBufferSources[ m_BufferIndex ].PlayOneShot( Clip );

		// Example with three sources: playing on source 2 leaves the index at 0 for the next call.
		m_BufferIndex++;
		if( m_BufferIndex == m_SoundBufferSources.Length ) { m_BufferIndex = 0; }
	}
}
