/// <summary>
/// Debug override of the skins' lock state in SkinManager.
/// </summary>
public enum DebugLock
{
    Standard,
    AllLocked,
    AllUnlocked
}
