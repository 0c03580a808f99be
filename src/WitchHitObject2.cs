/*
 * Witch-scene hit target that is active while the scene's witch boss is and returns true on
 * character contact. Start looks up the collider of the boss's magic. When that collider enters
 * this trigger, the boss's OnMagicEnter is called.
 */
using UnityEngine;

public class WitchHitObject2 : PauseableObject, IHitObject
{
    #region IHitObject impementation
	
	private Collider _magicCollider;
	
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
			return WitchScene.Instance.MyWitchBoss.IsActive;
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

	protected override void Start()
	{
        base.Start();
		
        _transform = transform;

		_magicCollider = WitchScene.Instance.MyWitchBoss.MyWitchMagic.collider;
	}

    private void OnTriggerEnter(Collider c)
    {
        if (c == _magicCollider)
        {
            WitchScene.Instance.MyWitchBoss.OnMagicEnter();
        }
    }
}
