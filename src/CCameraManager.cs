/*
 * Splits the screen between up to four follow cameras, one per logged player, using the slot data
 * carried across scenes. Start only publishes the instance, and the layout is built once on the
 * first Update. Two players get left and right halves; otherwise the cameras take quarters, and
 * the logo panel is shown when there is no fourth player.
 */
using UnityEngine;

public class CCameraManager : MonoBehaviour {

    public static CCameraManager INSTANCE;
    public Camera[] m_Cameras;

    private bool m_Init = false;
    public GameObject m_LimitVert;
    public GameObject m_LimitHori;

	// Use this for initialization
	void Start () {
        INSTANCE = this;
    }

    public GameObject m_PannelLogo;

    // Update is called once per frame
    void Update () {
	    // Waiting for the first Update lets other components' Start run first, such as CData's,
	    // which sets the CData.INSTANCE that GetPlayer reads.
	    if(m_Init == false)
        {
            m_Init = true;
            SetupCam();
        }
	
	}
    public void SetupCam()
    {
        // Without persisted player data the cameras keep the layout they have in the scene.
        if (CDataPassingThroughScenes.INSTANCE != null)
        {
            CHUDController.INSTANCE.Initiate(CDataPassingThroughScenes.INSTANCE.m_PlayersLogged);
            int PlayersCount = 0;
            PlayersCount = CDataPassingThroughScenes.INSTANCE.GetPlayerCount();

            if (PlayersCount == 2)
            {
                m_LimitHori.SetActive(false);
                // GetPlayer counts only occupied slots, so camera 0 follows the first logged
                // player whichever slot that player chose.
                m_Cameras[0].GetComponent<CFollowTarget>().m_Target = CDataPassingThroughScenes.INSTANCE.GetPlayer(0).m_CameraTarget;
                m_Cameras[1].GetComponent<CFollowTarget>().m_Target = CDataPassingThroughScenes.INSTANCE.GetPlayer(1).m_CameraTarget;
                m_Cameras[0].rect = new Rect(0, 0f, 0.5f,1f);
                m_Cameras[1].rect = new Rect(0.5f, 0f, 0.5f, 1f);
                m_Cameras[2].enabled = false;
                m_Cameras[3].enabled = false;
                // The two half-screen views use size 7, which shows more of the level than the
                // size 5 used for quarters.
                m_Cameras[0].orthographicSize = 7;
                m_Cameras[1].orthographicSize = 7;
                m_PannelLogo.SetActive(false);
            }
            else
            {
                m_Cameras[0].orthographicSize = 5;
                m_Cameras[1].orthographicSize = 5;

                m_LimitHori.SetActive(true);
                m_Cameras[2].enabled = true;
                m_Cameras[0].GetComponent<CFollowTarget>().m_Target = CDataPassingThroughScenes.INSTANCE.GetPlayer(0).m_CameraTarget;
                m_Cameras[1].GetComponent<CFollowTarget>().m_Target = CDataPassingThroughScenes.INSTANCE.GetPlayer(1).m_CameraTarget;
                m_Cameras[2].GetComponent<CFollowTarget>().m_Target = CDataPassingThroughScenes.INSTANCE.GetPlayer(2).m_CameraTarget;
                m_Cameras[0].rect = new Rect(0f, 0.5f, 0.5f, 0.5f);
                m_Cameras[1].rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
                m_Cameras[2].rect = new Rect(0f, 0f, 0.5f, 0.5f);
                // Exactly three players leave camera 3 off and turn on the logo panel instead.
                if (PlayersCount > 3)
                {
                    m_Cameras[3].GetComponent<CFollowTarget>().m_Target = CDataPassingThroughScenes.INSTANCE.GetPlayer(3).m_CameraTarget;
                    m_Cameras[3].rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
                    m_Cameras[3].enabled = true;

                    m_PannelLogo.SetActive(false);
                }
                else
                {
                    m_Cameras[3].enabled = false;
                    m_PannelLogo.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Finds the camera following this player by comparing the player's camera target with each
    /// camera's CFollowTarget target, and returns 0 if none matches.
    /// </summary>
    public int GetPlayerAttachedToCameraIndex(CPlayer m_Player)
    {
        for (int i = 0; i < m_Cameras.Length; i++)
        {
            if (m_Player.m_CameraTarget == m_Cameras[i].GetComponent<CFollowTarget>().m_Target)
            {
                return i;
            }
        }
        //It shouldn't happend
        return 0;
    }
}
