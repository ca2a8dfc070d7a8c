/*
 * Holds the running score and links it to SessionData's per-level high score and its on-screen
 * marker. Awake sets the static Instance, so the last component to wake is the one other code
 * reaches. LoadHighScore reads values keyed by SessionData.CurrentLevel, so that level must be set
 * first.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    public static ScoreController Instance { get; set; }
    [SerializeField]
    GameObject highScoreMark;
    #region variables
    private float score;

    #endregion
    #region encapsulation
    public float Score
    {
        get
        {
            return score;

       
                
        }
        set
        {
            score = value;
        }
    }

    #endregion
    #region Awake
    void Awake()
        {
        Instance = this;
    }
    #endregion
    #region HighScores
    public void SaveHighScore(float score, float playerPosX)
    {
        // Saves only a strictly higher score, e.g. 120 over a stored 100, and only while the
        // stored value is not negative.
        if (score > SessionData.CurrentHighScore && SessionData.CurrentHighScore >= 0)
        {
            SessionData.SaveCurrentHighScore(score, playerPosX);
        }
    }
    public void LoadHighScore()
    {
        SessionData.LoadCurrentHighScoreData();

        if (SessionData.CurrentHighScore > 0 && SessionData.CurrentHighScoreMarkPosition >= -5)
        {
            Instantiate(highScoreMark, new Vector3(SessionData.CurrentHighScoreMarkPosition, highScoreMark.transform.position.y , highScoreMark.transform.position.z), Quaternion.identity); 
        }

        
    }
    public void DestroyHighScoreMark()
    {
        Destroy(GameObject.FindGameObjectWithTag("HighScoreMark"));
    }
    #endregion
}
