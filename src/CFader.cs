using UnityEngine;

/// <summary>
/// Fades the full-screen RawImage from opaque white to transparent at start, then tells the menu
/// controller.
/// </summary>
public class CFader : MonoBehaviour {

    public static CFader INSTANCE;

    [SerializeField]
    private float m_FadingSpeed;
    private Color m_TargetColor;
    private bool m_Fading;

	// Use this for initialization
	void Start () {
        INSTANCE = this;
        Debug.Log("start fade");
        gameObject.GetComponent<UnityEngine.UI.RawImage>().color = Color.white;
        m_Fading = true;

        m_TargetColor = new Color(1, 1, 1, 0);
    }
	
	// Update is called once per frame
	void Update () {
	
	    if(m_Fading)
        {
            float A = gameObject.GetComponent<UnityEngine.UI.RawImage>().color.a;
            Debug.Log(A + "    "+ m_TargetColor.a);
           
            // Lerp by speed times deltaTime eases out exponentially and never reaches the target
            // exactly, hence the 0.05 cut-off.
            A = Mathf.Lerp(A, m_TargetColor.a, m_FadingSpeed * Time.deltaTime);


            gameObject.GetComponent<UnityEngine.UI.RawImage>().color = new Color(m_TargetColor.r, m_TargetColor.g, m_TargetColor.b, A);
            // Ends near the target, whether the fade goes toward transparency or, after FadeIn,
            // toward opaque white.
            if(Mathf.Abs(A - m_TargetColor.a) < 0.05f)
            {
                gameObject.GetComponent<UnityEngine.UI.RawImage>().color = m_TargetColor;
                // Only the starting fade opens the menu; the one after FadeIn just stops.
                if(m_TargetColor.a == 0)
                {
                    CMenuController.INSTANCE.StartingFadeDone();
                }
                m_Fading = false;
            }
        }
	}
    public void FadeIn()
    {
        m_TargetColor = new Color(1, 1, 1, 1);
        m_Fading = true;
    }
}
