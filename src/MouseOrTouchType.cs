/// <summary>
/// InputManager sets down on press, drag while held and up on release.
/// </summary>
public enum MouseOrTouchType
{
	down,
	drag,
	up,
	remove
}
