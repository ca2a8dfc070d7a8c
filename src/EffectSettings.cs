using UnityEngine;

/// <summary>
/// Particles spawned where the player crashes.
/// </summary>
[System.Serializable]
public struct GameOverEffect
{
    public GameObject particlesPrefab;
}

/// <summary>
/// Camera zoom and particles of a phase change through a connector.
/// </summary>
[System.Serializable]
public struct LevelUpEffects
{
    public float normalCamSize;
    public float zoomedCamSize;
    [HideInInspector]
    public float currentZoom;
    public float zoomInTime;
    public float zoomOutTime;
    [HideInInspector]
    public bool zoomingIn;
    public GameObject startConnectorParticles;
    public GameObject endConnectorParticles;
}

/// <summary>
/// Charge and explosion played when the player reaches the final module.
/// </summary>
[System.Serializable]
public struct LevelCompleteEffect
{
    public GameObject prefabCharge;
    public GameObject prefabExplosion;
}
