/*
 * Shared base for enemies. It caches components and leaves each enemy dormant, with component and
 * sprite disabled, at its placed position. Once active, an enemy moves by _speed each frame, and
 * death flips the sprite, sends it on an arc under gravity and adds score. Subclasses switch
 * enemies on through setActiveAll and supply trigger handling and OnUpHit. On a game reset,
 * enemies that were ever activated return to their start state and go dormant again.
 */
using UnityEngine;

public abstract class Enemy : PauseableObject {
	public float Speed;
	public int Score;
	public int LowScore;

	protected Transform _transform;
	protected Transform _mainCharacterTransform;
	protected bool  _right ,_dead, _activatedOnce;
	protected BoxCollider _bCollider;
	protected Vector3 _speed;
	protected Vector3 _resetPosition , _resetOffset;
	protected Vector2 _offset;
	protected PackedSprite _spr;
	protected GameObject _gameObject;
	protected float _g;
	private Vector3 _dieSprOffset;

	public bool IsDead{
		get{
			return _dead;
		}
	}
	
	public Vector2 EnemySpeed{ // get by Platform to be moved on it
		get{
			return _speed;
		}
	}
	
	private void Awake(){
		_transform = transform;
		_bCollider = GetComponent<BoxCollider> ();
		_gameObject = gameObject;
		_spr = GetComponent<PackedSprite> ();
		_offset = new Vector2(_bCollider.size.x / 2f , _bCollider.size.y / 2f);
		// This mirrored vertical sprite offset is used while the sprite is flipped upside down in
		// death.
		_dieSprOffset = new Vector3(_spr.offset.x , -_spr.offset.y , _spr.offset.z);
		_speed.z = 0f;
	}
	
	protected override void Start()
	{
		base.Start ();
		_mainCharacterTransform = MainCharacter.Instance.transform;
		_g = GameSceneManager.Instance.G;
		_speed.x = -Speed;
		_resetPosition = _transform.position;
		_resetOffset = _spr.offset;
		if (!_spr.Started) {
			_spr.Start ();
		}
		// The enemy stays dormant until setActiveAll(true), because Unity does not call Update on
		// a disabled component.
		enabled = _spr.enabled = false;

	}
	
	public override void onGameState(GameState state)
	{
		base.onGameState (state);
		if (state == GameState.Reset) {
			// Only enemies that were activated at least once are reset.
			if(_activatedOnce){
				_activatedOnce = false;
				ResetMe();
			}
		}
	}

	protected virtual void ResetMe(){
		// This reactivates a GameObject that was deactivated after death. The last line of the
		// method leaves the enemy dormant again.
		_gameObject.SetActiveRecursively (true);
		setDir (false);
		// Absolute sizes undo the death flip and face the sprite left, matching _speed.x = -Speed.
		_spr.SetSize (Mathf.Abs (_spr.width), Mathf.Abs (_spr.height));
		_speed.x =-Speed;
		_speed.y = 0f;
		_dead = false;
		_spr.enabled = true;
		_spr.SetOffset (_resetOffset);
		_spr.PlayAnim (_spr.defaultAnim);
		_transform.position = _resetPosition;
		enabled = _spr.enabled = false;
	}
	
	protected virtual void Update () {
		// Gravity acts only on dead enemies. Live ones keep their velocity unless a subclass
		// changes it.
		if (_dead) {
			_speed.y -= _g * Time.deltaTime;
		}
		_transform.Translate (_speed * Time.deltaTime, Space.World);
	}
	protected void setActiveAll(bool active){
		if (active) {
			// Only activation marks the enemy for a later reset.
			_activatedOnce = true;
			_spr.enabled = active;
			enabled = active;
		} else {
			_spr.enabled = active;
			enabled = active;
		}
	}
	
	public virtual void Die (bool jumpDie , Vector3 otherPos) {
		// Only an enabled enemy can die.
		if (enabled) {
			SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(36 , 1f) , Random.Range(0.9f , 1.2f));
			GameSceneManager.Instance.PlayHitParticle((_transform.position + otherPos)/2f);
			_spr.DoAnim ("die"); //flip sprite and increment x speed
			_spr.SetSize (_spr.width, -_spr.height);
			_spr.SetOffset(_dieSprOffset);
			_dead = true;
			// Vector3.Angle returns 0 to 180 degrees. A hit from directly left gives cos 0 = 1 and
			// full speed to the right, a hit from above gives about 0, and a hit from the right
			// gives full speed to the left.
			_speed.x = GameSceneManager.Instance.Enemy_DieMaxHorizontalSpeed * Mathf.Cos(Vector3.Angle(_transform.position - otherPos, CoreManager.Vector3Right) * ConstantsManager.ONE_DEGREE_IN_RADIAN);
			if (jumpDie) {
				_speed.y = 0f;
				// The multiplier is 2 to the power KillJumpCount. A count of 3 gives 8, a popup
				// such as 8x100 and 800 points; a count of 0 gives 1 and the plain score.
				int multiplier = (int)Mathf.Pow (2, MainCharacter.Instance.KillJumpCount);
				if(multiplier > 1){
					GameSceneManager.Instance.ScorePopUpPool.Ready(_transform.position , multiplier.ToString() + "x" + Score.ToString(), multiplier);
					GameSceneManager.Instance.AddInGameScore(multiplier * Score);
				}else{
					GameSceneManager.Instance.ScorePopUpPool.Ready(_transform.position , Score.ToString(), 0);
					GameSceneManager.Instance.AddInGameScore(Score);
				}
			} else {
				// A kill that is not a jump sends the enemy up at the fixed die speed and adds
				// LowScore.
				_speed.y = GameSceneManager.Instance.Enemy_DieVerticalSpeed;
				GameSceneManager.Instance.ScorePopUpPool.Ready(_transform.position , LowScore.ToString(), 0);
				GameSceneManager.Instance.AddInGameScore(LowScore);
			}
		}
	}
	protected virtual void setDir(bool right){
		if (_right != right) {
			_right = right;
			_spr.SetSize (right ? -Mathf.Abs (_spr.width) : Mathf.Abs (_spr.width), _spr.height);
		}
	}
	
	public override void OnPauseResume(bool e){
		base.OnPauseResume (e);
		_spr.enabled = e;
	}
	protected abstract void OnTriggerEnter (Collider c);
	
	protected abstract void OnTriggerExit (Collider c);

	public abstract bool OnUpHit(Vector3 characterPos);
}
