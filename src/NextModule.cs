/// <summary>
/// Kind of block LevelManager.GetBlock takes from the pool next.
/// </summary>
public enum NextModule
{
    Initial,
    Normal,
    Connector,
    LoopConnector,
    Final
}
