/*
 * Groups the identifiers and values used with the cloud service. Achievement IDs are read from the
 * matching Achievements entry on every access, leaderboards are built once as static fields, and
 * two settable properties hold the cloud-saved values. Only CloudVariables holds state that
 * changes at run time.
 */
namespace CloudOnce
{
    /// <summary>
    /// Platform IDs of the achievements, taken from the entries of Achievements.
    /// </summary>
    public static class CloudIDs
    {
        /// <summary>
        /// These getters have no backing field, so each read goes to Achievements at that moment
        /// and never caches the ID. An ID assigned there after startup is still seen here.
        /// </summary>
        public static class AchievementIDs
        {
            public static string DiagonalHeaven { get { return Achievements.DiagonalHeaven.ID; } }
            public static string MasterOfDarkness { get { return Achievements.MasterOfDarkness.ID; } }
            public static string MasterOfHell { get { return Achievements.MasterOfHell.ID; } }
            public static string AHellOfSkins { get { return Achievements.AHellOfSkins.ID; } }
            public static string FastSkins { get { return Achievements.FastSkins.ID; } }
            public static string FasterSkins { get { return Achievements.FasterSkins.ID; } }
            public static string FastestSkins { get { return Achievements.FastestSkins.ID; } }
            public static string SkinNovice { get { return Achievements.SkinNovice.ID; } }
            public static string SkinBeginner { get { return Achievements.SkinBeginner.ID; } }
            public static string SkinDisciple { get { return Achievements.SkinDisciple.ID; } }
            public static string SkinGraduate { get { return Achievements.SkinGraduate.ID; } }
            public static string SkinProfessional { get { return Achievements.SkinProfessional.ID; } }
            public static string SkinBoss { get { return Achievements.SkinBoss.ID; } }
            public static string SkinMaster { get { return Achievements.SkinMaster.ID; } }
            /// <summary>
            /// Each property name matches the name of the Achievements entry it reads; Sking
            /// follows the same pattern.
            /// </summary>
            public static string Sking { get { return Achievements.Sking.ID; } }
        }
    }

    /// <summary>
    /// One leaderboard per level.
    /// </summary>
    public static class Leaderboards
    {
        /// <summary>
        /// Eight readonly fields, one per level, each created once when the class is first used.
        /// The first constructor argument repeats the field's name. Readonly stops the field being
        /// reassigned but leaves the object it refers to open to change.
        /// </summary>
        public static readonly Internal.UnifiedLeaderboard Level1 = new Internal.UnifiedLeaderboard("Level1", "YOUR_LEADERBOARD_ID_LEVEL_1");
        public static readonly Internal.UnifiedLeaderboard Level2 = new Internal.UnifiedLeaderboard("Level2", "YOUR_LEADERBOARD_ID_LEVEL_2");
        public static readonly Internal.UnifiedLeaderboard Level3 = new Internal.UnifiedLeaderboard("Level3", "YOUR_LEADERBOARD_ID_LEVEL_3");
        public static readonly Internal.UnifiedLeaderboard Level4 = new Internal.UnifiedLeaderboard("Level4", "YOUR_LEADERBOARD_ID_LEVEL_4");
        public static readonly Internal.UnifiedLeaderboard Level5 = new Internal.UnifiedLeaderboard("Level5", "YOUR_LEADERBOARD_ID_LEVEL_5");
        public static readonly Internal.UnifiedLeaderboard Level6 = new Internal.UnifiedLeaderboard("Level6", "YOUR_LEADERBOARD_ID_LEVEL_6");
        public static readonly Internal.UnifiedLeaderboard Level7 = new Internal.UnifiedLeaderboard("Level7", "YOUR_LEADERBOARD_ID_LEVEL_7");
        public static readonly Internal.UnifiedLeaderboard Level8 = new Internal.UnifiedLeaderboard("Level8", "YOUR_LEADERBOARD_ID_LEVEL_8");
    }

    /// <summary>
    /// Cloud-saved variables: the skins' state string and the coin balance.
    /// </summary>
    public static class CloudVariables
    {
        /// <summary>
        /// Starts as the empty string rather than null, so a reader can test for an empty value
        /// without first checking for null.
        /// </summary>
        public static string CloudSkinsData { get; set; } = string.Empty;
        /// <summary>
        /// Starts at 0. The auto-property does no range check, so a negative balance is stored as
        /// given.
        /// </summary>
        public static int CurrentSoftCoin { get; set; }
    }
}
