/*
 * Keeps the player's settings, progress, money, skin and roulette state in static fields mirrored
 * to PlayerPrefs. LoadData must run first: it fills the fields, writes defaults for missing keys
 * and builds the skin lock dictionary that SaveData relies on. Each property setter stores its
 * value and calls SaveData, which rewrites every setting and skin key. High scores, level attempts
 * and rate-us flags go straight to their own per-level keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SessionData 
{
	
	#region Options
	
	/// <summary>
	/// LoadData assigns the backing fields directly, so loading does not trigger SaveData; the
	/// properties are what persist a change.
	/// </summary>
	private static bool audio_active;
	public static bool AudioActive { 
		get {
			return audio_active;
		} 
		set {
			audio_active = value;
			SaveData ();
		}
	}
	private static bool fx_active;
	public static bool FXActive { 
		get {
			return fx_active;
		} 
		set {
			fx_active = value;
			SaveData ();
		}
	}
	private static bool notifications_active;
	public static bool NotificationsActive { 
		get {
			return notifications_active;
		} 
		set {
			notifications_active = value;
			SaveData ();
		}
	}

	#endregion

	#region Levels

	/// <summary>
	/// Número total de Niveles disponibles en un momento dado
	/// </summary>
	public static int TotalLevels;

	#endregion

	#region Skins

	private static string selected_skin;
	public static string SelectedSkin{ 
		get {
			return selected_skin;
		} 
		set {
			selected_skin = value;
			SaveData ();
		}
	}

	public static bool DoWeHaveInternet {
		get {
			// True for carrier or local-network reachability alike; it reflects the reported
			// network type, not a working connection.
			return !(Application.internetReachability.Equals (NetworkReachability.NotReachable));
		}
	}

	#endregion

	#region User Progress

	/// <summary>
	/// Maps SkinID to true while that skin is locked; LoadData rebuilds it from the _desbloqueada
	/// keys.
	/// </summary>
	private static Dictionary<string, bool> is_skin_locked;
	public static Dictionary<string, bool> IsSkinLocked { 
		get {
			return is_skin_locked;
		} 
		set {
			is_skin_locked = value;
			SaveData ();
		}
	}

	private static int last_level_unlocked;
	public static int LastLevelUnlocked { 
		get {
			return last_level_unlocked;
		} 
		set {
			last_level_unlocked = value;
			SaveData ();
		}
	}


	#region Data

	#region Money

	private static int current_softcoin;
	public static int CurrentSoftCoin {
		get {
			return current_softcoin;
		}
		set{
			current_softcoin = value;
			SaveData ();
		}
	}

	#endregion

	#region Roulettes

	private static DateTime next_roulette_date;
	public static DateTime NextRouletteDate { 
		get {
			return next_roulette_date;
		} 
		set {
			next_roulette_date = value;
			SaveData ();
		}
	}

	private static bool free_roulette_available;
	public static bool FreeRouletteAvailable { 
		get {
			return free_roulette_available;
		} 
		set {
			free_roulette_available = value;
			SaveData ();
		}
	}

	#endregion

	#endregion

	#endregion

	/// <summary>
	/// Selected Level constant
	/// </summary>
	public static int CurrentLevel;
	public static int CurrentLevelAttempts;
    public static float CurrentHighScore;
    public static float CurrentHighScoreMarkPosition;

    #region PlayerPrefMethods
    /// <summary>
    /// Sets the in-memory values and writes both keys for CurrentLevel, e.g. level 2 writes
    /// HighscoreLevel2 and HighscoreLevelDistance2; it does not call SaveData.
    /// </summary>
    public static void SaveCurrentHighScore(float score, float posXMark)
	{
        CurrentHighScore = score;
        CurrentHighScoreMarkPosition = posXMark;
        PlayerPrefs.SetFloat("HighscoreLevel" + CurrentLevel, CurrentHighScore);
        PlayerPrefs.SetFloat("HighscoreLevelDistance" + CurrentLevel, CurrentHighScoreMarkPosition);
    }

    /// <summary>
    /// Writes a score for any level and then runs the full SaveData; the mark distance is left
    /// unchanged.
    /// </summary>
    public static void SaveLevelHighScore(int level, float score)
    {

        PlayerPrefs.SetFloat("HighscoreLevel" + level, score);
        SaveData();
    }

    /// <summary>
    /// Missing keys read as 0, which ScoreController treats as no high score.
    /// </summary>
    public static void LoadCurrentHighScoreData()
    {
        CurrentHighScore = PlayerPrefs.GetFloat("HighscoreLevel" + CurrentLevel);
        CurrentHighScoreMarkPosition = PlayerPrefs.GetFloat("HighscoreLevelDistance" + CurrentLevel);

    }

    public static float GetHighScore(int level)
    {
        return PlayerPrefs.GetFloat("HighscoreLevel" + level);
    }

    public static void UnlockNextLevel()
	{
		LastLevelUnlocked++;
		SaveData ();
	}
	#endregion

	#region Session
	/// <summary>
	/// Cargue de la informacion, setea los true y false y el diccioanrio, definiendo u mapeando las variables del logbook para el settings
	/// </summary>
	public static void LoadData()
	{
		
		// First run defaults: audio on, effects off, notifications on; each flag is stored as 1
		// for true.
		if (!PlayerPrefs.HasKey ("AudioActive")) {
			PlayerPrefs.SetInt ("AudioActive", 1);
		}
		audio_active = PlayerPrefs.GetInt ("AudioActive") == 1;

		if (!PlayerPrefs.HasKey ("FXActive")) {
			PlayerPrefs.SetInt ("FXActive", 0);
		}
		fx_active = PlayerPrefs.GetInt ("FXActive") == 1;

		if (!PlayerPrefs.HasKey ("NotificationsActive")) {
			PlayerPrefs.SetInt ("NotificationsActive", 1);
		}
		notifications_active = PlayerPrefs.GetInt ("NotificationsActive") == 1;

		#region User progress
		last_level_unlocked = PlayerPrefs.GetInt ("UnlockedLevels");
		
		
		// get current money or set it to 0 if not available yet
		current_softcoin = PlayerPrefs.GetInt ("current_coins");

		// Clamps a stored balance above the cap, but only when the cap is positive; e.g. 1200
		// stored with a cap of 999 loads as 999.
		if (current_softcoin > SkinManager.MaxSoftCoin && SkinManager.MaxSoftCoin > 0) {
			current_softcoin = SkinManager.MaxSoftCoin;
		}

		// Created fresh here because LoadSkinData fills it, so this must come before that call.
		is_skin_locked = new Dictionary<string, bool> ();
		#endregion

		LoadSkinData ();

        #region Roulette
        // On first run the next free roulette is set to now plus RouletteController's interval, so
        // that controller's Instance must already exist.
        if (!PlayerPrefs.HasKey ("free_roulette_date")) {
			next_roulette_date = DateTime.Now.AddHours (RouletteController.Instance.HoursBetweenFreeRoulettes);
			PlayerPrefs.SetString ("free_roulette_date", next_roulette_date.ToString ("G"));
		}

		// Reads back with the current culture; if parsing fails, TryParse leaves
		// next_roulette_date at DateTime.MinValue.
		DateTime.TryParse (PlayerPrefs.GetString ("free_roulette_date"), out next_roulette_date);

		if (!PlayerPrefs.HasKey ("free_roulette_available")) {
			// A missing key is seeded from the field, which is false before anything sets it, so
			// 0.
			PlayerPrefs.SetInt ("free_roulette_available", free_roulette_available ? 1 : 0);
		}
		free_roulette_available = PlayerPrefs.GetInt ("free_roulette_available") > 0;
		#endregion

		if (!PlayerPrefs.HasKey ("IntentsLevel" + CurrentLevel)) {
			PlayerPrefs.SetInt ("IntentsLevel" + CurrentLevel, 0);
		}
		CurrentLevelAttempts = PlayerPrefs.GetInt ("IntentsLevel" + CurrentLevel);

		// Counts LevelMenuData assets in Resources/MenuLevels minus one; six assets give 5.
		TotalLevels = Resources.LoadAll<LevelMenuData> ("MenuLevels").Length - 1;
	}

	/// <summary>
	/// Carga de la data de los skins, se encarga de mapear las variables del logbook del save y del diccionario
	/// </summary>
	private static void LoadSkinData(){
		

        if (!PlayerPrefs.HasKey("current_skin"))
        {
            PlayerPrefs.SetString("current_skin", "sk000");
        }
        selected_skin = PlayerPrefs.GetString ("current_skin");

        // Loads every Skin under Resources/Skins; the one with ID sk000 becomes
        // SkinManager.DefaultSkin.
        foreach (Skin s in Resources.LoadAll<Skin>("Skins")) {
            if(s.SkinID == "sk000")
            {
                SkinManager.DefaultSkin = s;
            }


            if (!PlayerPrefs.HasKey(s.SkinID + "_desbloqueada"))
            {
                PlayerPrefs.SetInt(s.SkinID + "_desbloqueada", s.SkinID.Equals("sk000") ? 1 : 0);
            }

            if (!PlayerPrefs.HasKey (s.SkinID + "_equippedonce")) {
				// Inverted flag: 0 means equipped once, so sk000 starts as equipped once and the
				// others as not.
				PlayerPrefs.SetInt (s.SkinID + "_equippedonce", s.SkinID.Equals("sk000") ? 0 : 1);
			}

			if (!is_skin_locked.ContainsKey (s.SkinID)) {
				is_skin_locked.Add (s.SkinID, true);
			}

			// Locked when the unlock flag is 0; e.g. a new skin with no keys gets 0 above and
			// loads as locked, while sk000 gets 1 and loads unlocked.
			is_skin_locked [s.SkinID] = PlayerPrefs.GetInt (s.SkinID + "_desbloqueada") == 0;
			s.EquippedOnce = PlayerPrefs.GetInt (s.SkinID + "_equippedonce") == 0;
			
		}
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Guardado del logbook cn la variables del settings, logro y skins
	/// </summary>
	public static void SaveData(){
		PlayerPrefs.SetInt ("AudioActive", audio_active ? 1 : 0);
		PlayerPrefs.SetInt ("FXActive", fx_active ? 1 : 0);
		PlayerPrefs.SetInt ("NotificationsActive", notifications_active ? 1 : 0);

		PlayerPrefs.SetInt ("UnlockedLevels", last_level_unlocked);

		PlayerPrefs.SetInt ("current_coins", current_softcoin);

		SaveSkinData ();
		PlayerPrefs.SetInt ("free_roulette_available", free_roulette_available ? 1 : 0);
		PlayerPrefs.SetString ("free_roulette_date", next_roulette_date.ToString ("G"));


        // The cloud hand-off runs only when CloudOnceManager.Instance is present.
        if (CloudOnceManager.Instance)
        {
            CloudOnceManager.Instance.SaveSessionData();
        }
	}

	/// <summary>
	/// Save only the skins progress
	/// </summary>
	private static void SaveSkinData(){

        // Every skin found in Resources/Skins must have an entry in IsSkinLocked, or the lookups
        // below throw; LoadSkinData adds one per skin.
        PlayerPrefs.SetString ("current_skin", selected_skin);

        // save the skins state (using a string not used in a glorious fashion)
        Skin[] loadedSkins = Resources.LoadAll<Skin> ("Skins");
        string skinsString = String.Empty;

        for (int i = 0; i < loadedSkins.Length; i++) {
            Skin s = loadedSkins [i];

            // if it is locked save a 0, else if it is the current skin save a 2, otherwise a 1
            skinsString += IsSkinLocked [s.SkinID] ? 
				'0' : s.SkinID.Equals(SelectedSkin) ? 
                                            '2' : '1';
			
			// Writes the same encodings LoadSkinData reads: 1 for unlocked, 0 for equipped once.
			PlayerPrefs.SetInt (s.SkinID + "_desbloqueada", IsSkinLocked [s.SkinID] ? 0 : 1);
			PlayerPrefs.SetInt (s.SkinID + "_equippedonce", s.EquippedOnce ? 0 : 1);
		}

		PlayerPrefs.SetString("last_save_date", DateTime.Now.ToString("g"));
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Adds and caps at SkinManager.MaxSoftCoin, then stores through the property so SaveData runs;
	/// e.g. 90 plus 25 with a cap of 100 gives 100.
	/// </summary>
	public static void AddMoney(int quantity)
	{
		int new_softcoin = CurrentSoftCoin;
		new_softcoin += quantity;
		if (new_softcoin > SkinManager.MaxSoftCoin) {
			new_softcoin = SkinManager.MaxSoftCoin;
		}

		CurrentSoftCoin = new_softcoin;
		
	}
	/// <summary>
	/// Floors at zero, e.g. 30 minus 50 stores 0; each assignment goes through the property and
	/// saves.
	/// </summary>
	public static void RemoveMoney(int quantity)
	{
		CurrentSoftCoin -= quantity;
		if (CurrentSoftCoin < 0) {
			CurrentSoftCoin = 0;
		}
	}

	public static bool CanAffordPrice(int price)
	{
		return CurrentSoftCoin >= price;
	}

	#endregion

	#region Levels
	/// <summary>
	/// Añadir +1 intento al nivel actual
	/// </summary>
	public static void AddAttemptToCurrentLevel()
	{
		// Rereads the stored count first so the value follows PlayerPrefs; e.g. 2 stored becomes
		// 3. SaveData is not called.
		CurrentLevelAttempts = LoadLevelAttempts (CurrentLevel);
		CurrentLevelAttempts ++;
		PlayerPrefs.SetInt ("IntentsLevel" + CurrentLevel, CurrentLevelAttempts);
	}

	/// <summary>
	/// Cargar los intentos del nivel
	/// </summary>
	public static int LoadLevelAttempts(int level)
	{
		return PlayerPrefs.GetInt ("IntentsLevel" + level);
	}

	/// <summary>
	/// Seeds a missing flag with 0 for level 1 and 1 for any other level, then returns the stored
	/// value.
	/// </summary>
	public static void LoadRateUsCTALvl(int levelToLoad, out int rate_us_level)
	{
		if (!PlayerPrefs.HasKey ("rate_us_level_"+levelToLoad)) {
			int pref_value = levelToLoad == 1 ? 0 : 1;
			PlayerPrefs.SetInt ("rate_us_level_" + levelToLoad, pref_value);
		}
		rate_us_level = PlayerPrefs.GetInt ("rate_us_level_" + levelToLoad);
	}

	public static void SaveRateUsCTALevel(int lvl1Value, int lvl3Value)
	{
		PlayerPrefs.SetInt ("rate_us_level_1", lvl1Value);
		PlayerPrefs.SetInt ("rate_us_level_3", lvl3Value);
	}
	#endregion


}
