/// <summary>
/// The game service the build talks to (GlobalParams.mCurrentGameService).
/// </summary>
public enum GameService
{
	GooglePlay
}
