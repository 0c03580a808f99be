/*
 * Spawns a pooled fish at this spot while the spot is in view. The trigger collider is enabled one
 * physics step after Start. Entering the view area, or a close area, while no fish is held asks
 * the share or background pool for fish ItemId at this position and rotation. A trigger exit that
 * leaves the spot outside the view area frees that fish.
 */
using UnityEngine;
using System.Collections;

public class FishPlaceHolder : MonoBehaviour {
		
	public int ItemId = -1;
	public bool IsShare;

	/// <summary>
	/// -1 means no fish is held; any id of 0 or more is freed on exit.
	/// </summary>
	private int _gottenFishId = -1;
	private bool _isInView;

    private Transform _transform;

	private void Start()
	{
		_transform = transform;
		
		StartCoroutine(iLateStart());
	}

	private IEnumerator iLateStart()
	{
		yield return new WaitForFixedUpdate();
	
		collider.enabled = true;
	}

	private void OnTriggerEnter(Collider c)
	{
		if (!_isInView)
		{
			if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
			{
				_isInView = true;
			}
				
			if ((_gottenFishId == -1) &&
				(_isInView || c.CompareTag(GameSceneManager.Instance.CloseAreaTag)))
			{
				if (IsShare)
				{
					_gottenFishId = ShareScene.Instance.MyElementsPool.ReadyElementFish(ItemId, _transform.position, _transform.rotation);
				}
				else
				{
					_gottenFishId = BackgroundScene.Instance.MyElementsPool.ReadyElementFish(ItemId, _transform.position, _transform.rotation);
				}
			}
		}
	}

	private void OnTriggerExit(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
		{
			_isInView = false;
		}
				
		if ((_gottenFishId >= 0) &&
			!_isInView)
		{
			if (IsShare)
			{
				ShareScene.Instance.MyElementsPool.FreeElementFish(_gottenFishId);
			}
			else
			{
				BackgroundScene.Instance.MyElementsPool.FreeElementFish(_gottenFishId);
			}
			
			_gottenFishId = -1;
		}
	}
}
