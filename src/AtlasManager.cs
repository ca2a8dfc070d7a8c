/*
 * Builds a name-to-sprite lookup from the inspector list at Start and serves it through a static
 * accessor that reads the most recently started instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasManager : MonoBehaviour
{

    static AtlasManager instance;
    public List<Sprite> tileSprites = new List<Sprite>();
    public Dictionary<string, Sprite> collection = new Dictionary<string, Sprite>();

    void Start()
    {
        // When two sprites share a name, the later one in the list wins.
        tileSprites.ForEach(o => collection[o.name] = o);
        instance = this;
    }

    public static Sprite GetSprite(string name)
    {
        if (instance == null)
        {
            Debug.LogError("Atlas not ready yet!");
            return null;
        }
        if (instance.collection.ContainsKey(name))
        {
            return instance.collection[name];
        }
        return null;
    }
}
