using UnityEngine;

/// <summary>
/// Base of the gameplay objects: a pause stops the object's Update and the next playing state
/// gives it back as it was.
/// </summary>
public class PauseableObject : MonoBehaviour
{
	private bool _paused, _enabledBeforePause;
	
	#region - Start / OnDestroy -
	protected virtual void Start()
	{
		CoreManager.Instance.OnGameStateEvent += onGameState;
	}
	
	protected virtual void OnDestroy()
	{
		CoreManager.Instance.OnGameStateEvent -= onGameState;
	}
	#endregion
	
	#region - OnGameState -
	public virtual void onGameState(GameState state)
	{
		if (state == GameState.pause && !_paused)
		{
			_paused = true;
			OnPauseResume(false);
		}
		// A restart also ends a pause (the pause menu's restart button sends no playing state)
		else if ((state == GameState.playing || state == GameState.Reset) && _paused)
		{
			_paused = false;
			OnPauseResume(true);
		}
	}
	#endregion
	
	#region - OnPauseResume -
	/// <summary> False stops Update and keeps its state; true restores that state. </summary>
	public virtual void OnPauseResume(bool e)
	{
		if (e)
		{
			enabled = _enabledBeforePause;
		}
		else
		{
			_enabledBeforePause = enabled;
			enabled = false;
		}
	}
	#endregion
}
