/*
 * Fades a laser effect's two renderers out together and destroys the object once it is fully
 * transparent.
 */
using UnityEngine;

public class CLaser : MonoBehaviour
{
    public Renderer
        m_LaserRenderer,
        m_LaserRenderer2;

    public float
        m_FadeOutSpeed = 1.0f;

    // Use this for initialization
    void Start()
    {
        // Sets horizontal tiling to the object's x scale so the texture repeats along the beam.
        m_LaserRenderer.material.mainTextureScale = new Vector2(transform.localScale.x, 1.0f);
        m_LaserRenderer2.material.mainTextureScale = new Vector2(transform.localScale.x, 1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        Color AlphaTMP = m_LaserRenderer.material.color;

        // The first renderer's alpha drives both; at speed 1, an alpha of 1 reaches zero after
        // about one second.
        AlphaTMP.a -= m_FadeOutSpeed * Time.deltaTime;

        if (AlphaTMP.a <= 0.0f)
        {
            AlphaTMP.a = 0.0f;
            Destroy(this.gameObject);
        }

        m_LaserRenderer.material.color = AlphaTMP;
        m_LaserRenderer2.material.color = AlphaTMP;
    }
}
