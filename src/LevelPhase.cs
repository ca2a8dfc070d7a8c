/*
 * Asset listing the block prefabs that make up one level phase.
 */
using UnityEngine;
[CreateAssetMenu]
[System.Serializable]
public class LevelPhase : ScriptableObject
{
    public GameObject[] levelBlocks;
}
