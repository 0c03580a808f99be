/*
 * Hit target that is always active. Character contact always returns true, bullet hits do nothing,
 * and Awake only caches the transform.
 */
using UnityEngine;

public class ObstacleHitObject : MonoBehaviour, IHitObject
{
    #region IHitObject impementation

	private Transform _transform;
	public Transform PublicTransform
	{
		get
		{
			return _transform;
		}
	}

	public bool IsActive
	{
		get
		{
			return true;
		}
	}

	public bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit)
	{
		return true;
	}

	public void OnBulletHit(Vector3 otherPos)
	{
	}

	#endregion

	private void Awake()
	{
        _transform = transform;
	}
}
