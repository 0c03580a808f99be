/*
 * Runs a boss fight as a state machine of numbered actions, each started through StartAction: 0
 * idle, 1 run, 2 wind-up, 3 hammer jump, 4 hammer landing, 5 slide jump, 6 ground slide, 7 brake,
 * 8 death brake, 9 brake end. Sprite animation-end callbacks chain the idle, wind-up and landing
 * actions. Trigger contacts end runs and slides and apply damage, while Update applies gravity,
 * lands on platforms and slows the braking. _lastActionId holds the current action and gates most
 * transitions. A hit sets _isHurt, which blocks more damage until a run or slide stop trigger
 * clears it.
 */
using UnityEngine;

public class EmperorBoss : PauseableObject {

	public float RunSpeed;
	public float JumpSpeed;
	public float SlideSpeed;
	public float SlideJumpSpeed;
	public float BrakeAcc;
	public float HurtBlinkValue;
	public float BlinkDuration;
	public int MaxHammerAnim;
	public int MaxIdleAnim;
	public int MaxLife;
	//index of animation in sprite
	public int IdleAnimIndex;
	public int RunAnimIndex;
	public int ReadyToJumpAnimIndex;
	public int FinishJumpAnimIndex;

	public Collider LeftSlideStopTrigger;
	public Collider LeftRunStopTrigger;
	public Collider RightSlideStopTrigger;
	public Collider RightRunStopTrigger;

	private Transform _transform;
	private PackedSprite _spr;
	private Vector2 _offset;
	private Vector3 _speed;
	private Vector3 _resetPosition;
	private bool _isLeft = true;

	private bool _isHitInLastAttack , _isHurt , _onGround , _isBraking , _blinking;

	private int _numberOfHammerAnimPlayed;
	private int _numberOfIdleAnimPlayed;
	private int _curLife;
	private int _lastActionId = -1;
	private int _slideSoundIndex = -1;
	private int _blinkCount;
	private Color _blinkColor;
	private Color _mainColor = Color.white;


	public bool IsDead {
		get {
			return _curLife <= 0;
		}
	}

	public bool IsHurt {
		get {
			return _isHurt;
		}
	}

	protected override void Start() {
		base.Start ();
		_transform = transform;
		_spr = GetComponent<PackedSprite> ();
		_spr.SetAnimCompleteDelegate (new SpriteBase.AnimCompleteDelegate (onAnimationEnd));
		_spr.SetAnimFrameDelegate (new SpriteBase.AnimFrameDelegate (onEachFrame));
		_blinkColor = _mainColor;
		_blinkColor.a = HurtBlinkValue;
		_curLife = MaxLife;
		LevelGUI.Instance.UpdateBossLifeBar (1f);
		// _offset holds half the collider size. Start snaps the boss so its collider bottom rests
		// on the platform below, then stores that spot as the reset position.
		_offset = new Vector2 (collider.bounds.size.x / 2f, collider.bounds.size.y / 2f);
		RaycastHit hitInfo;
		if (!_onGround && Physics.Raycast(_transform.position, CoreManager.Vector3Down, out hitInfo, float.PositiveInfinity ,GameSceneManager.Instance.PlatformLayer)) {
			_transform.Translate (0f, _offset.y - hitInfo.distance, 0f);
			_resetPosition = _transform.position;
			_onGround = true;
		}
	}

	public override void onGameState(GameState state)
	{
		base.onGameState (state);
		if (state == GameState.Reset) {
			resetMe();
		}
	}
	private void resetMe(){
		_transform.position = _resetPosition;
		_spr.PlayAnim (IdleAnimIndex);
		_spr.SetSize(Mathf.Abs(_spr.width), _spr.height);
		_spr.SetColor (_mainColor);
		_speed.x = _speed.y = 0f;
		_isHitInLastAttack = _isHurt = _isBraking = _blinking = false;
		_onGround = _isLeft = true;
		_numberOfHammerAnimPlayed = _numberOfIdleAnimPlayed = _blinkCount = 0;
		_lastActionId = -1;
		_curLife = MaxLife;
		SoundManager.Instance.StopSFX (_slideSoundIndex);
		_slideSoundIndex = -1;
		LevelGUI.Instance.UpdateBossLifeBar (1f);
	}


	void Update() {
		// Being airborne and braking exclude each other. A death brake (8) started in mid-air only
		// begins to slow after the landing below sets _onGround.
		if (!_onGround) {
			_speed.y -= GameSceneManager.Instance.G * Time.deltaTime;
			if (_speed.y < 0f) {
				if(_lastActionId == 3){
					_spr.DoAnim("hammer");
				}
				// The ray starts at the next-frame centre and reaches half the height down, to the
				// next-frame bottom.
				RaycastHit[] hitInfoArr = Physics.RaycastAll(_transform.position + _speed * Time.deltaTime,  CoreManager.Vector3Down, _offset.y ,GameSceneManager.Instance.PlatformLayer);
				for(int i = 0 ;i < hitInfoArr.Length ; ++i){
					Collider c = hitInfoArr[i].collider;
					if(c.CompareTag(GameSceneManager.Instance.PlatformTag)){
						if(_transform.position.y - _offset.y > c.bounds.max.y){
							_transform.Translate(0f ,c.bounds.max.y + _offset.y - _transform.position.y , 0f);
							// Lands only from above: the boss snaps onto the platform top, and i =
							// Length then ends the loop.
							if(_lastActionId == 3){
								// Hammer jump landing goes to action 4, slide jump landing to the
								// ground slide, action 6; after a death in the air (8) the brake runs.
								SoundManager.Instance.PlaySFX(66, 1f);
								StartAction(4);
							}else if(_lastActionId == 5){
								_slideSoundIndex = SoundManager.Instance.PlaySFX(32, 1f , _transform);
								StartAction(6);
							}else if(_lastActionId == 8){
								_speed.y = 0f;
								_onGround = true;
							}
							i = hitInfoArr.Length;
						}
					} 
				}
			}
		}else if(_isBraking){
			// Braking slows the boss only if BrakeAcc is negative. For example, from speed 8 with
			// BrakeAcc -16, the sign flips after 0.5 s and action 9 ends the brake.
			if(_speed.x > 0f){
				_speed.x += BrakeAcc * Time.deltaTime;
				if(_speed.x < 0f){ //finish braking
					StartAction(9);
				}
			}else{
				_speed.x -= BrakeAcc * Time.deltaTime;
				if(_speed.x > 0f){
					StartAction(9);
				}
			}
		}
		_transform.Translate (_speed * Time.deltaTime);
	}
	
	public override void OnPauseResume (bool e)
	{
		base.OnPauseResume (e);
		_spr.enabled = e;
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
		// Each scheduled call carries the count it was made for. A call is ignored if StopBlink
		// cleared _blinking or a newer StartBlink moved the count on, so only one chain toggles
		// the colour. Odd counts show the main colour and even counts show the HurtBlinkValue
		// alpha.
		if (_blinking && count == _blinkCount) { //check for repetition
			_spr.SetColor(count%2 == 1 ? _mainColor : _blinkColor);
			// _blinkCount += 1 advances the counter and passes the new value to the next scheduled
			// call.
			WaitManager.Instance.Wait (BlinkDuration, blinkColorChange, _blinkCount += 1);
		}
	}

	void OnTriggerEnter(Collider c){
		// Stop triggers act only while running (1) or ground sliding (6). They also end the hurt
		// state, which makes damage possible again.
		if (c == LeftRunStopTrigger || c == RightRunStopTrigger) {
			if(_lastActionId == 1){
				_isHurt = false;
				StopBlink();
				StartAction(0 , !_isLeft);
			}
		}else if( c == LeftSlideStopTrigger || c == RightSlideStopTrigger){
			if(_lastActionId == 6){
				_isHurt = false;
				StopBlink();
				StartAction(7);
			}
		}else if (c.CompareTag (GameSceneManager.Instance.ObstacleTag) && !_isHurt) {
			SoundManager.Instance.PlaySFX(70, 1f);
			GameSceneManager.Instance.PlayHitParticle((_transform.position + c.transform.position)/2f);
			_isHurt = _isHitInLastAttack = true;
			--_curLife;
			// For example, with MaxLife 6 and two hits the bar shows 4/6.
			LevelGUI.Instance.UpdateBossLifeBar (_curLife / (float)MaxLife);
			StartBlink();
			if(IsDead){
				StartAction(8);
			}
		}
	}

	private void onAnimationEnd(SpriteBase spr){
		if (spr.CurAnimIndex == IdleAnimIndex) {
			// While _lastActionId is still -1 (after Start or resetMe) or the player is dead, idle
			// just replays without counting. Only a StartAction call starts the cycle.
			if(_lastActionId >= 0 && !MainCharacter.Instance.IsDead){
				_numberOfIdleAnimPlayed ++;
				
				if(_numberOfIdleAnimPlayed >= MaxIdleAnim){
					_numberOfIdleAnimPlayed = 0;
					// MaxLife / 2 is integer division. With MaxLife 5, the boss picks the wind-up
					// once life is 2 or less, or right after a hit.
					StartAction(_curLife <= MaxLife / 2 || _isHitInLastAttack ? 2 : 1);//1 is run 2 is jump
				}else{
					StartAction(0); 
				}
			}else{
				_spr.PlayAnim(IdleAnimIndex);
			}
		}else if(spr.CurAnimIndex == ReadyToJumpAnimIndex){
			StartAction ( _isHitInLastAttack ? 3 : 5);//start jump or hit jump
		}else if(spr.CurAnimIndex == FinishJumpAnimIndex){
			StartAction(0);
		}
	}
	//for run sound
	private void onEachFrame(SpriteRoot sprt, int frameNum){
		if (_spr.CurAnimIndex == RunAnimIndex) {
			// Plays a step sound on frames 0 and 3 of the run, with the pitch randomised between
			// 0.8 and 1.2.
			if (frameNum == 0 || frameNum == 3) {
				SoundManager.Instance.SetSFXPitch (SoundManager.Instance.PlaySFX (69, 1f), Random.Range (0.8f, 1.2f));
			}
		}
	}

	public void StartAction(int actionId){
		StartAction (actionId, _isLeft);
	}

	public void StartAction(int actionId , bool left){//1 is run 2 is jump
		// Facing left uses a positive sprite width; facing right mirrors the sprite with a
		// negative width.
		if (_isLeft != left) {
			_isLeft = left;
			_spr.SetSize(  (left ? 1 : - 1) * Mathf.Abs(_spr.width), _spr.height);
		}
		// Every action starts from zero velocity, so each case sets only the speed it needs.
		_speed.x = _speed.y = 0f;
		switch (actionId) {
		case 0:
			_spr.DoAnim("idle");
			break;
		case 1:
			_spr.PlayAnim("run");
			_speed.x = left ? -RunSpeed : RunSpeed;
			break;
		case 2:
			_spr.PlayAnim("readyToJump");
			break;
		case 3:
			_spr.PlayAnim("jump");
			_speed.y = JumpSpeed;
			_onGround = false;
			break;
		case 4:
			_spr.PlayAnim("finishJump");
			_speed.y = 0f;
			_onGround = true;
			CameraController.Instance.Shake(16f , 1f);
			++_numberOfHammerAnimPlayed;
			// After MaxHammerAnim hammer landings the hit flag clears, so the next wind-up picks
			// the slide jump again.
			if(_numberOfHammerAnimPlayed >= MaxHammerAnim){
				_numberOfHammerAnimPlayed = 0;
				_isHitInLastAttack = false;
			}
			EmperorScene.Instance.DropIcicles(_isLeft);
			break;
		case 5:
			_spr.PlayAnim("slide");
			_speed.x = left ? -SlideSpeed : SlideSpeed;
			_speed.y = SlideJumpSpeed;
			_onGround = false;
			break;
		case 6:
			_speed.x = left ? -SlideSpeed : SlideSpeed;
			_speed.y = 0f;
			_onGround = true;
			CameraController.Instance.Shake(10f , 1f);
			break;
		case 7:
			SoundManager.Instance.StopSFX(_slideSoundIndex);
			_slideSoundIndex = -1;
			SoundManager.Instance.PlaySFX(33, 1f , _transform.position.x);
			_spr.PlayAnim("brake");
			_speed.x = left ? -SlideSpeed : SlideSpeed;
			_isBraking = true;
			break;
		// The death brake starts no brake animation. If the boss is airborne, the brake waits for
		// the landing in Update.
		case 8:
			SoundManager.Instance.StopSFX(_slideSoundIndex);
			_slideSoundIndex = -1;
			SoundManager.Instance.PlaySFX(33, 1f , _transform.position.x);
			_speed.x = left ? -SlideSpeed : SlideSpeed;
			_isBraking = true;
			break;
		case 9://end of brake animation
			_isBraking = false;
			// A dead boss ends the level, unless the player is dead as well.
			if(IsDead){
				if(!MainCharacter.Instance.IsDead){
					GameSceneManager.Instance.EndLevel();
				}
			}else{
				StartAction(0 , !_isLeft);
			}
			break;
		}
		// In case 9 the nested StartAction(0) sets this to 0, then this line overwrites it with 9.
		// Any value of 0 or more still lets the idle cycle count.
		_lastActionId = actionId;
	}
}
