/*
 * Counts the plays in a session and sends level-progression design events, each tagged with a
 * two-digit level number. Each call to AddPlayPerSession raises the count,
 * Send_TotalPlaysPerSession reports it, and ResetGameProgressionAnalytics sets it back to zero.
 * The first-session play length depends on that count, so it is only sent while exactly one play
 * has been added since the last reset.
 */
using UnityEngine;
using GameAnalyticsSDK;

public static class GameProgressionAnalytics
{
	#region Total plays per session
	private static int totalPlaysPerSession;
	#endregion

	#region Functions
	public static void ResetGameProgressionAnalytics()
    {
        totalPlaysPerSession = 0;
    }

    public static void Send_TotalPlaysPerSession()
    {
        GameAnalytics.NewDesignEvent("SessionData:TotalPlays", totalPlaysPerSession);
    }

    public static void Send_LevelCompleteInfo(int _level)
    {
        // The "00" format pads to two digits, so level 3 gives "Level03" while level 12 stays
        // "Level12". The value sent is the attempt count that SessionData keeps for that level.
        string designString = "GameProgression:LevelCompleted:Level" + _level.ToString("00");
        GameAnalytics.NewDesignEvent(designString, SessionData.LoadLevelAttempts(_level));
    }

    public static void Send_CrashInfo(int _level, string _blockName, float _time)
    {
        // The block name is the final id segment, so a fail on level 5 at block "Wall" becomes
        // "GameProgression:LevelFailed:Level05:Wall", with the time as the value.
        string designString = string.Concat(new string[]
        {
            "GameProgression:LevelFailed:Level",
            _level.ToString("00"),
            ":",
            _blockName
        });
        GameAnalytics.NewDesignEvent(designString, _time);
    }

    public static void Send_FirstSessionPlayLength(int _level, float _time)
    {
        // This is true only after exactly one AddPlayPerSession since the last reset, so the call
        // has to come after that first increment; on later plays nothing is sent.
        if (totalPlaysPerSession == 1)
        {
            string designString = "GameProgression:FirstSessionPlayLength:Level" + _level.ToString("00");
            GameAnalytics.NewDesignEvent(designString, _time);
        }
    }

    public static void Send_PlayLength(int _level, float _time)
    {
        string designString = "GameProgression:PlayLength:Level" + _level.ToString("00");
        GameAnalytics.NewDesignEvent(designString, _time);
    }
    #endregion

    #region Variables
    public static int TotalPlaysPerSession { get { return totalPlaysPerSession; } }
    public static void AddPlayPerSession()
    {
        totalPlaysPerSession++;
    }
    #endregion
}
