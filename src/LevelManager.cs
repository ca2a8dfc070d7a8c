/*
 * Builds the level as a chain of pooled modules placed left to right. Start loads the
 * DifficultyLevel asset for the current level from Resources, fills the pool, loads the high
 * score, sets the music and bpm, and places the initial and connector modules. While the game is
 * Playing, Update advances the timers; UpdateDifficulty picks the next module from the phase
 * timings, switches either to an endless loop over the last two phases or to the final module, and
 * sets VelocityMultiplier. GetBlock takes a module from the pool and BlockBuilder places it after
 * the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{    
    private GameObject lastBlockPositioned;

    [Header("Debug Settings")]
    public DebugLevelMode DebugMode = DebugLevelMode.Default;

    /// <summary>
    /// Índice del nivel que se tomará como referencia cuando el modo DEBUG esté en el estado CustomLevel
    /// </summary>
    public int DebugModeLevel;

    [Header("Level Load Elements")]

    /// <summary>
    /// Plantilla del nombre de los ScriptableObject del tipo DifficultyLevel. Si tienen un índice, sustituir por estos caracteres: [XX]
    /// </summary>
    [Tooltip("Plantilla del nombre de los ScriptableObject del tipo DifficultyLevel. Si tienen un índice, sustituir por estos caracteres: [XX]")]
    public string LevelResourceNameTemplate;

    /// <summary>
    /// As used below, pool list PhaseCount + 1 holds this phase's modules, list 0 the initial
    /// module, the last list the connectors, and the second-to-last list the final module.
    /// </summary>
    [HideInInspector] public int PhaseCount = 0;
    private float timeCounter;
    private float endlessModeTimeCounter = 0;

    [HideInInspector] public bool EndlessMode;
    [HideInInspector] public float VelocityMultiplier;

    public float PlayTime = 0;

    [HideInInspector] public DifficultyLevel CurrentDifLvl;
    [HideInInspector] public bool instantiationEnded = false;
 

    public static LevelManager Instance { get; set; }
    [HideInInspector] public int CurrentLevelIndex;
    private string levelResourceName = string.Empty;
    [HideInInspector] public List<GameObject> visibleModules = new List<GameObject>();




    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

        CurrentLevelIndex = SessionData.CurrentLevel;

        ReferenceCurrentLevel();
        ObjectPool.Instance.InitializePool(CurrentDifLvl);
        ScoreController.Instance.LoadHighScore();
        SetLevelAudio();
        GetBlock(NextModule.Initial);    
        GetBlock(NextModule.Connector);
    }

    #region VARIABLES

    void ResetVariables()
    {
        PhaseCount = 0;
        timeCounter = 0;
        EndlessMode = false;
        endlessModeTimeCounter = 0;
        instantiationEnded = false;
        PlayTime = 0;
    }

    #endregion

    void SetLevelAudio()
    {
        AudioManager.Instance.SetBackgroundMusic(CurrentDifLvl.backgroundMusic.musicClip);
        BeatController.Instance.SetBeatAndCountdownSettings(CurrentDifLvl.backgroundMusic.bpm);
    }

   

    private void ReferenceCurrentLevel()
    {
        CurrentDifLvl = null;
        // The old asset reference is dropped first so that unloading can free it.
        Resources.UnloadUnusedAssets();
        // The index is zero-based but the name uses it plus one, padded: index 4 puts "05" in
        // place of "[XX]".
        levelResourceName = LevelResourceNameTemplate.Replace("[XX]", (CurrentLevelIndex+1).ToString("00"));
        // The "as" cast gives null if the asset is missing or has another type.
        CurrentDifLvl = Resources.Load("DifficultyLevels/" + levelResourceName, typeof(DifficultyLevel)) as DifficultyLevel;
    }

    #region MODULE MANAGEMENT

    // Update is called once per frame
    void Update()
    {
        if (GameManager.currentState == CurrentGameStatus.Playing)
        {
            PlayTime += Time.deltaTime;
            timeCounter += Time.deltaTime;            
            // The endless counter only runs while in endless mode.
            endlessModeTimeCounter += EndlessMode ? Time.deltaTime : 0;
        }
    }

    /// <summary>
    /// Actualiza los parámetros de dificultad mediante la referencia de un scriptableobject para modificar la longitud del pasillo
    /// y la dificultad del nivel (en función de PhaseCount)
    /// </summary>
    public void UpdateDifficulty()
    {
        if (!instantiationEnded)
        {
            NextModule nextModule = NextModule.Normal;


            if (!EndlessMode)
            {
                // Finds the phase whose [start, end) window holds timeCounter, then leaves the
                // loop by pushing i past the end. Entering any phase other than 0 requests a
                // connector.
                for (int i = 0; i < CurrentDifLvl.phases.Length; i++)
                {
                    if (CurrentDifLvl.phaseStartTimes[i] <= timeCounter && CurrentDifLvl.phaseEndTimes[i] > timeCounter)
                    {
                        if (PhaseCount != i)
                        {
                            if (i != 0) nextModule = NextModule.Connector;
                            PhaseCount = i;
                        }
                        i = CurrentDifLvl.phases.Length;
                    }
                }

                // After TotalTime in the last phase, the furthest unlocked level gets the final
                // module and stops instantiation. Otherwise endless mode starts, with its counter
                // preset to loopPhasesTime so the next call loops at once.
                if (PhaseCount == (CurrentDifLvl.phases.Length - 1) && timeCounter > CurrentDifLvl.TotalTime)
                {
                    if (SessionData.LastLevelUnlocked == CurrentLevelIndex)
                    {
                        nextModule = NextModule.Final;
                        instantiationEnded = true;
                    }
                    else
                    {
                        EndlessMode = true;
                        endlessModeTimeCounter = CurrentDifLvl.loopPhasesTime;
                    }
                }

                // The curve is sampled at the fraction of total time and clamped to 0..1: a value
                // of 0.5 with min 1 and max 2 gives a multiplier of 1.5.
                float golden = Mathf.Clamp(CurrentDifLvl.difficultyCurve.Evaluate((timeCounter / CurrentDifLvl.TotalTime)), 0, 1);
                VelocityMultiplier = Mathf.Lerp(CurrentDifLvl.playerMinSpeedMult, CurrentDifLvl.playerMaxSpeedMult, golden);
            }
            else
            {
                // Each time the loop time passes, play moves back to the second-to-last phase
                // through a LoopConnector or forward to the last through a Connector.
                if (endlessModeTimeCounter > CurrentDifLvl.loopPhasesTime)
                {
                    if (PhaseCount == (CurrentDifLvl.phases.Length - 1))
                    {
                        nextModule = NextModule.LoopConnector;                     
                        PhaseCount = CurrentDifLvl.phases.Length - 2;
                    }
                    else if (PhaseCount == (CurrentDifLvl.phases.Length - 2))
                    {
                        nextModule = NextModule.Connector;
                        PhaseCount = CurrentDifLvl.phases.Length - 1;
                    }
                    endlessModeTimeCounter = 0;

                }
                // Endless mode adds 0.1 on each call with no cap: ten calls add 1.0.
                VelocityMultiplier += 0.1f;
            }

            GetBlock(nextModule);
        }
    }

    private bool IsPhaseFilled()
    {
        // True only when every pooled module of the current phase is active, including when the
        // list is empty.
        for (int i = 0; i < ObjectPool.Instance.BlockPool[PhaseCount + 1].Count; i++)
        {
            if (!ObjectPool.Instance.BlockPool[PhaseCount + 1][i].activeInHierarchy)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Método encargado de obtener un nuevo módulo para instanciar.
    /// Hay un método encargado de llamarlo sólamente cuando hay un nuevo cambio de módulo. 
    /// La propiedad "nextModule" es el parámetro que indica que tipo de módulo necesitamos 
    /// y por tanto toma uno u otro del Pool según corresponda.
    /// </summary>
    /// <param name="nextModule"> Enumerador del tipo de módulo: Initial, Normal, Connector, LoopConnector, Final</param>
    public void GetBlock(NextModule nextModule)
    {
        int dirX = 1;
        int dirY = 1;

        GameObject go = null;
        switch (nextModule)
        {
            case NextModule.Normal:

                // Each axis gets a random sign, which BlockBuilder uses to mirror the module.
                dirX = (Random.Range(0, 2) > 0) ? 1 : -1;
                dirY = (Random.Range(0, 2) > 0) ? 1 : -1;

                GameObject go2 = null;

                // When all modules are in use, a random one is cloned off-screen and then
                // repositioned by BlockBuilder; its z comes from a separately chosen module.
                // Random.Range(0, 4) yields indices 0 to 3, so each phase list needs at least four
                // entries.
                if (IsPhaseFilled())
                    go2 = Instantiate(ObjectPool.Instance.BlockPool[PhaseCount + 1][Random.Range(0, 4)], new Vector3(-200, -200, ObjectPool.Instance.BlockPool[PhaseCount + 1][Random.Range(0, 4)].transform.position.z), Quaternion.identity);
                else
                {
                    // This loop ends because IsPhaseFilled has shown at least one inactive module.
                    do
                    {
                        go2 = ObjectPool.Instance.BlockPool[PhaseCount + 1][Random.Range(0, 4)];
                    } while (go2.activeInHierarchy);
                }

                go = BlockBuilder(go2, 0, dirX, dirY);
                go.tag = "Module";
                break;
            case NextModule.Connector:

                List<GameObject> list = ObjectPool.Instance.BlockPool[(ObjectPool.Instance.BlockPool.Count - 1)];
                GameObject go3 = list[0];
                go = BlockBuilder(go3, 0, 1, 1);
                go.tag = "ConnectorModule";
                // In endless mode the connector's scale is reset to 1, removing any earlier flips.
                go.transform.localScale = EndlessMode ? new Vector3(1f, 1f, 1f) : go.transform.localScale;

                // Connectors are used from the front of the list, and the last one is kept and
                // reused.
                if (list.Count > 1)
                    list.RemoveAt(0);
                break;
            case NextModule.LoopConnector:

                GameObject go4 = ObjectPool.Instance.BlockPool[ObjectPool.Instance.BlockPool.Count - 1][0];
                // The loop connector is mirrored on both axes and pulled back by 0.05.
                go = BlockBuilder(go4, 0.05f, -1, -1);
                go.tag = "ConnectorModule";                     
                break;
            case NextModule.Final:
                go = BlockBuilder(ObjectPool.Instance.BlockPool[ObjectPool.Instance.BlockPool.Count - 2][0], 0, 1, 1);
                go.tag = "FinalModule";
                break;
            default:
                // The initial module is taken from list 0 and removed from it.
                go = BlockBuilder(ObjectPool.Instance.BlockPool[0][0], 0, 1, 1);
                ObjectPool.Instance.BlockPool[0].RemoveAt(0);
                go.tag = "Untagged";
                break;
        }

        go.SetActive(true);
        visibleModules.Add(go);        
    }

    private GameObject BlockBuilder(GameObject _module, float offset, int flipX, int flipY)
    {
        Vector3 pos = Vector3.zero;

        // On the first call the anchor is BlockPool[0][0] placed at x = -20.5. For the initial
        // module the anchor is the module itself, so a width w puts it at -20.5 + w.
        if (lastBlockPositioned == null)
        {
            lastBlockPositioned = ObjectPool.Instance.BlockPool[0][0];
            lastBlockPositioned.transform.position = new Vector3(-20.5f, 0, 0);
        }

        float lastBlockPosX = lastBlockPositioned.transform.position.x;
        float lastBlockOffsetX = lastBlockPositioned.GetComponent<BoxCollider2D>().size.x / 2f;
        float newBlockOffsetX = _module.GetComponent<BoxCollider2D>().size.x / 2f;

        // Edges meet: the centres are half-widths apart, minus the overlap offset. A previous
        // module at 0 with width 10 and a new one with width 6 put the new one at 8; y and z
        // become 0.
        pos.x = lastBlockPosX + (lastBlockOffsetX + newBlockOffsetX) - offset;

        _module.transform.position = pos;
        // Flips multiply the current scale, so a reused module mirrored twice is back to its
        // original orientation.
        _module.transform.localScale = new Vector3(_module.transform.localScale.x * flipX, _module.transform.localScale.y * flipY, _module.transform.localScale.z);
        lastBlockPositioned = _module;

        return _module;
    }

    #endregion

    #region UTILITY
    public void UpdateIntentsNumber()
    {
        // Attempts are counted only on the furthest unlocked level.
        if (SessionData.CurrentLevel == SessionData.LastLevelUnlocked)
        {
           SessionData.AddAttemptToCurrentLevel();
        }
    }

    public IEnumerator DisableBlock(GameObject block)
    {
        // Waits at least one frame, then until the renderer is visible to no camera, before
        // removing and hiding the block.
        do
        {
            yield return null;
        } while (block.GetComponent<Renderer>().isVisible);

        visibleModules.Remove(block);
        block.SetActive(false);
    }
    #endregion

    public enum DebugLevelMode
    {
        Default,
        CustomLevel
    }
}
