using UnityEngine;

/// <summary>
/// Shared game state and constants; SetState sends a state to every listener of OnGameStateEvent.
/// </summary>
public class CoreManager : MonoBehaviour
{
	public static readonly Vector3 Vector3Down = new Vector3(0, -1, 0);
	public static readonly Vector3 Vector3Up = new Vector3(0, 1, 0);
	public static readonly Vector3 Vector3Left = new Vector3(-1, 0, 0);
	public static readonly Vector3 Vector3Right = new Vector3(1, 0, 0);
	public static readonly Vector3 Vector3Zero = new Vector3(0, 0, 0);
	public static readonly Vector2 Vector2Zero = new Vector2(0, 0);
	public static readonly Color ColorWhite = new Color(1, 1, 1, 1);
	public const int MaxHeartInLevel = 3;
	
	public delegate void GameStateDelegate(GameState state);
	public event GameStateDelegate OnGameStateEvent;
	
	#region - Singleton -
	private static CoreManager _reference = null;
	public static CoreManager Instance { get { return _reference; } }
	
	void Awake()
	{
		_reference = this;
	}
	#endregion
	
	/// <summary> The world size that the main camera shows now. </summary>
	public Vector2 WorldResolution
	{
		get
		{
			float height = 2 * Camera.main.orthographicSize;
			return new Vector2(height * Screen.width / Screen.height, height);
		}
	}
	
	public void SetState(GameState state)
	{
		if (OnGameStateEvent != null)
			OnGameStateEvent(state);
	}
}
