/*
 * Exposes a fixed set of 23 achievement objects, each built once on first use of the class from a
 * name and a second identifier string passed to Internal.UnifiedAchievement. Each object lives in
 * a private static readonly field. The public All array and the matching named property both hand
 * out that same instance, so code that iterates All and code that reads a property work with
 * identical objects. Nothing here changes after type initialization.
 */
namespace CloudOnce
{
    /// <summary>
    /// Static class containing properties to access all achievements. Achievements must be prepared in 
    /// Google Play Games and Game Center before they can be accessed. Platform-specific IDs are stored in the objects that 
    /// are returned by these properties.
    /// </summary>
    public static class Achievements
    {
        /// <summary>
        /// Static field initializers run in textual order, so these 23 fields must stay above All;
        /// if All were moved above them, its initializer would copy fields that are still null.
        /// Each constructor call receives a short name and a longer identifier string, used as
        /// given. Adding an achievement means adding a field here, an entry in All and a property
        /// below, kept in step.
        /// </summary>
        private static readonly Internal.UnifiedAchievement s_diagonalHeaven        = new Internal.UnifiedAchievement("DiagonalHeaven", "YOUR_ACHIEVEMENT_ID_DIAGONAL_HEAVEN");
        private static readonly Internal.UnifiedAchievement s_masterOfDarkness      = new Internal.UnifiedAchievement("MasterOfDarkness", "YOUR_ACHIEVEMENT_ID_MASTER_OF_DARKNESS");
        private static readonly Internal.UnifiedAchievement s_masterOfHell          = new Internal.UnifiedAchievement("MasterOfHell", "YOUR_ACHIEVEMENT_ID_MASTER_OF_HELL");
        private static readonly Internal.UnifiedAchievement s_hardPlayer            = new Internal.UnifiedAchievement("HardPlayer", "YOUR_ACHIEVEMENT_ID_HARD_PLAYER");
        private static readonly Internal.UnifiedAchievement s_hardcorePlayer        = new Internal.UnifiedAchievement("HardcorePlayer", "YOUR_ACHIEVEMENT_ID_HARDCORE_PLAYER");
        private static readonly Internal.UnifiedAchievement s_dieFasterThanLight    = new Internal.UnifiedAchievement("DieFasterThanLight", "YOUR_ACHIEVEMENT_ID_DIE_FASTER_THAN_LIGHT");
        private static readonly Internal.UnifiedAchievement s_aThousandSeconds      = new Internal.UnifiedAchievement("AThousandSeconds", "YOUR_ACHIEVEMENT_ID_A_THOUSAND_SECONDS");
        private static readonly Internal.UnifiedAchievement s_theLongestHour        = new Internal.UnifiedAchievement("TheLongestHour", "YOUR_ACHIEVEMENT_ID_THE_LONGEST_HOUR");
        private static readonly Internal.UnifiedAchievement s_neverSurrender        = new Internal.UnifiedAchievement("NeverSurrender", "YOUR_ACHIEVEMENT_ID_NEVER_SURRENDER");
        private static readonly Internal.UnifiedAchievement s_diagonalImperator     = new Internal.UnifiedAchievement("DiagonalImperator", "YOUR_ACHIEVEMENT_ID_DIAGONAL_IMPERATOR");
        private static readonly Internal.UnifiedAchievement s_diagonalDate          = new Internal.UnifiedAchievement("DiagonalDate", "YOUR_ACHIEVEMENT_ID_DIAGONAL_DATE");
        /// <summary>
        /// The skin-related group starts here and runs through s_sking, in the same order All lists
        /// them.
        /// </summary>
        private static readonly Internal.UnifiedAchievement s_aHellOfSkins          = new Internal.UnifiedAchievement("AHellOfSkins", "YOUR_ACHIEVEMENT_ID_A_HELL_OF_SKINS");
        private static readonly Internal.UnifiedAchievement s_fastSkins             = new Internal.UnifiedAchievement("FastSkins", "YOUR_ACHIEVEMENT_ID_FAST_SKINS");
        private static readonly Internal.UnifiedAchievement s_fasterSkins           = new Internal.UnifiedAchievement("FasterSkins", "YOUR_ACHIEVEMENT_ID_FASTER_SKINS");
        private static readonly Internal.UnifiedAchievement s_fastestSkins          = new Internal.UnifiedAchievement("FastestSkins", "YOUR_ACHIEVEMENT_ID_FASTEST_SKINS");
        private static readonly Internal.UnifiedAchievement s_skinNovice            = new Internal.UnifiedAchievement("SkinNovice", "YOUR_ACHIEVEMENT_ID_SKIN_NOVICE");
        private static readonly Internal.UnifiedAchievement s_skinBeginner          = new Internal.UnifiedAchievement("SkinBeginner", "YOUR_ACHIEVEMENT_ID_SKIN_BEGINNER");
        private static readonly Internal.UnifiedAchievement s_skinDisciple          = new Internal.UnifiedAchievement("SkinDisciple", "YOUR_ACHIEVEMENT_ID_SKIN_DISCIPLE");
        private static readonly Internal.UnifiedAchievement s_skinGraduate          = new Internal.UnifiedAchievement("SkinGraduate", "YOUR_ACHIEVEMENT_ID_SKIN_GRADUATE");
        private static readonly Internal.UnifiedAchievement s_skinProfessional      = new Internal.UnifiedAchievement("SkinProfessional", "YOUR_ACHIEVEMENT_ID_SKIN_PROFESSIONAL");
        private static readonly Internal.UnifiedAchievement s_skinBoss              = new Internal.UnifiedAchievement("SkinBoss", "YOUR_ACHIEVEMENT_ID_SKIN_BOSS");
        private static readonly Internal.UnifiedAchievement s_skinMaster            = new Internal.UnifiedAchievement("SkinMaster", "YOUR_ACHIEVEMENT_ID_SKIN_MASTER");
        private static readonly Internal.UnifiedAchievement s_sking                 = new Internal.UnifiedAchievement("Sking", "YOUR_ACHIEVEMENT_ID_SKING");

        /// <summary>
        /// Contains all managed achievements enabled in this game. Must be edited when enabled achievements change.
        /// </summary>
        public static readonly Internal.UnifiedAchievement[] All =
        {
            s_diagonalHeaven,
            s_masterOfDarkness,
            s_masterOfHell,
            s_hardPlayer,
            s_hardcorePlayer,
            s_dieFasterThanLight,
            s_aThousandSeconds,
            s_theLongestHour,
            s_neverSurrender,
            s_diagonalImperator,
            s_diagonalDate,
            s_aHellOfSkins,
            s_fastSkins,
            s_fasterSkins,
            s_fastestSkins,
            s_skinNovice,
            s_skinBeginner,
            s_skinDisciple,
            s_skinGraduate,
            s_skinProfessional,
            s_skinBoss,
            s_skinMaster,
            s_sking
        };

        /// <summary>
        /// Each property below only returns its backing field, so repeated reads give the same
        /// object without allocating or looking anything up; this one is the same object as All[0].
        /// </summary>
        public static Internal.UnifiedAchievement DiagonalHeaven
        {
            get { return s_diagonalHeaven; }
        }

        /// <summary>
        /// Returns s_masterOfDarkness, the same object as All[1].
        /// </summary>
        public static Internal.UnifiedAchievement MasterOfDarkness
        {
            get { return s_masterOfDarkness; }
        }

        /// <summary>
        /// Returns s_masterOfHell, the same object as All[2].
        /// </summary>
        public static Internal.UnifiedAchievement MasterOfHell
        {
            get { return s_masterOfHell; }
        }

        /// <summary>
        /// Returns s_hardPlayer, the same object as All[3].
        /// </summary>
        public static Internal.UnifiedAchievement HardPlayer
        {
            get { return s_hardPlayer; }
        }

        /// <summary>
        /// Returns s_hardcorePlayer, the same object as All[4].
        /// </summary>
        public static Internal.UnifiedAchievement HardcorePlayer
        {
            get { return s_hardcorePlayer; }
        }

        /// <summary>
        /// Returns s_dieFasterThanLight, the same object as All[5].
        /// </summary>
        public static Internal.UnifiedAchievement DieFasterThanLight
        {
            get { return s_dieFasterThanLight; }
        }

        /// <summary>
        /// Returns s_aThousandSeconds, the same object as All[6].
        /// </summary>
        public static Internal.UnifiedAchievement AThousandSeconds
        {
            get { return s_aThousandSeconds; }
        }

        /// <summary>
        /// Returns s_theLongestHour, the same object as All[7].
        /// </summary>
        public static Internal.UnifiedAchievement TheLongestHour
        {
            get { return s_theLongestHour; }
        }

        /// <summary>
        /// Returns s_neverSurrender, the same object as All[8].
        /// </summary>
        public static Internal.UnifiedAchievement NeverSurrender
        {
            get { return s_neverSurrender; }
        }

        /// <summary>
        /// Returns s_diagonalImperator, the same object as All[9].
        /// </summary>
        public static Internal.UnifiedAchievement DiagonalImperator
        {
            get { return s_diagonalImperator; }
        }

        /// <summary>
        /// Returns s_diagonalDate, the same object as All[10].
        /// </summary>
        public static Internal.UnifiedAchievement DiagonalDate
        {
            get { return s_diagonalDate; }
        }

        /// <summary>
        /// Returns s_aHellOfSkins, the same object as All[11].
        /// </summary>
        public static Internal.UnifiedAchievement AHellOfSkins
        {
            get { return s_aHellOfSkins; }
        }

        /// <summary>
        /// Returns s_fastSkins, the same object as All[12].
        /// </summary>
        public static Internal.UnifiedAchievement FastSkins
        {
            get { return s_fastSkins; }
        }

        /// <summary>
        /// Returns s_fasterSkins, the same object as All[13].
        /// </summary>
        public static Internal.UnifiedAchievement FasterSkins
        {
            get { return s_fasterSkins; }
        }

        /// <summary>
        /// Returns s_fastestSkins, the same object as All[14].
        /// </summary>
        public static Internal.UnifiedAchievement FastestSkins
        {
            get { return s_fastestSkins; }
        }

        /// <summary>
        /// Returns s_skinNovice, the same object as All[15].
        /// </summary>
        public static Internal.UnifiedAchievement SkinNovice
        {
            get { return s_skinNovice; }
        }

        /// <summary>
        /// Returns s_skinBeginner, the same object as All[16].
        /// </summary>
        public static Internal.UnifiedAchievement SkinBeginner
        {
            get { return s_skinBeginner; }
        }

        /// <summary>
        /// Returns s_skinDisciple, the same object as All[17].
        /// </summary>
        public static Internal.UnifiedAchievement SkinDisciple
        {
            get { return s_skinDisciple; }
        }

        /// <summary>
        /// Returns s_skinGraduate, the same object as All[18].
        /// </summary>
        public static Internal.UnifiedAchievement SkinGraduate
        {
            get { return s_skinGraduate; }
        }

        /// <summary>
        /// Returns s_skinProfessional, the same object as All[19].
        /// </summary>
        public static Internal.UnifiedAchievement SkinProfessional
        {
            get { return s_skinProfessional; }
        }

        /// <summary>
        /// Returns s_skinBoss, the same object as All[20].
        /// </summary>
        public static Internal.UnifiedAchievement SkinBoss
        {
            get { return s_skinBoss; }
        }

        /// <summary>
        /// Returns s_skinMaster, the same object as All[21].
        /// </summary>
        public static Internal.UnifiedAchievement SkinMaster
        {
            get { return s_skinMaster; }
        }

        /// <summary>
        /// Returns s_sking, the same object as All[22].
        /// </summary>
        public static Internal.UnifiedAchievement Sking
        {
            get { return s_sking; }
        }
    }
}
