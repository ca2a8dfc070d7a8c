using UnityEngine;

public abstract class ILoaderData : MonoBehaviour {


    /// <summary>
    /// 
    /// Siempre debe notificar que terminó a GameLoader
    /// 
    /// </summary>
    public abstract void LoadInitialData(float loadingPercent);
}
