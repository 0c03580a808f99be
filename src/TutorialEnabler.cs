/*
 * Shows a tutorial text board when the main character enters this trigger and hides it when the
 * character leaves. Hidden means scale 0 at the enabler's position, and shown means scale 1 at the
 * board's own starting local position. An optional colored text scales along with the board. Each
 * fade's length is scaled by how far the size still has to go, so reversing mid-fade takes only
 * the remaining share of FadeDuration. A Reset game state snaps everything back to hidden.
 */
using UnityEngine;

public class TutorialEnabler : MonoBehaviour
{
	public Effect TutorailTextMeshEffect;
	public Effect ColoredTextMeshEffect;
	public float FadeDuration;
	
	private Vector3 _enablerPos, _boardPos;
	
	#region - Start -
	private void Start()
	{
		CoreManager.Instance.OnGameStateEvent += onGameState;
		
		_boardPos = TutorailTextMeshEffect.transform.localPosition;
		
		_enablerPos = transform.localPosition;
		_enablerPos.z = _boardPos.z;	// Make the z axis equal to the board (for scale by focus point)
		
		TutorailTextMeshEffect.StopSizeChange(0);
		TutorailTextMeshEffect.StopMove(_enablerPos);
		
		if (ColoredTextMeshEffect)
			ColoredTextMeshEffect.StopSizeChange(0);
	}
	
	protected virtual void OnDestroy()
	{
		CoreManager.Instance.OnGameStateEvent -= onGameState;
	}
	#endregion
	
	#region - OnGameState -
	private void onGameState(GameState state)
	{
		if (state == GameState.Reset)
		{
			TutorailTextMeshEffect.StopSizeChange(0);
			TutorailTextMeshEffect.StopMove(_enablerPos);
			
			if (ColoredTextMeshEffect)
				ColoredTextMeshEffect.StopSizeChange(0);
		}
	}
	#endregion
	
	#region - On Trigger Enter / Exit -
	private void OnTriggerEnter(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.MainCharacterTag))
		{
			// SizeCurRate 0.25 with FadeDuration 2 gives a grow of (1 - 0.25) * 2 = 1.5.
			float duration = (1 - TutorailTextMeshEffect.SizeCurRate) * FadeDuration;
			TutorailTextMeshEffect.StartSizeChangeTo(1, duration);
			TutorailTextMeshEffect.StartMoveTo(_boardPos, duration);
			if (ColoredTextMeshEffect)
				ColoredTextMeshEffect.StartSizeChangeTo(1, duration);
		}
	}
	
	private void OnTriggerExit(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.MainCharacterTag))
		{
			float duration = TutorailTextMeshEffect.SizeCurRate * FadeDuration;
			TutorailTextMeshEffect.StartSizeChangeTo(0, duration);
			TutorailTextMeshEffect.StartMoveTo(_enablerPos, duration);
			if (ColoredTextMeshEffect)
				ColoredTextMeshEffect.StartSizeChangeTo(0, duration);
		}
	}
    #endregion
}
