/*
 * One segment of the worm boss. Move takes a ring slot index, reads that slot's clip name and
 * start position, places the parent there and plays the clip at speed 1. Pausing sets the playing
 * clip's speed to 0, and resuming sets it back to 1. Only the last entry of the boss's PartsArr
 * can be stomped, and no part is active while the boss is hurt.
 */
using UnityEngine;

public class WormPartHitObject : PauseableObject, IHitObject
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
			return !WormScene.Instance.MyWormBoss.IsHurt;
		}
	}

	public bool OnMainCharacterHit(Vector3 otherPos, Bounds otherBounds, float minHorizontalOverlapToHit)
	{
		if (WormScene.Instance.MyWormBoss.PartsArr[WormScene.Instance.MyWormBoss.PartsArr.Length - 1] == this)
		{
			if (_collider.bounds.min.y < otherBounds.min.y)
			{
				// The character must be falling. Horizontal overlap on a side can be replaced by
				// moving away from the part there (it was over the part a moment before).
				if (MainCharacter.Instance.Speed.y < 0.0f)
				{
					if ((_collider.bounds.max.x - otherBounds.min.x > minHorizontalOverlapToHit) || (MainCharacter.Instance.Speed.x > 0.0f))
					{
						if ((otherBounds.max.x - _collider.bounds.min.x > minHorizontalOverlapToHit) || (MainCharacter.Instance.Speed.x < 0.0f))
						{
							return WormScene.Instance.MyWormBoss.OnUpHit();
						}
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
	
	public Animation MyAnimation;
	public Transform ParentTr;
	
	/// <summary>
	/// "noName" marks that no clip has played yet; pause and resume leave the animation alone until
	/// the first Move.
	/// </summary>
	private string _clipName = "noName";
	private bool _isRight = true;
	
	private PackedSprite _spr;

	private void Awake()
	{
        _collider = collider;
        _transform = transform;
		
		_spr = GetComponent<PackedSprite>();
	}
	
	public void Move(int moveIndex)
	{
		_clipName = WormScene.Instance.MyWormBoss.MoveDatasArr[moveIndex].MoveAnimName;
		ParentTr.position = WormScene.Instance.MyWormBoss.MoveDatasArr[moveIndex].StartPos;
		
		MyAnimation.Stop();
		// Reset to 1 because a pause may have left this clip at speed 0.
		MyAnimation[_clipName].speed = 1.0f;
		MyAnimation.Play(_clipName);
	}
	
	public void SetDir(bool right)
	{
		if (_isRight != right)
		{
			_isRight = right;
			// A negative width flips the sprite: width 2 becomes -2 for left and 2 again for
			// right, and repeated calls with the same side do nothing.
			_spr.SetSize(right ? Mathf.Abs(_spr.width) : -Mathf.Abs(_spr.width), _spr.height);
		}
	}

	public override void OnPauseResume(bool e)
	{
		base.OnPauseResume(e);
		
		if (e)
		{
			if (_clipName != "noName")
			{
				MyAnimation[_clipName].speed = 1.0f;
			}
		}
		else
		{
			if (_clipName != "noName")
			{
				MyAnimation[_clipName].speed = 0.0f;
			}
		}
	}
}
