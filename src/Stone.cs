/*
 * Simulates a falling, bouncing, rolling stone that starts hidden and appears above the view when
 * enabled. Update applies gravity capped at MaxFallSpeed, raycasts down from the next step's
 * position to land on platform colliders, bounces, spins and moves. Inside the view area, landings
 * shake the camera and play a sound; leaving the far area hides the stone. A Reset state restores
 * speed and spin and toggles the enabler object.
 */
using UnityEngine;

public class Stone : PauseableObject, IEnableObject {
	public float HorizontalSpeed;
	public float MinBounceSpeed;
	public float BounceRatio;
	public float RotateSpeed;
	public float ShakeRatio;
	public float ShakeDuration;
	public float MaxFallSpeed;

	public float BigStoneMaxDistance;
	public float BigStoneHorizontalRatio;

	private Transform _transform;
	private Transform _mainCameraTr;
	private GameObject _gameObject;
	public bool IsBigStone;
	public Transform SpriteTransform;
	private Vector3 _speed;
	private Vector3 _appearPos;
	private Vector3 _dustParticleDelta;
	private float _groundDetectRayDistance;
	private float _g;
	private bool _shake;

	public GameObject EnablerGameObject;

	private bool _activated;

	void IEnableObject.SetEnable(bool isEnable) {
		if (isEnable && !_activated) {
			_activated = true;
			Vector3 tStonePos = _appearPos;
			// The appear point shifts with the character's horizontal speed and follows the
			// camera's current height.
			tStonePos.x += MainCharacter.Instance.Speed.x * BigStoneHorizontalRatio;
			tStonePos.y += CameraController.Instance.CameraPosition.y;
			_transform.position = tStonePos;
			_gameObject.SetActiveRecursively(true);
		}
	}

	void Awake() {
		_transform = transform;
		_gameObject = gameObject;
		_speed.x = HorizontalSpeed;
		_speed.z = 0;
		// The spin sign is set opposite to the horizontal direction.
		if(HorizontalSpeed > 0)
			RotateSpeed = -RotateSpeed;
		// The ray length reaches the collider's bottom edge from its centre.
		_groundDetectRayDistance = collider.bounds.size.y / 2;
		_dustParticleDelta = new Vector3(0, -collider.bounds.size.y / 2, 0);
	}

	protected override void Start () {
		base.Start();
		_g = GameSceneManager.Instance.G;
		_mainCameraTr = Camera.mainCamera.transform;
		// MaxFallSpeed is negative, so this ratio is the time needed to fall half the collider
		// height at full speed; it warns when one longest frame could skip past that.
		if (-_groundDetectRayDistance / MaxFallSpeed < Time.maximumDeltaTime)
			Debug.LogWarning("small collider/high speed ... !", this);
		_appearPos.x = _transform.position.x;
		// Half the world height plus half the stone height places it just past the top edge once
		// camera Y is added.
		_appearPos.y = (CoreManager.Instance.WorldResolution.y) / 2 + collider.bounds.size.y / 2;
		_appearPos.z = _transform.position.z;
		_gameObject.SetActiveRecursively(false);
    }

	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		if (state == GameState.Reset && _activated) {
			resetMe();
		}
	}

	private void resetMe()
	{
		// Taking the absolute value before reapplying the sign keeps repeated resets from flipping
		// the spin.
		RotateSpeed = Mathf.Abs(RotateSpeed);
		if(HorizontalSpeed > 0)
			RotateSpeed = -RotateSpeed;
		_speed.x = HorizontalSpeed;
		_speed.y = 0;
		_shake = _activated = false;
		_gameObject.SetActiveRecursively(false);
		EnablerGameObject.active = false;
		EnablerGameObject.active = true;
	}
	
	void Update () {
		_speed.y -= _g * Time.deltaTime;
		// With a negative cap, Max limits downward speed; for example, a cap of -500 stops -520 at
		// -500.
		_speed.y = Mathf.Max(_speed.y, MaxFallSpeed);
		if (_speed.y < 0) {
			// Casting from where the stone will be next frame catches a platform before the stone
			// passes through it.
			RaycastHit[] tRaycastHitArr = Physics.RaycastAll(_transform.position + _speed * Time.deltaTime, CoreManager.Vector3Down, _groundDetectRayDistance, GameSceneManager.Instance.PlatformLayer);
			for (int i = 0; i < tRaycastHitArr.Length; i++) {
				Collider tCollider = tRaycastHitArr[i].collider;
				if (tCollider.CompareTag(GameSceneManager.Instance.PlatformTag)) {
					//stone y position wont be exactly tCollider.bounds.max.y + GroundDetectRayDistance... bcz speed is not constant and stone will pass this "some" amount 
					//so... we wont make position perrfect... but its ok, no one give a shit ;p
					if (_transform.position.y - _groundDetectRayDistance > tCollider.bounds.max.y) {
						_transform.Translate(0, tCollider.bounds.max.y + _groundDetectRayDistance - _transform.position.y, 0);
						if (_shake) {
							// Volume scales with fall speed relative to the cap, at 40% for small
							// stones, and pitch varies randomly between 0.8 and 1.2.
							SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(31, _speed.y / MaxFallSpeed * (IsBigStone ? 1 : .4f)), UnityEngine.Random.Range(.8f, 1.2f));
							CameraController.Instance.Shake(- _speed.y * ShakeRatio, ShakeDuration);
						}
						// The new vertical speed is never below MinBounceSpeed.
						_speed.y = Mathf.Max(MinBounceSpeed, _speed.y * BounceRatio);
						GameSceneManager.Instance.PlayStoneDustParticle(_transform.position + _dustParticleDelta);
						// Setting i past the end stops the loop after the first landing.
						i = tRaycastHitArr.Length;
					}
				}
			}
		}
		SpriteTransform.Rotate(0, 0, RotateSpeed * Time.deltaTime);
		_transform.Translate(_speed * Time.deltaTime);

		if (IsBigStone) {
			// A big stone never trails the camera by more than BigStoneMaxDistance; for example,
			// camera 1000, stone 600 and max 300 push it forward 100.
			float excessDistance = (_mainCameraTr.position.x - _transform.position.x) - BigStoneMaxDistance;
			if (excessDistance > 0)
				_transform.Translate(excessDistance, 0, 0);
		}
	}

	protected void OnTriggerEnter(Collider c) {
		if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag)) {
			_shake = true;
		}
		else if (c.CompareTag(GameSceneManager.Instance.BlockTag) && !IsBigStone) {
			_speed.x = -_speed.x;
			RotateSpeed = -RotateSpeed;
		}
	}

	protected void OnTriggerExit(Collider c) {
		if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag)) {
			_shake = false;
		}
		else if (c.CompareTag(GameSceneManager.Instance.FarAreaTag)) {
			_gameObject.SetActiveRecursively(false);
		}
	}
}
