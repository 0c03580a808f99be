using UnityEngine;

/// <summary>
/// On the hero: plays his PackedSprite's animations from MainCharacter's public state, faces the
/// way he moves (a negative width mirrors the sprite, whose art faces right), shows the Gun for a
/// moment after each shot, and tints the sprite for the hurt blink and god mode.
/// </summary>
public class CharacterAnimController : PauseableObject
{
	// Names of the hero sprite's animations
	public const string IdleAnim = "idle", RunAnim = "run", BrakeAnim = "brake", JumpAnim = "jump",
		DoubleJumpAnim = "doubleJump", FallAnim = "fall", HurtAnim = "hurt";
	
	public PackedSprite Gun;
	public float GunShowDuration;
	public float HurtBlinkValue;
	public float BlinkDuration;
	public Color GodModeColor;
	
	private MainCharacter _character;
	private PackedSprite _spr;
	private Transform _gunTr;
	private bool _isFaceRight, _isDoubleJumpStopped, _blinking;
	private int _blinkCount, _gunCount;
	private Color _mainColor = CoreManager.ColorWhite;
	private Color _blinkColor;
	
	public bool IsFaceRight { get { return _isFaceRight; } }
	
	#region - Awake / Start -
	void Awake()
	{
		_character = GetComponent<MainCharacter>();
		_spr = GetComponent<PackedSprite>();
		_gunTr = Gun.transform;
		_isFaceRight = GameSceneManager.Instance.IsCharacterFaceRight;
	}
	
	protected override void Start()
	{
		base.Start();
		_blinkColor = CoreManager.ColorWhite;
		_blinkColor.a = HurtBlinkValue;
		resetMe();
	}
	#endregion
	
	#region - OnGameState / Reset -
	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		// MainCharacter.ResetMe reactivates the gun with the hero and does not end a blink
		if (state == GameState.Reset)
			resetMe();
	}
	
	private void resetMe()
	{
		StopGodMode();
		StopBlink();
		Gun.gameObject.SetActiveRecursively(false);
		setFace(GameSceneManager.Instance.IsCharacterFaceRight);
	}
	
	public override void OnPauseResume(bool e)
	{
		base.OnPauseResume(e);
		_spr.enabled = e;
	}
	#endregion
	
	#region - Update -
	void Update()
	{
		// He turns to the way he moves, but not while knocked back
		if (_character.Speed.x != 0 && (_character.Speed.x > 0) != _isFaceRight && !_character.IsHurtJump)
			setFace(_character.Speed.x > 0);
		
		if (!_character.IsDoubleJump)
			_isDoubleJumpStopped = false;
		
		if (_character.IsHurtJump || _character.IsDead)
			_spr.DoAnim(HurtAnim);
		else if (!_character.IsOnGround)
			_spr.DoAnim(_character.IsDoubleJump && !_isDoubleJumpStopped ? DoubleJumpAnim : _character.Speed.y > 0 ? JumpAnim : FallAnim);
		else if (_character.IsBraking)
			_spr.DoAnim(BrakeAnim);
		else
			_spr.DoAnim(_character.Speed.x != 0 ? RunAnim : IdleAnim);
	}
	
	private void setFace(bool right)
	{
		_isFaceRight = right;
		float sign = right ? 1 : -1;
		_spr.SetSize(sign * Mathf.Abs(_spr.width), _spr.height);
		Gun.SetSize(sign * Mathf.Abs(Gun.width), Gun.height);
		Vector3 gunPos = _gunTr.localPosition;
		gunPos.x = sign * Mathf.Abs(gunPos.x);
		_gunTr.localPosition = gunPos;
	}
	
	/// <summary> The double jump animation ends (on landing or a hurt) until the next double jump </summary>
	public void StopDoubleJumpAnimation()
	{
		_isDoubleJumpStopped = true;
	}
	#endregion
	
	#region - Gun -
	/// <summary> Shows the gun for GunShowDuration after the last shot </summary>
	public void ShowGun()
	{
		Gun.gameObject.SetActiveRecursively(true);
		WaitManager.Instance.Wait(GunShowDuration, hideGun, ++_gunCount);
	}
	
	private void hideGun(int count)
	{
		if (count == _gunCount)
			Gun.gameObject.SetActiveRecursively(false);
	}
	#endregion
	
	#region - Blink / God Mode -
	public void StartBlink()
	{
		_blinking = true;
		blinkColorChange(_blinkCount);
	}
	
	public void StopBlink()
	{
		_blinking = false;
		_spr.SetColor(_mainColor);
	}
	
	private void blinkColorChange(int count)
	{
		// A stale wait (after StopBlink or a new blink) no longer matches the count and ends the chain
		if (_blinking && count == _blinkCount)
		{
			_spr.SetColor(count % 2 == 1 ? _mainColor : _blinkColor);
			WaitManager.Instance.Wait(BlinkDuration, blinkColorChange, _blinkCount += 1);
		}
	}
	
	public void StartGodMode()
	{
		_mainColor = GodModeColor;
		_spr.SetColor(_mainColor);
	}
	
	public void StopGodMode()
	{
		_mainColor = CoreManager.ColorWhite;
		_spr.SetColor(_mainColor);
	}
	#endregion
}
