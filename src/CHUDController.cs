/*
 * Drives an on-screen HUD for up to four players. Initiate takes an array with one entry per slot,
 * where -1 marks an empty slot and any other value picks a character sprite. It counts the active
 * players, looks up the Image, Text and shell objects under the top, bottom and score panels by
 * child name, and fills them in. After that, SetAmmoForPlayer and IncrementPlayerScore only store
 * values and raise a dirty flag. Update redraws the shells or score texts on the next frame and
 * clears the flag. Start publishes the instance through the static INSTANCE.
 */
using UnityEngine;
using UnityEngine.UI;

public class CHUDController : MonoBehaviour
{
    //Singleton
    public static CHUDController INSTANCE;

    //GameObjects refs
    [SerializeField]
    private GameObject m_PanelTop;
    [SerializeField]
    private GameObject m_PanelBottom;
    [SerializeField]
    private GameObject m_CenterScore;
    [SerializeField]
    private GameObject m_BottomScore;
    

    //Textures
    [SerializeField]
    private Sprite m_EmptySprite;
    [SerializeField]
    private Sprite[] m_CharacterSprites;

    //Colors
    [SerializeField]
    public Color[]
        m_BGColors;

    //Sprites refs
    private Image[] m_BG_Sprites;
    private Image[] m_Char_Sprites;
    private Image[] m_Top_Sprites;
    /// <summary>
    /// Jagged: one array of six shell objects per wired slot, in order from Shell1 to Shell6.
    /// </summary>
    private GameObject[][] m_Shells_Sprites;
    private Text[] m_ScoreTexts;
    
    //Players informations
    int m_PlayersNumber;
    /// <summary>
    /// Indexed by compacted player index, not by the position in the array passed to Initiate.
    /// </summary>
    int[] m_Ammos;
    int[] m_Scores;

    /// <summary>
    /// The dirty flags let several setter calls in one frame cost a single redraw in the next
    /// Update.
    /// </summary>
    bool m_Started, m_UpdateAmmos, m_UpdateScores;
    /// <summary>
    /// Set at the very start of Initiate; until then SetAmmoForPlayer ignores its calls.
    /// </summary>
    public bool m_Initiated;

    // Use this for initialization
    void Start()
    {
        //Save Instance
        INSTANCE = this;

        // Cleared so that Update does no work until a setter asks for a redraw, by which time
        // Initiate has built the arrays.
        m_Started = false;
        m_UpdateAmmos = false;
        m_UpdateScores = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_UpdateAmmos)
        {
            UpdateAmmosSprites();
        }

        if (m_UpdateScores)
        {
            UpdateScoresTexts();
        }
    }

    void UpdateAmmosSprites()
    {
        // Shows the first m_Ammos[p] shells and hides the rest; for example, an ammo count of 4
        // leaves Shell1 to Shell4 active and Shell5 and Shell6 hidden.
        for (int p = 0; p < m_PlayersNumber; p++)
        {
            //For each shell
            for (int s = 0; s < m_Shells_Sprites[p].Length; s++)
            {
                if (s < m_Ammos[p])
                {
                    m_Shells_Sprites[p][s].SetActive(true);
                }
                else
                {
                    m_Shells_Sprites[p][s].SetActive(false);
                }
            }
        }

        // Cleared after the redraw, so later frames skip the loop until SetAmmoForPlayer is called
        // again.
        m_UpdateAmmos = false;
    }

    void UpdateScoresTexts()
    {
        for (int p = 0; p < m_PlayersNumber; p++)
        {
            // Only the first m_PlayersNumber slots are refreshed, so a blanked slot 3 keeps its
            // text.
            m_ScoreTexts[p].text = m_Scores[p].ToString();
        }

        m_UpdateScores = false;
    }

    /// <summary>
    /// Builds all HUD state. With three or four players the passed array must have at least four
    /// entries, and with fewer it must have at least two, because slots 0 to 3 or 0 to 1 are
    /// written by fixed index.
    /// </summary>
    public void Initiate(int[] PlayersArray)
    {
        m_Initiated = true;

        //Counter
        int counter = 0;

        //List to store players Id and character
        System.Collections.Generic.List<int> PlayersId = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> PlayersCharacter = new System.Collections.Generic.List<int>();

        //For each index i in array
        for (int i = 0; i < PlayersArray.Length; i++)
        {
            //if this value is not -1
            if (PlayersArray[i] != -1)
            {
                counter++;
                PlayersId.Add(i);
                PlayersCharacter.Add(PlayersArray[i]);
            }
        }

        //Store number of players
        m_PlayersNumber = counter;

        //Initiate arrays
        m_Scores = new int[m_PlayersNumber];
        m_Ammos = new int[m_PlayersNumber];

        //Initial values
        for (int i = 0; i < m_PlayersNumber; i++)
        {
            m_Scores[i] = 0;
            // Full ammo is 6, matching the six shell objects per slot and the upper bound accepted
            // by SetAmmoForPlayer.
            m_Ammos[i] = 6;
        }

        //2 for top, 2 for bottom
        m_BG_Sprites = new Image[PlayersArray.Length];
        m_Char_Sprites = new Image[PlayersArray.Length];
        m_Top_Sprites = new Image[PlayersArray.Length];

        //6 shells for each player, assuming max 4 players
        m_Shells_Sprites = new GameObject[PlayersArray.Length][];
        m_ScoreTexts = new Text[PlayersArray.Length];

        //2 players
        if (m_PlayersNumber <= 2)
        {
            //Desactivate unused gameobjects
            m_PanelTop.SetActive(false);
            m_CenterScore.SetActive(false);

            // Each lookup follows child names under the panel, so renaming or moving those objects
            // in the hierarchy breaks Initiate.
            m_BG_Sprites[0] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("Background").GetComponent<Image>();
            m_BG_Sprites[1] = m_PanelBottom.transform.FindChild("RightRect").FindChild("Background").GetComponent<Image>();

            m_Char_Sprites[0] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("Character").GetComponent<Image>();
            m_Char_Sprites[1] = m_PanelBottom.transform.FindChild("RightRect").FindChild("Character").GetComponent<Image>();

            m_Top_Sprites[0] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("Top").GetComponent<Image>();
            m_Top_Sprites[1] = m_PanelBottom.transform.FindChild("RightRect").FindChild("Top").GetComponent<Image>();

            m_Shells_Sprites[0] = new GameObject[6];
            m_Shells_Sprites[1] = new GameObject[6];

            m_Shells_Sprites[0][0] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell1").gameObject;
            m_Shells_Sprites[0][1] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell2").gameObject;
            m_Shells_Sprites[0][2] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell3").gameObject;
            m_Shells_Sprites[0][3] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell4").gameObject;
            m_Shells_Sprites[0][4] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell5").gameObject;
            m_Shells_Sprites[0][5] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell6").gameObject;

            m_Shells_Sprites[1][0] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell1").gameObject;
            m_Shells_Sprites[1][1] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell2").gameObject;
            m_Shells_Sprites[1][2] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell3").gameObject;
            m_Shells_Sprites[1][3] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell4").gameObject;
            m_Shells_Sprites[1][4] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell5").gameObject;
            m_Shells_Sprites[1][5] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell6").gameObject;

            m_ScoreTexts[0] = m_BottomScore.transform.FindChild("Scores").FindChild("Text0").GetComponent<Text>();
            m_ScoreTexts[1] = m_BottomScore.transform.FindChild("Scores").FindChild("Text1").GetComponent<Text>();


        }
        else //player 3 or 4
        {
            //Desactivate unused game objects
            m_BottomScore.SetActive(false);

            // Top panel rects take slots 0 and 1 and bottom panel rects take slots 2 and 3, so
            // players fill the top row first.
            m_BG_Sprites[2] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("Background").GetComponent<Image>();
            m_BG_Sprites[3] = m_PanelBottom.transform.FindChild("RightRect").FindChild("Background").GetComponent<Image>();
            m_BG_Sprites[0] = m_PanelTop.transform.FindChild("LeftRect").FindChild("Background").GetComponent<Image>();
            m_BG_Sprites[1] = m_PanelTop.transform.FindChild("RightRect").FindChild("Background").GetComponent<Image>();

            m_Char_Sprites[2] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("Character").GetComponent<Image>();
            m_Char_Sprites[3] = m_PanelBottom.transform.FindChild("RightRect").FindChild("Character").GetComponent<Image>();
            m_Char_Sprites[0] = m_PanelTop.transform.FindChild("LeftRect").FindChild("Character").GetComponent<Image>();
            m_Char_Sprites[1] = m_PanelTop.transform.FindChild("RightRect").FindChild("Character").GetComponent<Image>();

            m_Top_Sprites[2] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("Top").GetComponent<Image>();
            m_Top_Sprites[3] = m_PanelBottom.transform.FindChild("RightRect").FindChild("Top").GetComponent<Image>();
            m_Top_Sprites[0] = m_PanelTop.transform.FindChild("LeftRect").FindChild("Top").GetComponent<Image>();
            m_Top_Sprites[1] = m_PanelTop.transform.FindChild("RightRect").FindChild("Top").GetComponent<Image>();

            m_Shells_Sprites[2] = new GameObject[6];
            m_Shells_Sprites[3] = new GameObject[6];
            m_Shells_Sprites[0] = new GameObject[6];
            m_Shells_Sprites[1] = new GameObject[6];

            //Bottom players
            m_Shells_Sprites[2][0] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell1").gameObject;
            m_Shells_Sprites[2][1] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell2").gameObject;
            m_Shells_Sprites[2][2] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell3").gameObject;
            m_Shells_Sprites[2][3] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell4").gameObject;
            m_Shells_Sprites[2][4] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell5").gameObject;
            m_Shells_Sprites[2][5] = m_PanelBottom.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell6").gameObject;

            m_Shells_Sprites[3][0] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell1").gameObject;
            m_Shells_Sprites[3][1] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell2").gameObject;
            m_Shells_Sprites[3][2] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell3").gameObject;
            m_Shells_Sprites[3][3] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell4").gameObject;
            m_Shells_Sprites[3][4] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell5").gameObject;
            m_Shells_Sprites[3][5] = m_PanelBottom.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell6").gameObject;

            m_Shells_Sprites[0][0] = m_PanelTop.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell1").gameObject;
            m_Shells_Sprites[0][1] = m_PanelTop.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell2").gameObject;
            m_Shells_Sprites[0][2] = m_PanelTop.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell3").gameObject;
            m_Shells_Sprites[0][3] = m_PanelTop.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell4").gameObject;
            m_Shells_Sprites[0][4] = m_PanelTop.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell5").gameObject;
            m_Shells_Sprites[0][5] = m_PanelTop.transform.FindChild("LeftRect").FindChild("ShellsContainer").FindChild("Shell6").gameObject;

            m_Shells_Sprites[1][0] = m_PanelTop.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell1").gameObject;
            m_Shells_Sprites[1][1] = m_PanelTop.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell2").gameObject;
            m_Shells_Sprites[1][2] = m_PanelTop.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell3").gameObject;
            m_Shells_Sprites[1][3] = m_PanelTop.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell4").gameObject;
            m_Shells_Sprites[1][4] = m_PanelTop.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell5").gameObject;
            m_Shells_Sprites[1][5] = m_PanelTop.transform.FindChild("RightRect").FindChild("ShellsContainer").FindChild("Shell6").gameObject;

            m_ScoreTexts[0] = m_CenterScore.transform.FindChild("Scores").FindChild("Text0").GetComponent<Text>();
            m_ScoreTexts[1] = m_CenterScore.transform.FindChild("Scores").FindChild("Text1").GetComponent<Text>();
            m_ScoreTexts[2] = m_CenterScore.transform.FindChild("Scores").FindChild("Text2").GetComponent<Text>();
            m_ScoreTexts[3] = m_CenterScore.transform.FindChild("Scores").FindChild("Text3").GetComponent<Text>();

            // With exactly three players the bottom-right slot 3 has no owner, so its images get
            // the empty sprite and its shells are hidden.
            if (m_PlayersNumber == 3)
            {
                m_BG_Sprites[3].sprite = m_EmptySprite;
                m_Char_Sprites[3].sprite = m_EmptySprite;
                m_Top_Sprites[3].sprite = m_EmptySprite;
                foreach (GameObject go in m_Shells_Sprites[3])
                    go.SetActive(false);
            }
        }

        //For each player
        for (int i = 0; i < m_PlayersNumber; i++)
        {
            // The compacted index i picks the HUD slot, the color and the score, while
            // PlayersCharacter[i] picks the character sprite.
            m_Char_Sprites[i].sprite = m_CharacterSprites[PlayersCharacter[i]];
            m_BG_Sprites[i].color = m_BGColors[i];
            m_ScoreTexts[i].color = m_BGColors[i];
            // Shows the initial 0 right away instead of waiting for a score update.
            m_ScoreTexts[i].text = m_Scores[i].ToString();
        }

        m_Started = true;
    }

    public void SetAmmoForPlayer(int PlayerNumber, int AmmoAmount)
    {
        // Accepts only counts from 0 to 6 after Initiate; any other call is dropped with no
        // change.
        if (!m_Initiated || AmmoAmount < 0 || AmmoAmount > 6)
        {
            return;
        }

        // PlayerNumber is the compacted index from Initiate, which can differ from the position in
        // the original players array.
        m_Ammos[PlayerNumber] = AmmoAmount;

        // The shells are redrawn on the next Update, not here.
        m_UpdateAmmos = true;
    }

    public void IncrementPlayerScore(int PlayerNumber)
    {
        // Needs Initiate to have run, because m_Scores is allocated there; the text changes on the
        // next Update.
        m_Scores[PlayerNumber] += 1;

        m_UpdateScores = true;
    }
}
