using UnityEngine;

public class EnemyHitObject : MonoBehaviour, IHitObject
{
    #region IHitObject impementation

	private Enemy _enemy;
	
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
			return !_enemy.IsDead;
		}
	}

	public bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit)
	{
		// In god mode every touch kills the enemy and returns false.
		if (MainCharacter.Instance.IsGodMode)//god mode
		{
			_enemy.Die(false, otherPos);
			return false;
		}
		
		// Stomp needs the enemy lower than the character and moving up faster than it. Horizontal
		// overlap beyond minHorizontalOverlapToHit on a side can also be met by the two moving apart
		// there (the character was over the enemy a moment before).
		if (_collider.bounds.min.y < otherBounds.min.y)
		{
			if (_enemy.EnemySpeed.y > MainCharacter.Instance.Speed.y)
			{
				if ((_collider.bounds.max.x - otherBounds.min.x > minHorizontalOverlapToHit) ||
					(_enemy.EnemySpeed.x <= 0.0f && MainCharacter.Instance.Speed.x > 0.0f))
				{
					if ((otherBounds.max.x - _collider.bounds.min.x > minHorizontalOverlapToHit) ||
						(_enemy.EnemySpeed.x >= 0.0f && MainCharacter.Instance.Speed.x < 0.0f))
					{
						return _enemy.OnUpHit(otherPos);
					}
				}
			}
		}
		
		return true;
	}

	public void OnBulletHit(Vector3 otherPos)
	{
		_enemy.Die(false, otherPos);
	}

	#endregion

	private void Awake()
	{
		_enemy = GetComponent<Enemy>();
		_collider = collider;
        _transform = transform;
	}
}
