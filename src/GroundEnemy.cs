using UnityEngine;

/// <summary>
/// Ground enemies snap onto the platform beneath them at start.
/// </summary>
public abstract class GroundEnemy : Enemy {
	protected bool _onGround;
	private RaycastHit _hitInfo;
	
	protected override void Start()
	{
		base.Start();
		// Set _onGround before Start for an enemy placed by hand to skip the snap.
		if (!_onGround) {
			if (Physics.Raycast (_transform.position, CoreManager.Vector3Down, out _hitInfo, float.PositiveInfinity, GameSceneManager.Instance.PlatformLayer)) {
				_transform.Translate (0f, _offset.y - _hitInfo.distance, 0f);
				_resetPosition = _transform.position;
				_onGround = true;
			} else {
				Debug.LogError ("there is no platform collider beneath enemy!", this);
			}
		}
	}

	// must called with start method . if enemy is placed manually just set on Ground to true
}
