using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds inactive copies of a level's blocks for LevelManager: [0] the initial blocks, then one list
/// per phase, then the ending block, then the connectors.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool Instance { get; set; }

    public List<List<GameObject>> BlockPool = new List<List<GameObject>>();

    void Awake()
    {
        Instance = this;
    }

    public void InitializePool(DifficultyLevel level)
    {
        BlockPool.Clear();
        BlockPool.Add(Fill(level.initialBlocks));
        for (int i = 0; i < level.phases.Length; i++)
        {
            BlockPool.Add(Fill(level.phases[i].levelBlocks));
        }
        BlockPool.Add(Fill(new GameObject[] { level.endingBlock }));
        BlockPool.Add(Fill(level.phaseConnectors));
    }

    List<GameObject> Fill(GameObject[] blocks)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < blocks.Length; i++)
        {
            GameObject copy = Instantiate(blocks[i], blocks[i].transform.position, Quaternion.identity);
            copy.SetActive(false);
            copy.transform.SetParent(transform);
            list.Add(copy);
        }
        return list;
    }
}
