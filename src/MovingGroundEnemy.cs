/*
 * Walks along platforms and turns back at a block ahead or at a ledge. A short downward ray from
 * the leading bottom corner finds the ledge.
 */
using UnityEngine;

public abstract class MovingGroundEnemy : GroundEnemy {
	private Vector3 _vRayOffset, _dirVector;
	private float _groundDetectRayDistance;

	protected override void Start()
	{
		base.Start ();
		_vRayOffset = new Vector3 (-_offset.x, -0.99f * _offset.y, 0f);
		_dirVector = CoreManager.Vector3Left;
		// The ray starts 0.99 of the half height below centre and reaches 0.02 of it further. With
		// a half height of 0.5, it spans 0.495 to 0.505 below centre.
		_groundDetectRayDistance = 0.02f * _offset.y;
	}

	protected override void setDir(bool right){
		// Moves the foot ray to the front corner and matches the sign of the speed to the facing,
		// keeping its size.
		if (_right != right) {
			base.setDir (right);
			if (right) {
				_dirVector = CoreManager.Vector3Right;
				_vRayOffset.x = _offset.x;
				_speed.x = Mathf.Abs (_speed.x); // may change
			} else {
				_dirVector = CoreManager.Vector3Left;
				_vRayOffset.x = -_offset.x;
				_speed.x = -Mathf.Abs (_speed.x);
			}
		}
	}
	protected override void Update() {
		if (!_dead) {
			if(Physics.Raycast(_transform.position, _dirVector, _offset.x, GameSceneManager.Instance.BlockLayer) || 
			   !Physics.Raycast (_transform.position + _vRayOffset, CoreManager.Vector3Down, _groundDetectRayDistance, GameSceneManager.Instance.PlatformLayer)) {
				setDir (!_right);
			}
		}
		base.Update ();
	}
}
