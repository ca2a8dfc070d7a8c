/*
 * Holds the game state and the score, which grows by frame time only in the Playing state. Start
 * fades in if no fade is running, resets the score, caches the beat controller, player and camera,
 * and enters OnCountdown; BeatController's countdown-finished event then switches to Playing. The
 * phase change, win and crash methods coordinate ColorChanger, AudioManager, EffectsManager,
 * analytics, saving and the end-game UI. currentState is static, and AudioManager and LevelManager
 * read it to gate their own work.
 */
using UnityEngine;
public class GameManager : MonoBehaviour
{
    // Singleton C
    public static GameManager Instance { get; set; }

    // Variables jugador
    public static float Score;
    // GameObject del jugador
    private GameObject player;

    private BeatController beatController;

    /// <summary>
    /// Other classes can read this but not write it; changes go through this class.
    /// </summary>
    public static CurrentGameStatus currentState { get; private set; }

    [SerializeField] private float LevelCompleteUIDelay;
    [SerializeField] private float GameOverUIDelay;

    private Camera cam;


    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (!FadeController.fading)
            FadeController.FadeIn(); 

        Score = 0;
        FindReferences();
        currentState = CurrentGameStatus.OnCountdown;
        GameAnalizer.AddPlayPerSession();
    }

    private void Update()
    {
        // Score counts seconds of play: three seconds in Playing add 3.0.
        Score += currentState == CurrentGameStatus.Playing ? Time.deltaTime : 0;

        // The zoom is updated every frame in every state.
        EffectsManager.Instance.ChangeCameraZoom(cam);

    }

    private void FindReferences()
    {
        FindBeatController();
        FindPlayer();
        FindCamera();
    }

    private void FindBeatController()
    {
        beatController = FindObjectOfType<BeatController>();

        if (beatController == null)
        {
            Debug.LogError("ERROR: BeatController not found in scene.");
        }
    }

    private void FindPlayer()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        if (player == null)
        {
            Debug.LogError("ERROR: Player not found in scene.");
        }
    }

    private void FindCamera()
    {
        cam = Camera.main;

        if (cam == null)
        {
            Debug.LogError("ERROR: Main Camera not found in scene.");
        }
    }

    void OnEnable()
    {
        BeatController.OnCountdownFinisher += CountdownFinished;
    }

    void OnDisable()
    {
        BeatController.OnCountdownFinisher -= CountdownFinished;
    }

    void CountdownFinished()
    {
        ChangeGameStatus(CurrentGameStatus.Playing);
    }

    public void ChangeGameStatus(CurrentGameStatus value)
    {
        currentState = value;
    }

    #region STATE CHANGES

    public void StartPhaseChange(Vector3 playerPos)
    {
        ColorChanger.Instance.ChangeColorPalette();
        // The connector audio always runs because it plays a voice line; the visual effects use
        // the same phase or endless condition that AudioManager applies internally.
        AudioManager.EnterConnectorFX();
        if (LevelManager.Instance.PhaseCount > 0 || LevelManager.Instance.EndlessMode)
            EffectsManager.Instance.EnterConnectorEffects(playerPos);
    }

    public void EndPhaseChange(GameObject player)
    {
        AudioManager.ExitConnectorFX();
        if (LevelManager.Instance.PhaseCount > 0 || LevelManager.Instance.EndlessMode)
            EffectsManager.Instance.ExitConnectorEffects(player);
    }

    public void PlayerWon(GameObject player)
    {
        // The high score is saved while the player is still active, before the final-module
        // effects start and before the state becomes Completed.
        SaveHighScore();
        SkinManager.AddLevelFinishedSoftCoin(Score);
        AudioManager.LevelCompleteFX();
        EffectsManager.Instance.FinalModuleEffects(player);
        GameAnalizer.Send_LevelCompleteInfo(SessionData.CurrentLevel);
        SessionData.UnlockNextLevel();
        currentState = CurrentGameStatus.Completed;
        StartCoroutine(UIManager.Instance.C_ShowEndGameUI(LevelCompleteUIDelay));
    }

    public void PlayerCrashed(string blockName)
    {
        // Setting Crashed first stops score and level timers from advancing. The player's position
        // is read for the effects before the player is deactivated.
        currentState = CurrentGameStatus.Crashed;
        SaveHighScore();
        EffectsManager.Instance.CrashEffects(player.transform.position);
        player.SetActive(false);
        AdsManager.Instance.AddDeath();
        GameAnalizer.Send_CrashInfo(SessionData.CurrentLevel, blockName, Score);
        StartCoroutine(UIManager.Instance.C_ShowEndGameUI(GameOverUIDelay));
        AdsManager.Instance.BannerAd_Load(false);
    }

    private void SaveHighScore()
    {
        // FindGameObjectWithTag only returns active objects, so this saves only while the player
        // is active; PlayerCrashed therefore calls it before SetActive(false).
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            // Parent x plus local x: a parent at 10 and a local x of 2.5 give 12.5.
            float pos = player.transform.parent.position.x + player.transform.localPosition.x;
            ScoreController.Instance.SaveHighScore(Score, pos);
        }
    }

    #endregion



}
