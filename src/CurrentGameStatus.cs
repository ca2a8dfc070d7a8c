/// <summary>
/// State of a run, read through GameManager.currentState. FirstMenu is the state before any game
/// has started: it is never assigned and is only reached as the default value.
/// </summary>
public enum CurrentGameStatus
{
    FirstMenu,
    OnCountdown,
    Playing,
    Completed,
    Crashed
}
