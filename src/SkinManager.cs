/*
 * Keeps one persistent instance that tracks which skins are unlocked, which one is selected and
 * which have been equipped once, mirroring that state between SessionData and per-skin PlayerPrefs
 * keys. During loading, GameLoader calls LoadInitialData, which reads those keys into
 * SessionData.IsSkinLocked and Skin.EquippedOnce, caps soft coin, saves and reports completion to
 * GameLoader. The static helpers unlock, equip and look up skins, and most of them end by calling
 * SaveData, which rewrites the keys and a timestamp. Unlocking also checks achievements by level,
 * by type and across all skins. A second load path rebuilds the same state from a CloudOnce
 * character string, one character per skin.
 */
using UnityEngine;
using CloudOnceExamples;

public class SkinManager : ILoaderData
{
    #region Debug

    #region Variables

    [Header("Editor Debug Mode")]
    [Tooltip("Desbloquea o bloquea todas las skins a voluntad para testeo")]
    [SerializeField]
    private DebugLock debugLock;

    #endregion

    #endregion

    #region Skin Cost Data

    [Header("Skin Cost Data")]
    public int[] SoftCoinPerSecondAndLevel;

    #endregion

    #region Soft Coin Data

    [Header("Soft Coin Data")]
    [Tooltip("Cantidad máxima de soft-coin que el jugador puede acumular (dejar en cero para que no haya límite)")]
    [SerializeField]
    private int maxSoftCoin;

    #endregion Variables

    #region Properties
    /// <summary>
    /// Set in Awake; every static helper reaches the instance through it.
    /// </summary>
    public static SkinManager Instance { get; set; }
    public static int MaxSoftCoin
    {
        get { return Instance.maxSoftCoin; }
    }
    #endregion Properties

    #region Methods

    /// <summary>
    /// Set to the loaded skin whose SkinID is "sk000".
    /// </summary>
    public static Skin DefaultSkin;

    /// <summary>
    /// This manager's share of the overall loading progress, given by GameLoader; the progress
    /// steps below are fractions of it.
    /// </summary>
    float totalPercent = 0;

    /// <summary>
    /// Set true only at the end of LoadDataFromCloudServices; the pause and quit saves require it.
    /// </summary>
    private bool finishedLoading;

    // Use this for initialization
    private void Awake()
    {
        // The first instance becomes the static singleton and survives scene loads; any later copy
        // destroys itself at once.
        if (Instance == null)
        {
            Instance = this;
            gameObject.transform.SetParent(null); //Esto se usa para poder moverlo de escena y que no se destruya (sólo se puede cuando esté en el raíz)
            DontDestroyOnLoad(gameObject);
            finishedLoading = false;
        }
        else
        {
            DestroyImmediate(gameObject); //En estricto rigor, en el Loader está resuelto esto para que sea único.
        }
    }

    public static void AddLevelFinishedSoftCoin(float seconds)
    {
        // Seconds are truncated to whole seconds before multiplying; a rate of 3 for 12.9 s gives
        // 3 * 12 = 36.
        var gain = (Instance.SoftCoinPerSecondAndLevel[LevelManager.Instance.CurrentLevelIndex]) * ((int)seconds);
        SessionData.AddMoney(gain);
    }

    /// <summary>
    /// Blocks re-entry into LoadDataFromCloudServices while it runs.
    /// </summary>
    bool load_lock = false;

    #region Initial Data

    /// <summary>
    /// Reports 10% of the given share, then hands off to LoadDataFromPlayerPrefs, which finishes
    /// the load.
    /// </summary>
    public override void LoadInitialData(float percent)
    {
        GameLoader.UpdateStatus("Preparing Skin Manager");
        totalPercent = percent;
        GameLoader.UpdateStatus(totalPercent * 0.10f, "Loading skins data");
        LoadDataFromPlayerPrefs();
    }

    private void LoadInitialData()
    {
        LoadDataFromPlayerPrefs();
    }

    private void LoadDataFromCloudServices()
    {
        if (!load_lock)
        {
            // The character at index i of CloudSkinsData is applied to the i-th skin in the order
            // Resources.LoadAll returns.
            Skin[] skins = Resources.LoadAll<Skin>("Skins");
            load_lock = true;
            // Cleared so that only a '2' sets the selection; if none does, the default skin is
            // selected after the loop.
            SessionData.SelectedSkin = string.Empty;

            for (int i = 0; i < skins.Length; i++)
            {
                var skin = skins[i];

                //Cargamos valores desde CloudOnce
                var skinVal = CloudOnce.CloudVariables.CloudSkinsData[i];

                //Actualizamos diccionarios
                if (SessionData.IsSkinLocked != null && !SessionData.IsSkinLocked.ContainsKey(skin.SkinID))
                {
                    SessionData.IsSkinLocked.Add(skin.SkinID, true);
                }

                // Any other character leaves the entry unchanged, which for a skin just added
                // above means locked.
                switch (skinVal)
                {
                    case '0': //Trabada
                        SessionData.IsSkinLocked[skin.SkinID] = true;
                        break;
                    case '1': //Destrabada
                        SessionData.IsSkinLocked[skin.SkinID] = false;
                        break;
                    case '2': //Seleccionada
                        SessionData.IsSkinLocked[skin.SkinID] = false;
                        SessionData.SelectedSkin = skin.SkinID;
                        break;
                    default:
                        break;
                }

                //Agregamos a la Skin por defecto
                if (skin.SkinID == "sk000")
                {
                    DefaultSkin = skin;
                    // The default skin is forced unlocked whatever the cloud value says.
                    SessionData.IsSkinLocked[skin.SkinID] = false;
                }

                // The key stores the inverse of the lock flag, 1 for unlocked and 0 for locked,
                // the same encoding SaveData and LoadDataFromPlayerPrefs use.
                PlayerPrefs.SetInt(skin.SkinID + "_desbloqueada", SessionData.IsSkinLocked[skin.SkinID] ? 0 : 1);

                GameLoader.UpdateStatus(totalPercent * .0125f);
            }

            //Si no hay skin seleccionada, seleccionamos la skin por defecto
            if (SessionData.SelectedSkin == string.Empty)
            {
                SessionData.SelectedSkin = DefaultSkin.SkinID;
            }

            //Guardamos el softcoin local
            GameLoader.UpdateStatus("Saving data in PlayerPrefs");

            SessionData.CurrentSoftCoin = CloudOnce.CloudVariables.CurrentSoftCoin;

            // With a cap of 500, a cloud value of 800 becomes 500; with a cap of 0 it stays 800.
            if(SessionData.CurrentSoftCoin > SkinManager.MaxSoftCoin && SkinManager.MaxSoftCoin > 0)
            {
                SessionData.CurrentSoftCoin = SkinManager.MaxSoftCoin;
            }

            //Guardamos datos actualizados
            SaveData();

            if (GameLoader.Instance)
            {
                GameLoader.FinishLoad(GameLoader.Instance.SkinManagerLoadingPercent);
            }

            finishedLoading = true;
            load_lock = false;
            skins = null;
            Resources.UnloadUnusedAssets();

        }
    }

    /// <summary>
    /// Debug override of one skin's lock: AllUnlocked unlocks it, AllLocked locks every skin except
    /// "sk000", and any other mode reloads the value from PlayerPrefs.
    /// </summary>
    public void CheckDebugger(Skin sk)
    {
        if (debugLock == DebugLock.AllUnlocked)
        {
            SessionData.IsSkinLocked[sk.SkinID] = false;
        }
        else if (debugLock == DebugLock.AllLocked)
        {
            SessionData.IsSkinLocked[sk.SkinID] = sk.SkinID == "sk000" ? false : true;
        }
        else
        {
            // A missing key makes GetInt return 0, which reads as locked.
            SessionData.IsSkinLocked[sk.SkinID] = PlayerPrefs.GetInt(sk.SkinID + "_desbloqueada") == 0 ? true : false;
        }
    }

    public void LoadDataFromPlayerPrefs()
    {
        Skin[] skins = Resources.LoadAll<Skin>("Skins");

        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];

            //Preparamos default skin para cargar datos

            if (skin.SkinID == "sk000")
            {
                DefaultSkin = skin;
            }

            //Inicializamos datos de locker y contador de equipamiento único
            if (!PlayerPrefs.HasKey(skin.SkinID + "_desbloqueada"))
            {
                // Creates the key on first run: "sk000" starts unlocked and every other skin
                // starts locked.
                PlayerPrefs.SetInt(skin.SkinID + "_desbloqueada", skin.SkinID.Equals("sk000") ? 1 : 0);
            }
            
            if(!PlayerPrefs.HasKey(skin.SkinID + "_equippedonce"))
            {
                // Stored inverted: 0 means EquippedOnce true, both here and in SaveData; only the
                // default skin starts as equipped once.
                PlayerPrefs.SetInt(skin.SkinID + "_equippedonce", skin.SkinID.Equals("sk000") ? 0 : 1);
            }

            //Actualizamos diccionarios
            if (SessionData.IsSkinLocked != null && !SessionData.IsSkinLocked.ContainsKey(skin.SkinID))
            {
                SessionData.IsSkinLocked.Add(skin.SkinID, true);
            }

            // Replaces any lock state already in SessionData with the stored PlayerPrefs value.
            SessionData.IsSkinLocked[skin.SkinID] = PlayerPrefs.GetInt(skin.SkinID + "_desbloqueada") == 0 ? true : false;
            skin.EquippedOnce = PlayerPrefs.GetInt(skin.SkinID + "_equippedonce") == 0 ? true : false;

            // Progress step per skin of 0.625% of the share; 16 skins add up to 10%.
            GameLoader.UpdateStatus(totalPercent * 0.00625f);
        }

        if (GameLoader.Instance)
        {
            GameLoader.UpdateStatus(totalPercent * 0.10f);
        }

        // Same cap as the cloud path, applied to the locally held soft coin.
        if (SessionData.CurrentSoftCoin > SkinManager.MaxSoftCoin && SkinManager.MaxSoftCoin > 0)
        {
            SessionData.CurrentSoftCoin = SkinManager.MaxSoftCoin;
        }

        GameLoader.UpdateStatus("Saving data");
        SaveData();

        if (GameLoader.Instance)
        {
            GameLoader.FinishLoad(GameLoader.Instance.SkinManagerLoadingPercent);
        }

        skins = null;
        Resources.UnloadUnusedAssets();
    }

    #endregion

    #region Skin Data

    private void SaveData()
    {
        // Uses SkinSelectorManager's ordered list when it exists, otherwise loads the skins from
        // Resources.
        Skin[] skins = SkinSelectorManager.Instance ? SkinSelectorManager.Instance.SkinsInOrder.ToArray() : Resources.LoadAll<Skin>("Skins");

        string data = string.Empty;
        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];
            data += SessionData.IsSkinLocked[skin.SkinID] ? '0' : skin.SkinID.Equals(SessionData.SelectedSkin) ? '2' : '1';

            //Guardando en memoria
            PlayerPrefs.SetInt(skin.SkinID + "_desbloqueada", SessionData.IsSkinLocked[skin.SkinID] ? 0 : 1);
            // EquippedOnce is stored inverted: 0 means true.
            PlayerPrefs.SetInt(skin.SkinID + "_equippedonce", skin.EquippedOnce ? 0 : 1);
        }

        // Timestamp written in the "g" short date-and-time pattern of the current culture.
        PlayerPrefs.SetString("last_save_date", System.DateTime.Now.ToString("g"));

        skins = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Does nothing if the skin is already unlocked, so achievements, analytics and the save run
    /// only on an actual unlock.
    /// </summary>
    public static void UnlockSkin(Skin skin)
    {
        if (SessionData.IsSkinLocked[skin.SkinID])
        {
            SessionData.IsSkinLocked[skin.SkinID] = false;
            Instance.CheckForAchievements(skin.SkinID);
            GameAnalizer.Send_SkinUnlockedInfo(skin.SkinID);
            Instance.SaveData();
        }
    }

    public static void UnlockSkin(string skinID)
    {
        // Searches only SkinSelectorManager's list.
        var skins = SkinSelectorManager.Instance.SkinsInOrder.ToArray();

        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];

            //Preparamos default skin para cargar datos
            if (skin.SkinID.Equals(skinID))
            {
                if (SessionData.IsSkinLocked[skin.SkinID])
                {
                    SessionData.IsSkinLocked[skin.SkinID] = false;
                    Instance.CheckForAchievements(skinID);
                    GameAnalizer.Send_SkinUnlockedInfo(skinID);
                }
                break;
            }
        }

        // Saves whether or not the id was found or was already unlocked.
        Instance.SaveData();
        skins = null;
        Resources.UnloadUnusedAssets();
    }

    void CheckForAchievements(string skinID)
    {
        var lvl = GetLevelOfSkin(skinID);
        Skin[] skins = SkinSelectorManager.Instance ? SkinSelectorManager.Instance.SkinsInOrder.ToArray() : Resources.LoadAll<Skin>("Skins");

        // Reset to true before each completeness check; the first locked skin in the checked group
        // sets it to false.
        bool full = true;
        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];

            if (skin.SkinLevel.Equals(lvl) && SessionData.IsSkinLocked[skin.SkinID])
            {
                //Si no está desbloqueada, aún no se puede desbloquear el Achievement.
                full = false;
                break;
            }
        }

        //REVISANDO POR NIVELES
        if (full && CloudOnceManager.Instance)
        {
            // Levels outside 0 to 7 unlock no level achievement.
            switch (lvl)
            {
                case 0:
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.SkinNovice);
                    break;
                case 1:
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.SkinBeginner);
                    break;
                case 2:
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.SkinDisciple);
                    break;
                case 3:
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.SkinGraduate);
                    break;
                case 4:
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.SkinProfessional);
                    break;
                case 5:
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.SkinBoss);
                    break;
                case 6:
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.SkinMaster);
                    break;
                case 7:
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.Sking);
                    break;
            }
        }

        //REVISANDO POR TIPO
        var typ = GetSkin(skinID).SkinType;
        // The type comes from GetSkin, which also saves and, if the skin is locked, shows a popup;
        // here the skin has just been unlocked.
        full = true;
        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];

            if (skin.SkinType.Equals(typ) && SessionData.IsSkinLocked[skin.SkinID])
            {
                //Si no está desbloqueada, aún no se puede desbloquear el Achievement.
                full = false;
                break;
            }
        }

        // The all-skins check runs only when this type is complete, since every skin being
        // unlocked requires every type to be complete.
        if (full)
        {
            if (CloudOnceManager.Instance)
            {
                switch (typ)
                {
                    case Skin.SkinTypeEnum.Normal:
                        CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.FastSkins);
                        break;
                    case Skin.SkinTypeEnum.Superior:
                        CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.FasterSkins);
                        break;
                    case Skin.SkinTypeEnum.Legendary:
                        CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.FastestSkins);
                        break;
                    default:
                        break;
                }
            }

            //REVISANDO POR GENERAL

            for (int i = 0; i < skins.Length; i++)
            {
                var skin = skins[i];

                if (SessionData.IsSkinLocked[skin.SkinID])
                {
                    //Si no está desbloqueada, aún no se puede desbloquear el Achievement.
                    full = false;
                    break;
                }
            }

            if (full)
            {
                if (CloudOnceManager.Instance)
                {
                    CloudOnceManager.Instance.UnlockAchievement(CloudOnce.CloudIDs.AchievementIDs.AHellOfSkins);
                }
            }
        }

        skins = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Marks the first equip and sends analytics once, then selects the skin and saves; this method
    /// does not check the lock state.
    /// </summary>
    public static void EquipUnlockedSkin(Skin skin)
    {
        if (!skin.EquippedOnce)
        {
            skin.EquippedOnce = true;
            GameAnalizer.Send_SkinFirstEquippedInfo(skin.SkinID);
        }

        SessionData.SelectedSkin = skin.SkinID;
        Instance.SaveData();
    }

    /// <summary>
    /// A locked id shows an error popup and keeps the current selection, and an unknown id changes
    /// nothing; either way, GameAnalizer's equipped-skin variables are reset and the data is saved.
    /// </summary>
    public static void EquipSkin(string skinID)
    {
        var skins = SkinSelectorManager.Instance ? SkinSelectorManager.Instance.SkinsInOrder.ToArray() : Resources.LoadAll<Skin>("Skins");

        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];

            //Preparamos default skin para cargar datos
            if (skin.SkinID.Equals(skinID))
            {
                if(!SessionData.IsSkinLocked[skin.SkinID])
                {
                    //Equipamos la skin si no está trabada y mandamos la información a GameAnalytics
                    if (!skin.EquippedOnce)
                    {
                        skins[i].EquippedOnce = true;
                        GameAnalizer.Send_SkinFirstEquippedInfo(skinID);
                    }
                    SessionData.SelectedSkin = skin.SkinID;
                }
                else
                {
                    PopupSystem.PopupManager.ShowTypePopup(PopupSystem.PopupManager.MessageType.ERROR, "THIS SKIN IS LOCKED.", "ERROR", "OK");
                }
                break;
            }
        }

        GameAnalizer.RestartEquippedSkinVariables();
        Instance.SaveData();
        skins = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Returns the matching skin only if it is unlocked. A locked skin (after the popup) or an
    /// unknown id falls back to "sk000", which is also equipped.
    /// </summary>
    public static Skin GetSkin(string skinID)
    {
        var skins = (SkinSelectorManager.Instance ? SkinSelectorManager.Instance.SkinsInOrder.ToArray() : Resources.LoadAll<Skin>("Skins"));

        Skin result = null;

        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];

            //Preparamos default skin para cargar datos
            if (skin.SkinID.Equals(skinID))
            {
                //Si la skin no está trabada, pasa derecho
                if (!SessionData.IsSkinLocked[skin.SkinID])
                {
                    result = skin;
                }
                else
                {
                    PopupSystem.PopupManager.ShowTypePopup(PopupSystem.PopupManager.MessageType.ERROR, "THIS SKIN IS LOCKED.", "ERROR", "OK");
                }
                break;
            }
        }

        if (result == null)
        {
            result = GetSkin("sk000");
            EquipSkin(result.SkinID);
        }

        Instance.SaveData();
        skins = null;
        Resources.UnloadUnusedAssets();

        return result;
    }

    /// <summary>
    /// Returns 0 for an unknown id, the same value as a level-0 skin.
    /// </summary>
    public static int GetLevelOfSkin(string skinID)
    {
        var skins = (SkinSelectorManager.Instance ? SkinSelectorManager.Instance.SkinsInOrder.ToArray() : Resources.LoadAll<Skin>("Skins"));
        int lvl = 0;

        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];

            //Preparamos default skin para cargar datos
            if (skin.SkinID.Equals(skinID))
            {
                lvl = skin.SkinLevel;
                break;
            }
        }

        Instance.SaveData();
        skins = null;
        Resources.UnloadUnusedAssets();

        return lvl;
    }

    /// <summary>
    /// Skin source in order of priority: the selector's list, then the given list, then Resources;
    /// the list argument is ignored when SkinSelectorManager.Instance exists.
    /// </summary>
    public static Skin[] GetSkinLevelCollection(int lvl, System.Collections.Generic.List<Skin> lista = null)
    {
        var skins = (SkinSelectorManager.Instance ? SkinSelectorManager.Instance.SkinsInOrder.ToArray() : (lista == null ? Resources.LoadAll<Skin>("Skins") : lista.ToArray()));
        System.Collections.Generic.List<Skin> newList = new System.Collections.Generic.List<Skin>();

        for (int i = 0; i < skins.Length; i++)
        {
            var skin = skins[i];

            if (skin.SkinLevel.Equals(lvl))
            {
                newList.Add(skin);
            }
        }

        Instance.SaveData();
        skins = null;
        Resources.UnloadUnusedAssets();

        return newList.ToArray();
    }

    #endregion

    #endregion

    /// <summary>
    /// Saves when the app goes to the background, but only after loading has finished both here and
    /// in CloudOnceManager.
    /// </summary>
    private void OnApplicationPause(bool isInBg)
    {
        if (isInBg && finishedLoading && CloudOnceManager._FinishedLoading)
        {
            SaveData();
        }
    }

    private void OnApplicationQuit()
    {
        if (finishedLoading && CloudOnceManager._FinishedLoading)
        {
            SaveData();
        }
    }

    public void BuySkin(string skinID)
    {
    }
}
