/*
 * Makes the attached UI Text fade its alpha down to m_AlphaMin and back up to 1, over and over.
 */
using UnityEngine;

public class CBlinkText : MonoBehaviour {

    public float m_AlphaMin = 0.25f;
    public float m_BlinkDelay = 0.5f;


    private int m_Way = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float Alpha = gameObject.GetComponent<UnityEngine.UI.Text>().color.a;
        Color C = gameObject.GetComponent<UnityEngine.UI.Text>().color;

        // With m_BlinkDelay 0.5 the alpha moves half a unit per second, so a fall from 1 to 0.25
        // lasts 1.5 seconds.
        Alpha += m_BlinkDelay * Time.deltaTime * m_Way;

        if (Alpha <= m_AlphaMin)
        {
            Alpha = m_AlphaMin;
            m_Way = 1;
        }
        else if(Alpha >= 1)
        {
            Alpha = 1;
            m_Way = -1;
        }
        Debug.Log(Alpha);

        C.a = Alpha;
        gameObject.GetComponent<UnityEngine.UI.Text>().color = C;
	}
}
