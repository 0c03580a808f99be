/// <summary>
/// States sent through CoreManager.SetState; PauseableObject reacts to pause, playing and Reset.
/// </summary>
public enum GameState
{
	InvisibleStart,
	StartGame,
	playing,
	pause,
	Reset,
	Loading
}
