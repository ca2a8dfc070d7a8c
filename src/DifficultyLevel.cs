/*
 * Asset configuring one level: player speed multipliers, earnings, difficulty curve, the block
 * prefabs and phases with their timings, plus palette, music and ending block.
 */
using UnityEngine;
[System.Serializable]
[CreateAssetMenu]
public class DifficultyLevel : ScriptableObject
{
    #region Variables
    public float playerMinSpeedMult;
    public float playerMaxSpeedMult;
    public int moneyEarnedPerSecond;
    public AnimationCurve difficultyCurve;
    public GameObject[] initialBlocks;
    public LevelPhase[] phases;
    public float[] phaseStartTimes;
    public float[] phaseEndTimes;
    public GameObject[] phaseConnectors;
    public int numberOfPhases;
    public float loopPhasesTime;
    public ColorPalette colorPalette;
    public BackgroundMusic backgroundMusic;

    public GameObject endingBlock;

    #endregion
    #region Encapsulation
    /// <summary>
    /// Reads the last phase end time, so phaseEndTimes needs at least one entry.
    /// </summary>
    [HideInInspector] public float TotalTime => phaseEndTimes[phaseEndTimes.Length - 1];

    #endregion
}
