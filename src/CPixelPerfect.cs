/*
 * Every frame, editor included, sets the orthographic size so that spriteRatio screen pixels span
 * one world unit. Example: 720 px at 100 gives 3.6.
 */
using UnityEngine;

[ExecuteInEditMode()]
[AddComponentMenu("Utilities/PixelPerfect")]
public class CPixelPerfect : MonoBehaviour
{
	public float spriteRatio;
	public Camera targetedCam;
	public static CPixelPerfect m_Instance;
	
	void Awake()
	{
		m_Instance = this;
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{
		targetedCam.orthographicSize = ((float)Screen.height / 2.0f / spriteRatio);
	}
}
