/*
 * Hit target for the emperor boss, active only while the boss is neither hurt nor dead. Character
 * contact always returns true and bullet hits do nothing.
 */
using UnityEngine;

public class EmperorHitObject : PauseableObject, IHitObject
{
    #region IHitObject impementation

	private EmperorBoss _emperorBoss;
	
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
			return (!_emperorBoss.IsHurt && !_emperorBoss.IsDead);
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
		
		// IsActive reads this reference, so the same GameObject needs an EmperorBoss component.
		_emperorBoss = GetComponent<EmperorBoss>();
	}
}
