/*
 * Hit target for the witch boss, active while the WitchBoss on the same object is active. A
 * character contact goes to WitchBoss.OnUpHit, whose result is returned, only when three
 * conditions hold: this collider's bottom is below the character's, the witch moves up faster than
 * the character, and each side overlaps by more than minHorizontalOverlapToHit. Otherwise the
 * contact returns true.
 */
using UnityEngine;

public class WitchHitObject : PauseableObject, IHitObject
{
    #region IHitObject impementation

    private Collider _collider;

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
			return _witchBoss.IsActive;
		}
	}

	public bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit)
	{
		if (_collider.bounds.min.y < otherBounds.min.y)
		{
			if (_witchBoss.Speed.y > MainCharacter.Instance.Speed.y)
			{
                if (_collider.bounds.max.x - otherBounds.min.x > minHorizontalOverlapToHit)
				{
					if (otherBounds.max.x - _collider.bounds.min.x > minHorizontalOverlapToHit)
					{
						return _witchBoss.OnUpHit();
					}
				}
			}
		}
		
		return true;
	}

	public void OnBulletHit(Vector3 otherPos)
	{
	}

	#endregion

    private WitchBoss _witchBoss;

	private void Awake()
	{
        _collider = collider;
        _transform = transform;
		
		_witchBoss = GetComponent<WitchBoss>();
	}
}
