using UnityEngine;

/// <summary>
/// Witch boss: flies from point to point, fires her homing magic at the character on each arrival
/// and waits before the next flight. A stomp or her own magic coming back into her hurts her; at
/// no life the level ends.
/// </summary>
public class WitchBoss : PauseableObject {

	public WitchMagic MyWitchMagic;
	public Vector3[] MovePosArr;
	public float FlySpeed;
	public float StartWaitDuration;
	public float DelayBetweenAttacks;
	public float MagicDuration;
	// The magic starts this far from her, toward the character, so it does not start inside her.
	public float MagicStartDistance;
	public int MaxLife;
	public float HurtBlinkValue;
	public float BlinkDuration;

	private Transform _transform;
	private Transform _characterTr;
	private PackedSprite _spr;
	private Vector3 _speed;
	private Vector3 _resetPosition;
	private Color _mainColor = Color.white;
	private Color _blinkColor;

	private bool _isHurt, _blinking;
	private int _curLife;
	private int _posIndex;
	private int _blinkCount;
	// Tags each wait of the action chain, so a wait from before a restart or a death does nothing.
	private int _actionCount;

	public Vector3 Speed {
		get {
			return _speed;
		}
	}

	public bool IsDead {
		get {
			return _curLife <= 0;
		}
	}

	public bool IsActive {
		get {
			return !_isHurt && !IsDead;
		}
	}

	protected override void Start() {
		base.Start ();
		_transform = transform;
		_characterTr = MainCharacter.Instance.transform;
		_spr = GetComponent<PackedSprite> ();
		_blinkColor = _mainColor;
		_blinkColor.a = HurtBlinkValue;
		_curLife = MaxLife;
		LevelGUI.Instance.UpdateBossLifeBar (1f);
		_resetPosition = _transform.position;
		// Update only runs while she flies.
		enabled = false;
		WaitManager.Instance.Wait (StartWaitDuration, startAction, _actionCount);
	}

	public override void onGameState(GameState state)
	{
		base.onGameState (state);
		if (state == GameState.Reset) {
			resetMe();
		}
	}
	private void resetMe(){
		enabled = false;
		_transform.position = _resetPosition;
		_speed = CoreManager.Vector3Zero;
		_isHurt = false;
		StopBlink ();
		_blinkCount = _posIndex = 0;
		_curLife = MaxLife;
		LevelGUI.Instance.UpdateBossLifeBar (1f);
		WaitManager.Instance.Wait (StartWaitDuration, startAction, ++_actionCount);
	}

	void Update() {
		Vector3 tDir = MovePosArr[_posIndex] - _transform.position;
		tDir.z = 0f;
		if (tDir.magnitude <= FlySpeed * Time.deltaTime) {
			// Arrived: fires at the character and waits before the next flight.
			_transform.Translate (tDir);
			_posIndex = (_posIndex + 1) % MovePosArr.Length;
			_speed = CoreManager.Vector3Zero;
			enabled = false;
			fire();
			WaitManager.Instance.Wait (DelayBetweenAttacks, startAction, _actionCount);
		} else {
			_speed = tDir.normalized * FlySpeed;
			_transform.Translate (_speed * Time.deltaTime);
		}
	}

	private void fire(){
		Vector3 tDir = _characterTr.position - _transform.position;
		tDir.z = 0f;
		tDir.Normalize ();
		MyWitchMagic.Fire (_transform.position + tDir * MagicStartDistance, tDir, MagicDuration);
	}

	/// <summary>
	/// Each action ends the hurt state and flies to the next point; after her death it ends the
	/// level, unless the character is dead.
	/// </summary>
	private void startAction(int count){
		if (count != _actionCount) {
			return;
		}
		if (IsDead) {
			if (!MainCharacter.Instance.IsDead) {
				GameSceneManager.Instance.EndLevel();
			}
			return;
		}
		_isHurt = false;
		StopBlink();
		enabled = true;
	}

	/// <summary>
	/// A stomp: returns false, so the character bounces.
	/// </summary>
	public bool OnUpHit(){
		hurt (_characterTr.position);
		return false;
	}

	/// <summary>
	/// Her own magic came back into her.
	/// </summary>
	public void OnMagicEnter(){
		if (IsActive) {
			hurt (MyWitchMagic.transform.position);
		}
	}

	private void hurt(Vector3 otherPos){
		GameSceneManager.Instance.PlayHitParticle((_transform.position + otherPos) / 2f);
		SoundManager.Instance.PlaySFX(68);
		_isHurt = true;
		--_curLife;
		LevelGUI.Instance.UpdateBossLifeBar ((float)_curLife / (float)MaxLife);
		StartBlink();
		if (IsDead) {
			// She stops where she is; the level ends after one more delay.
			enabled = false;
			_speed = CoreManager.Vector3Zero;
			WaitManager.Instance.Wait (DelayBetweenAttacks, startAction, ++_actionCount);
		}
	}

	public void StartBlink(){
		_blinking = true;
		blinkColorChange (_blinkCount);
	}
	public void StopBlink(){
		_blinking = false;
		_spr.SetColor (_mainColor);
	}

	private void blinkColorChange(int count){
		// A wait from before StopBlink or a newer StartBlink carries a stale count and does nothing.
		if (_blinking && count == _blinkCount) {
			_spr.SetColor(count%2 == 1 ? _mainColor : _blinkColor);
			WaitManager.Instance.Wait (BlinkDuration, blinkColorChange, ++_blinkCount);
		}
	}
}
