/*
 * Connects the game to cloud leaderboards and achievements through CloudOnce, then pushes the
 * locally stored high score of each of eight levels to its leaderboard. LoadInitialData resets the
 * load counters and initializes Cloud. The completion callback builds the leaderboard list and
 * signs in if there is internet. Sign-in success and failure both run LoadDataOffline, which
 * submits every score through GotHighscore and reports to GameLoader once enough scores are
 * counted. Status changes go through CurrentConnectionStatus, which raises ConnectionChanged, and
 * _FinishedLoading decides whether session data is saved on quit.
 */
using System.Collections;
using System.Collections.Generic;
using CloudOnce;
using CloudOnce.CloudPrefs;
using CloudOnce.Internal;
using UnityEngine;

public enum ConnectionStatus { Disconnected, Connecting, Connected}

public class CloudOnceManager : ILoaderData {
    #region variables

    /// <summary>
    /// Sized for eight levels, the same count SetLeaderboardsList builds and the 0..7 loops walk.
    /// </summary>
    public static CloudFloat[] _LevelHighScores=new CloudFloat[8];


    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so this keeps the surviving object.
    /// </summary>
    public static CloudOnceManager Instance { set; get; }

    /// <summary>
    /// Cleared at the start of Initialization and set only when Cloud reports initialization
    /// complete.
    /// </summary>
    public static bool _Initialized = false;

    //Connection less stuff
    private static ConnectionStatus current_connection_status;

    int levelsUnlocked;

    private List<UnifiedLeaderboard> leaderboards;
    /// <summary>
    /// Share of loader progress given to this manager, or -1 from the parameterless overload; zero
    /// makes initialization finish the load instead of the score count.
    /// </summary>
    float totalPercent;

    /// <summary>
    /// Counts GotHighscore calls in the current load, reset by both LoadInitialData overloads so
    /// the completion check compares only this run.
    /// </summary>
    int scoresUpdated = 0;

    public static bool _FinishedLoading;

    public delegate void Callback();

    public delegate void ConnectionStatusChanged();

    public static event ConnectionStatusChanged ConnectionChanged;

    #endregion

    #region properties

    /// <summary>
    /// The setter raises ConnectionChanged on every assignment, even when the value does not
    /// change.
    /// </summary>
    public static ConnectionStatus CurrentConnectionStatus {
        get { return current_connection_status; }
        set {
            current_connection_status = value;
            if (ConnectionChanged != null) {
                ConnectionChanged();
            }
        }
    }

    #endregion
    /// <summary>
    /// The object is detached from its parent because DontDestroyOnLoad only keeps root objects
    /// alive across scenes.
    /// </summary>
    void Awake() {
        if (Instance == null) {
            Instance = this as CloudOnceManager;
            transform.SetParent(null);
            DontDestroyOnLoad(gameObject);
            _FinishedLoading = false;
        } else {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Saves on every move to the background, without the _FinishedLoading check that
    /// OnApplicationQuit uses.
    /// </summary>
    void OnApplicationPause(bool inBG) {
        if (inBG) {
            SessionData.SaveData();
        }
    }

    void OnApplicationQuit() {
        if (_FinishedLoading) {
            SessionData.SaveData();
        }
    }
    #region initial Setup

    public override void LoadInitialData(float percent) {
        totalPercent = percent;
        scoresUpdated = 0;
        Initialization();
    }

    void LoadInitialData() {
        totalPercent = -1;
        scoresUpdated = 0;
        Initialization();
    }

    private void Initialization() {

        GameLoader.UpdateStatus("Connecting to Leaderboards and Achievements");
        _Initialized = false;
        CurrentConnectionStatus = ConnectionStatus.Disconnected;
        // The handler is attached before Initialize, so a completion raised during that call still
        // reaches it; CloudOnceInitializeComplete detaches it so repeated loads don't stack
        // handlers.
        Cloud.OnInitializeComplete += CloudOnceInitializeComplete;
        Cloud.Initialize(true, true, true);
    }

    private void CloudOnceInitializeComplete() {
        // Reports a tenth of this manager's share, e.g. a share of 0.2 gives 0.02.
        GameLoader.UpdateStatus(totalPercent*0.1f,"Connecting to Cloud Services");
        Cloud.OnInitializeComplete -= CloudOnceInitializeComplete;
        _Initialized = true;
        // The list must exist before connecting, because GotHighscore submits through SubmitScore,
        // which indexes it.
        SetLeaderboardsList();

        //Connect and get highscores
        FirstConnectToCloudServices();
        
        
        // With a loading share, the loader is told once the high scores are loaded (GotHighscore).
        if (GameLoader.Instance && totalPercent == 0) {
            GameLoader.FinishLoad(GameLoader.Instance.CloudManagerLoadingPercent);
        }

    }
    void SetLeaderboardsList()
    {
        leaderboards = new List<UnifiedLeaderboard> { 
            Leaderboards.Level1,
            Leaderboards.Level2,
            Leaderboards.Level3,
            Leaderboards.Level4,
            Leaderboards.Level5,
            Leaderboards.Level6,
            Leaderboards.Level7,
            Leaderboards.Level8};
    }


    /// <summary>
    /// Every branch ends in ConnectionSuccessful or ConnectionFailed, and both load the offline
    /// scores, so loading goes on even without internet or sign-in.
    /// </summary>
    void FirstConnectToCloudServices(){
        CurrentConnectionStatus = ConnectionStatus.Connecting;
        if (SessionData.DoWeHaveInternet) {
            if (!Cloud.IsSignedIn) {
                Cloud.SignIn(true, (success) => {
                    if (success) {
                        ConnectionSuccessful();
                    } else {
                        ConnectionFailed();
                    }
                });
            }
            else
                ConnectionSuccessful();
        } else {
            ConnectionFailed();
        }
    }

    /// <summary>
    /// Resubmits the eight stored high scores; SubmitScore skips them all when not signed in or not
    /// on mobile.
    /// </summary>
    public void SaveSessionData() {
        for (int i = 0; i < 8; i++) {
            float temp = SessionData.GetHighScore(i);
            SubmitScore(i, temp);
        }
    }

    /// <summary>
    /// Unlike FirstConnectToCloudServices, this skips the internet check, marks loading finished on
    /// a new sign-in, and on failure only sets Disconnected without loading scores.
    /// </summary>
    public void ConnectToCloudServices() {
        CurrentConnectionStatus = ConnectionStatus.Connecting;

        if (!Cloud.IsSignedIn) {
            Cloud.SignIn(true, (success) => {
                if (success) {
                    CurrentConnectionStatus = ConnectionStatus.Connected;
                   
                     _FinishedLoading = true;
                    ConnectionSuccessful();
                } else {
                    CurrentConnectionStatus = ConnectionStatus.Disconnected;
                }
            });
        } else {
            //ya está conectado
            CurrentConnectionStatus = ConnectionStatus.Connected;
        }
    }

    void ConnectionSuccessful() {
        Debug.Log("La conexion tuvo éxito");
        CurrentConnectionStatus = ConnectionStatus.Connected;

        StartCoroutine(LoadDataOffline());

        if (AdsManager.Instance) {
            AdsManager.Instance.CheckIfAdsRemoved();
        }
    }

    void ConnectionFailed() {
        Debug.Log("La conexion falló");
        CurrentConnectionStatus = ConnectionStatus.Disconnected;
        //mostrar datos locales
        StartCoroutine(LoadDataOffline());

        if (AdsManager.Instance) {
            AdsManager.Instance.CheckIfAdsRemoved();
        }
    }

    /// <summary>
    /// Does nothing when not signed in, so status and _FinishedLoading are left as they are.
    /// </summary>
    public void DisconnectFromCloudServices() {
        if (Cloud.IsSignedIn) {
            Cloud.SignOut();
            _FinishedLoading = false;
            CurrentConnectionStatus = ConnectionStatus.Disconnected;
        }
    }

    #endregion

    #region leaderboard and achievement functions
    public void ShowLeaderboards() {

        if (Application.isMobilePlatform && Cloud.IsSignedIn) {
            try {
                Cloud.Leaderboards.ShowOverlay(string.Empty);
                Debug.Log("Voy a mostrar TODOS los leaderboards.");
            } catch (System.Exception re) {
                Debug.Log(re);
            }
        }
    }

    /// <summary>
    /// lev is a zero-based level index into leaderboards; an out-of-range value throws and is
    /// caught and logged here.
    /// </summary>
    public void ShowOneLeaderboard(int lev) {
        if (Application.isMobilePlatform && Cloud.IsSignedIn) {
            try {
                leaderboards[lev].ShowOverlay();
            } catch (System.Exception re) {
                Debug.Log(re);
            }
        }
    }

    public void ShowAchievements() {

        if (Application.isMobilePlatform && Cloud.IsSignedIn) {
            try {
                Cloud.Achievements.ShowOverlay();
            } catch (System.Exception re) {
                Debug.Log(re);
            }
        }
    }

    public void UnlockAchievement(string id) {
        Cloud.Achievements.UnlockAchievement(id);
    }




    /// <summary>
    /// All eight submissions run before the single yield, so the work finishes in the first
    /// coroutine step.
    /// </summary>
    public IEnumerator LoadDataOffline() {
        for (int i = 0; i < 8; i++)
            LoadHighScoreDataFromPlayerPrefs(i);

        yield return true;
    }

    void LoadHighScoreDataFromPlayerPrefs(int lev) {

        GotHighscore(lev);




    }

    /// <summary>
    /// Each call bumps the counter; e.g. with TotalLevels 8 and a share of 0.2, the eighth call
    /// finishes the load and sets _FinishedLoading, while a share of 0 never finishes here.
    /// </summary>
    void GotHighscore(int lev) {
        float score = SessionData.GetHighScore(lev);
        SubmitScore(lev, score);

        scoresUpdated++;
        if (scoresUpdated == SessionData.TotalLevels && totalPercent != 0) {
            if (GameLoader.Instance) {
                GameLoader.FinishLoad(GameLoader.Instance.CloudManagerLoadingPercent);
            }
            _FinishedLoading = true;
        }
    }

    public void SubmitScore(int lev, float score) {

        if (Application.isMobilePlatform && Cloud.IsSignedIn) {
            try {
                // Scores are sent as hundredths truncated to long, e.g. 12.5 becomes 1250.
                leaderboards[lev].SubmitScore((long)(score * 100));
            } catch (System.Exception e) {
                MonoBehaviour.print(e);
            }

        }
    }



    #endregion

}
