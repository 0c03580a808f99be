/*
 * A fireball that arcs under gravity, bounces on platform tops, reverses at blocks and fades out.
 * Ready places it, sets its direction and launch velocity, and starts its particles and sound.
 * Update then advances velocity, position and alpha each frame. It marks itself Free when it has
 * faded, when it leaves the view area, or on a reset. Each of these paths also stops the sound
 * held in _audioIndex.
 */
using UnityEngine;

public class DragonFireBall : Fish {
	public float BounceSpeed;
	public float MaxFallSpeed;
	public float FadeOutSpeed;
	public Vector2 Speed;

	private Transform _transform;
	private Vector3 _speed;
	private Vector3 _nextFrameHitDetectPos ,_tVector3;
	private RaycastHit[] _hitInfoArr;
	private float _groundDetectRayDistance , _groundDetectRayDistanceHalf;
	private float _g;
	private Collider _hitCollider;
	private Collider _collider;
	private Color _color;
	private ParticleSystem _particleSystem;

	private int _audioIndex = -1;

	protected override void Awake() {
		base.Awake ();
		// The ground ray is as long as the whole collider. Half of that length lifts the ray
		// origin, so the ray spans the body at its next-frame position.
		_groundDetectRayDistance = collider.bounds.size.y;
		_groundDetectRayDistanceHalf = _groundDetectRayDistance / 2f;
		_particleSystem = particleSystem;
		_transform = transform;
		_collider = collider;
		_speed.x = Speed.x;
		_speed.z = 0f;
	}

	protected override void Start() {
		base.Start ();
		_g = GameSceneManager.Instance.G;
		// This is the time needed to fall one collider height at MaxFallSpeed, which is negative.
		// If a frame can last longer than that, the ray could step past a platform.
		if (-_groundDetectRayDistance / MaxFallSpeed < Time.maximumDeltaTime) { // wont detect ground properly 
			Debug.LogWarning ("small collider/high speed ... !");
		}
	}
	
	public override void onGameState(GameState state)
	{
		base.onGameState (state);
		if (state == GameState.Reset) {
			if(!Free){
				Free = true;
				SoundManager.Instance.StopSFX(_audioIndex);
				_audioIndex = -1;
			}
		}
	}

	void Update () {
		_speed.y -= _g * Time.deltaTime;
		// Mathf.Max caps the downward speed, so MaxFallSpeed is expected to be negative.
		_speed.y = Mathf.Max (_speed.y, MaxFallSpeed);
		if (_speed.y < 0f) {
			_nextFrameHitDetectPos = _transform.position + _speed * Time.deltaTime;
			_nextFrameHitDetectPos.y += _groundDetectRayDistanceHalf;
			_hitInfoArr = Physics.RaycastAll(_nextFrameHitDetectPos, CoreManager.Vector3Down, _groundDetectRayDistance, GameSceneManager.Instance.PlatformLayer);
			for(int i = 0 ;i < _hitInfoArr.Length ; ++i){
				_hitCollider = _hitInfoArr[i].collider;
				if(_hitCollider.CompareTag(GameSceneManager.Instance.PlatformTag)){
					// It lands only if its current bottom is above the platform top, so it passes
					// up through platforms from below. On landing, the bottom snaps onto the top,
					// it bounces, and setting i to Length ends the loop.
					if(_transform.position.y - _groundDetectRayDistanceHalf > _hitCollider.bounds.max.y){
						_transform.Translate(0f ,_hitCollider.bounds.max.y + _groundDetectRayDistanceHalf - _transform.position.y , 0f);
						_speed.y = BounceSpeed;
						i = _hitInfoArr.Length;
					}
				}
			}
		}
		_transform.Translate (_speed * Time.deltaTime, Space.World);
		// Ready sets alpha to 1. With FadeOutSpeed 0.5, alpha drops below 0.1 after 1.8 s and the
		// fireball is released.
		_color.a -= FadeOutSpeed * Time.deltaTime;
		_particleSystem.startColor = _color;
		if (_color.a < 0.1f) {
			SoundManager.Instance.StopSFX(_audioIndex);
			_audioIndex = -1;
			_particleSystem.Clear();
			Free = true;
		}
	}

	void OnTriggerEnter (Collider c) {
		if (c.CompareTag (GameSceneManager.Instance.BlockTag)) {
			_speed.x = -_speed.x;
		} 
	}

	void OnTriggerExit (Collider c){
		if (c.CompareTag (GameSceneManager.Instance.ViewAreaTag)) {
			SoundManager.Instance.StopSFX(_audioIndex);
			_audioIndex = -1;
			_particleSystem.Clear();
			Free = true;
		} 
	}

	public override Collider Ready(params object[] arg){
		_tVector3 = (Vector3) arg [0];
		_tVector3.z = GameSceneManager.Instance.ParticleLayerFront;
		_transform.position = _tVector3;
		 _particleSystem.startColor = _color = CoreManager.ColorWhite;
		_speed.x = (bool)arg [1] ? Speed.x : -Speed.x;
		_speed.y = Speed.y;
		_particleSystem.Simulate (0.005f); // particle just highlight when ready
		_particleSystem.Play ();
		_audioIndex = SoundManager.Instance.PlaySFX (41, 1f , _transform);
		return _collider;
	}
	
}
