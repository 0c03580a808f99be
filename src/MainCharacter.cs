/*
 * Drives the player character of a side-scrolling platformer, with its own raycast physics in
 * place of rigidbody motion. External code sets the input flags; each frame Update applies gravity
 * and horizontal acceleration to _speed, then raycasts one step ahead against the platform and
 * block layers to land, hit its head or stop at walls before it translates. Trigger callbacks
 * handle hazards (hurt or kill-jump), view-area entry and exit, and holes, and every loss of a
 * heart goes through UpdateHeart, which sets _dead. Awake must run before Start because Start
 * reads the cached _transform, and ResetMe restores the state that Start and Awake set up.
 */
using UnityEngine;
using System.Collections;

public class MainCharacter : PauseableObject
{
    /// <summary>
    /// Static handle set in Awake; if several instances exist, the last one to wake is the one
    /// returned.
    /// </summary>
    private static MainCharacter _reference = null;

    public static MainCharacter Instance
    {
        get
        {
            return _reference;
        }
    }

    private bool _onGround = true;
    private bool _jumping, _isBraking, _isHurt, _isEnteredHole, _dead, _decreasingGodModeAudio, _hurtJump, _isDoubleJump, _isGodMod;
    private bool _isInViewArea, _canControl = true, _isRunDustParticlePlaying, _hasGoldHeart;
    /// <summary>
    /// Shared by every running iJump coroutine so that several stomps in the same frame give only
    /// one jump.
    /// </summary>
    private bool _iJumped;

    /// <summary>
    /// Set by outside input code. Jump is consumed here, being cleared once a jump or double jump
    /// uses it; the others are read as held states.
    /// </summary>
    [HideInInspector]
    public bool Left, Right, Jump, JumpHold, Shoot;

    private Vector3 _speed = Vector3.zero;

    /// <summary>
    /// Dividing rising speed by this when JumpHold is released means 1 leaves the jump unchanged
    /// and 2 halves the remaining upward speed.
    /// </summary>
    public float JumpDecreaseRate = 1f;//Decrease jump height when tap instad of hold

    public Vector2 Speed
    {
        get { return _speed; }
    }
    public int KillJumpCount
    {
        get { return _killJumpCount; }
    }
    public int NumberOfLevelHearts
    {
        get { return _numberOfLevelHearts; }
    }
    public bool IsBraking
    {
        get { return _isBraking; }
    }
    public bool IsOnGround
    {
        get { return _onGround; }
    }
    public bool IsDoubleJump
    {
        get { return _isDoubleJump; }
    }
    public bool IsHurtJump
    {
        get { return _hurtJump; }
    }
    public bool IsFaceRight
    {
        get { return _animController.IsFaceRight; }
    }
    public bool HasGoldHeart
    {
        get { return _hasGoldHeart; }
    }
    public bool IsGodMode
    {
        get { return _isGodMod; }
    }
    public bool HasAllHearts
    {
        // Start sets the max index to MaxHeartInLevel - 1, so a bonus level, which starts at index
        // 0, reports false here unless hearts are collected.
        get { return _currentIndexOfHeart == _maxIndexOfHeart; }
    }
    public bool IsDead
    {
        get { return _dead; }
    }

    /// <summary>
    /// Half the BoxCollider size; all ray offsets, landing heights and wall snaps are measured from
    /// the center with these half extents.
    /// </summary>
    private Vector2 _offset;

    private Transform _transform;
    private Transform _jumpFallParticleTr;
    private Transform _enteredHoleSafeTransform;

    private Collider _collider;
    private BoxCollider _platformCollider;

    /// <summary>
    /// MaxFallSpeed is used as the floor in Mathf.Max against vertical speed, so a negative value
    /// caps downward speed; the landing volume _speed.y / MaxFallSpeed then falls between 0 and 1.
    /// </summary>
    public float Acc,
        Friction, //Horizontal Friction
        BrakeAcc, //When we are running in a direction but input is from another direction
                  //we use this acceleration instatnt of Acceleration to make control fun
        MaxHorizontalSpeed,
        JumpSpeed,
        MaxFallSpeed,
        OverAllSmoothnessRate,
        StartZ,
        GodModeAudioDecreaseDuration,
        HurtDuration,
        MinHorizontalOverlapToHit,
        GunHorizontalOffset,
        WalkGunVerticalOffset,
        NonWalkGunVerticalOffset,
        GodModeDuration,
        MinSpeedToPlayFallParicle,
        MinSpeedToPlayRunDustParicle;
    /// <summary>
    /// Sizes _checkedPlatforms; each distinct platform hit while falling in one frame takes a slot,
    /// and the next hit is written to the slot after the last distinct one.
    /// </summary>
    public int MaxPlatformToCheck;

    private Vector3 _vLeftGroundRayOffset;
    private Vector3 _vRightGroundRayOffset;
    private Vector3 _particlePos;
    private Vector3 _closeAreaFreePos;
    private Vector3 _closeAreaResetPos;
    private Vector3 _vLeftAirRayOffset;
    private Vector3 _vRightAirRayOffset;
    private Vector3 _hDownRayOffset;//Horizontal Ray From Down Of Center
    private Vector3 _hUpRayOffset;//Horizontal Ray From Up Of Center
    private Vector3 _leftGunOffset;
    private Vector3 _rightGunOffset;
    private Vector3 _resetPosition;

    /// <summary>
    /// Read once in Start and subtracted from vertical speed every airborne frame.
    /// </summary>
    private float _g;//Galvity
    private float _groundDetectRayDistance;

    public Vector2 HurtJumpSpeed;

    /// <summary>
    /// Game time at which the god-mode sound fade reaches zero volume.
    /// </summary>
    private float _decreaseGodModeAurioFinishTime;

    private float _godModeAudioVolume;

    /// <summary>
    /// Number of distinct platforms already tested this frame; reset to 0 before the right air ray
    /// is cast.
    /// </summary>
    private int _lastCheckedPlatformIndex;
    private int _maxIndexOfHeart;
    /// <summary>
    /// Ranges from -1 up to _maxIndexOfHeart; -1 means no hearts left and makes UpdateHeart set
    /// _dead.
    /// </summary>
    private int _currentIndexOfHeart;
    private int _killJumpCount;
    private int _numberOfLevelHearts;
    /// <summary>
    /// Stays -1 until the first landing, so jump() plays no jump sound before then.
    /// </summary>
    private int _landSoundId = -1;
    private int _godModeAudioIndex = -1;

    private int[] _checkedPlatforms;

    private CharacterAnimController _animController;

    private Pool _wallnutPool;
    public Pool WallnutPoolPrefab;

    public ParticleSystem JumpFallParticlePrefab, RunDustParticle;
    private ParticleSystem _jumpFallParticle;

    private GameObject _gameObject;

    public Transform CloseAreaTr;

    /// <summary>
    /// Set while the character stands on an elevator; jump() adds its speed, and the side-ray
    /// checks use it so that a moving elevator also pushes into walls.
    /// </summary>
    private Elevator _parentElevator;

    /// <summary>
    /// Example with MaxHeartInLevel 3: a normal level starts with 3 hearts at index 2, equal to the
    /// max index; a bonus level starts with 1 heart at index 0, so one hurt drops it to -1 and
    /// kills.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        _g = GameSceneManager.Instance.G;

        _maxIndexOfHeart = CoreManager.MaxHeartInLevel - 1;

        if (MainManager.Instance.LevelTypesArr[GameSceneManager.Instance.LevelId] == LevelType.Bonus)
        {
            _numberOfLevelHearts = 1;
        }
        else
        {
            _numberOfLevelHearts = CoreManager.MaxHeartInLevel;
        }
        _currentIndexOfHeart = _numberOfLevelHearts - 1;
        // Awake has already snapped the character onto the platform below, so the saved reset
        // position is a grounded one with z pinned to StartZ.
        _resetPosition = _transform.position = new Vector3(_transform.position.x, _transform.position.y, StartZ);
    }

    public void ResetMe()
    {
        // The god-mode sound is restored to full volume before it is stopped, the same way
        // finishGodMode ends it, and the index is cleared so Update no longer fades it.
        if (_godModeAudioIndex >= 0)
        {
            SoundManager.Instance.SetSFXUserVolume(_godModeAudioIndex, 1f);
            SoundManager.Instance.StopSFX(_godModeAudioIndex);
            _godModeAudioIndex = -1;
        }

        RunDustParticle.Stop();
        RunDustParticle.Clear();
        _onGround = true;
        // The collider is switched off in this chain and back on at the end of the method, so it
        // ends enabled.
        _isRunDustParticlePlaying = _isGodMod = _isDoubleJump = _hurtJump = _dead = _isEnteredHole = _isHurt = _isBraking = _jumping = _collider.enabled = _decreasingGodModeAudio = false;
        _isInViewArea = _canControl = true;
        if (MainManager.Instance.LevelTypesArr[GameSceneManager.Instance.LevelId] == LevelType.Bonus)
        {
            _hasGoldHeart = false;
        }
        else
        {
            _hasGoldHeart = true;
        }
        _transform.parent = null;
        _parentElevator = null;
        // Detaching from the elevator before moving puts the reset position in world space.
        _transform.position = _resetPosition;
        _speed = CoreManager.Vector3Zero;
        _currentIndexOfHeart = _numberOfLevelHearts - 1;
        // Undoes the z push onDie applies to CloseAreaTr.
        CloseAreaTr.localPosition = _closeAreaResetPos;
        // Reactivates the object that iOnDie deactivated after death.
        _gameObject.SetActiveRecursively(true);
        _killJumpCount = 0;
        _collider.enabled = true;
    }

    private void Awake()
    {
        _reference = this;
        _gameObject = gameObject;
        _transform = transform;
        _animController = GetComponent<CharacterAnimController>();
        _collider = collider;
        // Example: a 1 x 2 box gives an offset of (0.5, 1).
        _offset = new Vector2(GetComponent<BoxCollider>().size.x / 2, GetComponent<BoxCollider>().size.y / 2);
        // Ground rays start at 0.75 of the half height below center and reach 0.5 of it further,
        // so with offset.y 1 they span y-0.75 to y-1.25 and catch ground up to 0.25 below the
        // feet; OverAllSmoothnessRate sets how far out they sit along the half width.
        _vLeftGroundRayOffset = new Vector3(-OverAllSmoothnessRate * _offset.x, -0.75f * _offset.y, 0);
        _vRightGroundRayOffset = new Vector3(OverAllSmoothnessRate * _offset.x, -0.75f * _offset.y, 0);
        _vLeftAirRayOffset = new Vector3(-OverAllSmoothnessRate * _offset.x, 0, 0);
        _vRightAirRayOffset = new Vector3(OverAllSmoothnessRate * _offset.x, 0, 0);
        _groundDetectRayDistance = 0.5f * _offset.y;
        // The lower side ray runs along the feet and the upper one at OverAllSmoothnessRate of the
        // half height above center; a third side ray runs through the center.
        _hDownRayOffset = new Vector3(0, -_offset.y, 0);
        _hUpRayOffset = new Vector3(0, OverAllSmoothnessRate * _offset.y, 0);
        _wallnutPool = Instantiate(WallnutPoolPrefab) as Pool;
        _leftGunOffset.x = -GunHorizontalOffset;
        _rightGunOffset.x = GunHorizontalOffset;
        // The gun offset also moves the projectile one unit along z; its height is set on each
        // shot in Update.
        _leftGunOffset.z = _rightGunOffset.z = 1;
        _checkedPlatforms = new int[MaxPlatformToCheck];
        _jumpFallParticle = Instantiate(JumpFallParticlePrefab) as ParticleSystem;
        _jumpFallParticleTr = _jumpFallParticle.transform;
        _particlePos = new Vector3(0, 0, GameSceneManager.Instance.ParticleLayerBack);
        RunDustParticle.transform.position = new Vector3(RunDustParticle.transform.position.x, RunDustParticle.transform.position.y, GameSceneManager.Instance.ParticleLayerBack);
        RaycastHit hitInfo;
        // Snaps the character onto the platform straight below: with a hit distance of 3 and
        // offset.y 1 it moves down 2, leaving the feet on the surface.
        if (Physics.Raycast(_transform.position, CoreManager.Vector3Down, out hitInfo, Mathf.Infinity, GameSceneManager.Instance.PlatformLayer))
        {
            _transform.Translate(0, _offset.y - hitInfo.distance, 0);
        }

        if (MainManager.Instance.LevelTypesArr[GameSceneManager.Instance.LevelId] == LevelType.Bonus)
        {
            _hasGoldHeart = false;
        }
        else
        {
            _hasGoldHeart = true;
        }
        _closeAreaFreePos = _closeAreaResetPos = CloseAreaTr.localPosition;
        // The pushed-away position onDie gives CloseAreaTr; the saved copy is what ResetMe
        // restores.
        _closeAreaFreePos.z += 2000;
    }
    void Update()
    {
        if (_decreasingGodModeAudio)
        {
            // Volume runs from 1 to 0 across the fade: with a 2 second duration and 0.5 seconds
            // left it is 0.25.
            SoundManager.Instance.SetSFXUserVolume(_godModeAudioIndex, (_decreaseGodModeAurioFinishTime - GameSceneManager.Instance.GameTime) / GodModeAudioDecreaseDuration);
        }
        //This should be in Update() to read input from Update()
        if (_canControl && Shoot)
        {
            SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(40, 1, _transform.position.x), Random.Range(0.8f, 1.2f));
            if (_animController.IsFaceRight)
            {
                // Uses the walking gun height only when vertical speed is zero, which holds while
                // grounded, and the character moves sideways; otherwise the standing or airborne
                // height is used.
                _rightGunOffset.y = _speed.y == 0 && _speed.x != 0 ? WalkGunVerticalOffset : NonWalkGunVerticalOffset;
                _wallnutPool.Ready(_transform.position + _rightGunOffset,true);
            }
            else
            {
                _leftGunOffset.y = _speed.y == 0 && _speed.x != 0 ? WalkGunVerticalOffset : NonWalkGunVerticalOffset;
                _wallnutPool.Ready(_transform.position + _leftGunOffset,false);
            }
            _animController.ShowGun();
        }
        if (!_onGround)
        {
            // Gravity cuts vertical speed each frame, and Mathf.Max keeps it from going below
            // MaxFallSpeed.
            _speed.y = Mathf.Max(_speed.y - _g * Time.deltaTime, MaxFallSpeed);
            if (!_dead)
            {
                //We put These lines ere to check below raycasts only if the character is alive
                Vector3 desiredPosition = _transform.position + _speed * Time.deltaTime;
                if (_speed.y < 0)
                {
                    _lastCheckedPlatformIndex = 0;//Start Of _CheckedPlatforms
                    // Rays of half-height length from the predicted position find a landing before
                    // the body passes through the platform; the left ray is cast only when the
                    // right one did not land.
                    if (!checkPlatforms(Physics.RaycastAll(desiredPosition + _vRightAirRayOffset, CoreManager.Vector3Down, _offset.y, GameSceneManager.Instance.PlatformLayer)))
                    {
                        checkPlatforms(Physics.RaycastAll(desiredPosition + _vLeftAirRayOffset, CoreManager.Vector3Down, _offset.y, GameSceneManager.Instance.PlatformLayer));
                    }
                }
                else
                {
                    if (_jumping && _canControl && !JumpHold)
                    {
                        // Cuts the jump only once, because _jumping is cleared; a hurt jump also
                        // sets _jumping, but _canControl is false then, so knockback is never
                        // shortened.
                        _speed.y /= JumpDecreaseRate;
                        _jumping = false;
                    }
                    RaycastHit hitInfo;
                    if (Physics.Raycast(desiredPosition + _vLeftAirRayOffset, CoreManager.Vector3Up, out hitInfo, _offset.y, GameSceneManager.Instance.BlockLayer)
                        || Physics.Raycast(desiredPosition + _vRightAirRayOffset, CoreManager.Vector3Up, out hitInfo, _offset.y, GameSceneManager.Instance.BlockLayer))
                    {
                        // Puts the top of the collider at the block's underside: block bottom 5,
                        // offset.y 1 and y 4.3 move it by -0.3 to 4.
                        _transform.Translate(0, hitInfo.collider.bounds.min.y - _offset.y - _transform.position.y, 0, Space.World);
                        _speed.y = 0;
                        _jumping = false;
                    }
                }
                //We have put these lines here to be sure that character lands before pressing jump button
                if (!_isDoubleJump && _canControl && Jump)
                {
                    doubleJump();
                    Jump = false;
                }
            }
            //Stop Playing _isRunDustParticlePlaying
            if(_isRunDustParticlePlaying)
            {
                _isRunDustParticlePlaying = false;
                RunDustParticle.Stop();
            }
        }
        else
        {
            // Leaving the ground needs both ground rays to miss, so standing partly over an edge
            // still counts as grounded; on leaving, the elevator parent is released.
            if (!Physics.Raycast(_transform.position + _vLeftGroundRayOffset, CoreManager.Vector3Down, _groundDetectRayDistance, GameSceneManager.Instance.PlatformLayer) && !Physics.Raycast(_transform.position + _vRightGroundRayOffset, CoreManager.Vector3Down, _groundDetectRayDistance, GameSceneManager.Instance.PlatformLayer))
            {
                _onGround = false;
                _transform.parent = null;
                _parentElevator = null;
            }
            else
            {
                // Vertical speed is zero while grounded, so jump() sets the whole upward speed.
                if (Jump)
                {
                    PlayFallJumpParticle();
                    jump(JumpSpeed);
                    Jump = false;
                }
            }
            //Stop Playing _isRunDustParticlePlaying
            if (MinSpeedToPlayRunDustParicle > Mathf.Abs(_speed.x))
            {
                if (_isRunDustParticlePlaying)
                {
                    _isRunDustParticlePlaying = false;
                    RunDustParticle.Stop();
                }
            }
            else
            {
                if (!_isRunDustParticlePlaying)
                {
                    _isRunDustParticlePlaying = true;
                    RunDustParticle.Play();
                }
            }
        }
        if (_canControl)
        {
            if (Right)
            {
                // Opposite input while moving uses BrakeAcc without a clamp, so speed may pass
                // zero: -3 with BrakeAcc 20 and a 0.02 step gives -2.6; once the sign flips, the
                // Acc branch takes over.
                if (_speed.x < 0)
                {
                    _isBraking = true;
                    _speed.x += BrakeAcc * Time.deltaTime;
                }
                else
                {
                    _isBraking = false;
                    _speed.x += Acc * Time.deltaTime;
                    if (_speed.x > MaxHorizontalSpeed)
                    {
                        _speed.x = MaxHorizontalSpeed;
                    }
                }
            }
            else if (Left)
            {
                if (_speed.x > 0)
                {
                    _isBraking = true;
                    _speed.x -= BrakeAcc * Time.deltaTime;
                }
                else
                {
                    _isBraking = false;
                    _speed.x -= Acc * Time.deltaTime;
                    if (_speed.x < -MaxHorizontalSpeed)
                    {
                        _speed.x = -MaxHorizontalSpeed;
                    }
                }
            }
            else//We shouldn't use _brake here because we want to brake when Jump is true
            {
                _isBraking = false;
                // Friction stops at zero instead of reversing: 0.1 minus 10 x 0.02 would be -0.1,
                // so it is clamped to 0.
                if (_speed.x < 0)
                {
                    _speed.x += Friction * Time.deltaTime;
                    if (_speed.x > 0)
                    {
                        _speed.x = 0;
                    }
                }
                else if (_speed.x > 0)
                {
                    _speed.x -= Friction * Time.deltaTime;
                    if (_speed.x < 0)
                    {
                        _speed.x = 0;
                    }
                }
            }
        }
        // Wall checks use the predicted position with three rays (feet, upper and center) reaching
        // half the width; the direction comes from the character's own speed or, when it has none,
        // from the elevator's.
        Vector3 desiredPos = _transform.position + _speed * Time.deltaTime;
        RaycastHit sideHitInfo;
        if (_speed.x > 0 || _parentElevator && _parentElevator.Speed.x > 0)
        {
            if (Physics.Raycast(desiredPos + _hDownRayOffset, CoreManager.Vector3Right, out sideHitInfo, _offset.x, GameSceneManager.Instance.BlockLayer)
                        || Physics.Raycast(desiredPos + _hUpRayOffset, CoreManager.Vector3Right, out sideHitInfo, _offset.x, GameSceneManager.Instance.BlockLayer)
                        || Physics.Raycast(desiredPos, CoreManager.Vector3Right, out sideHitInfo, _offset.x, GameSceneManager.Instance.BlockLayer))
            {
                // Places the right edge on the hit point: the ray from desiredPos.x hits at
                // desiredPos.x + distance, so the center goes to that point minus offset.x.
                _transform.Translate(desiredPos.x - _offset.x + sideHitInfo.distance - _transform.position.x, 0, 0);
                // Only the character's own speed toward the wall is zeroed; when only the elevator
                // drives the push, the speed is left alone.
                if (_speed.x > 0)
                {
                    _speed.x = 0;
                }
            }
        }
        else if (_speed.x < 0 || _parentElevator && _parentElevator.Speed.x < 0)
        {
            if (Physics.Raycast(desiredPos + _hDownRayOffset, CoreManager.Vector3Left, out sideHitInfo, _offset.x, GameSceneManager.Instance.BlockLayer)
                || Physics.Raycast(desiredPos + _hUpRayOffset, CoreManager.Vector3Left, out sideHitInfo, _offset.x, GameSceneManager.Instance.BlockLayer)
                || Physics.Raycast(desiredPos, CoreManager.Vector3Left, out sideHitInfo, _offset.x, GameSceneManager.Instance.BlockLayer))
            {
                _transform.Translate(desiredPos.x + _offset.x - sideHitInfo.distance - _transform.position.x, 0, 0);
                if (_speed.x < 0)
                {
                    _speed.x = 0;
                }
            }
        }
        // Vertical speed is zero while grounded, so this moves only sideways then; in the air it
        // applies the step that the probes above checked.
        _transform.Translate(_speed * Time.deltaTime);
    }

    /// <summary>
    /// Hurts again when the character is still inside a hazard after the hurt period or god mode
    /// ends; unlike OnTriggerEnter it never leads to a kill jump.
    /// </summary>
    void OnTriggerStay(Collider c)
    {
        if (c.CompareTag(GameSceneManager.Instance.ObstacleTag) || c.CompareTag(GameSceneManager.Instance.EnemyTag))
        {
            if (!_isGodMod && !_isHurt)
            {
                //We should not use c.GetComponent<IHitObject>() in .Net 2.0
                IHitObject hitObject = c.GetComponent(typeof(IHitObject)) as IHitObject;
                // hitObject is used without a null check, so every collider with these tags is
                // expected to carry an IHitObject.
                if (hitObject.IsActive)
                {
                    hurt(true, hitObject.PublicTransform.position);
                }
            }
        }
    }
    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag(GameSceneManager.Instance.ObstacleTag) || c.CompareTag(GameSceneManager.Instance.EnemyTag))
        {
            //We should not use c.GetComponent<IHitObject>() in .Net 2.0
            IHitObject hitObject = c.GetComponent(typeof(IHitObject)) as IHitObject;
            if (hitObject.IsActive)
            {
                // In god mode the hit is passed on to the object and its result is ignored, so the
                // character is never hurt and makes no kill jump.
                if (_isGodMod)
                {
                    hitObject.OnMainCharacterHit(_transform.position, _collider.bounds, MinHorizontalOverlapToHit);
                }
                else if (!_hurtJump)//We check _hurtJump here because when we are in _hurtJump, killJump should not happen
                {
                    // A true result hurts the character; a false one counts as a stomp and starts
                    // a kill jump at the end of the frame.
                    if (hitObject.OnMainCharacterHit(_transform.position, _collider.bounds, MinHorizontalOverlapToHit))
                    {
                        if (!_isHurt)
                        {
                            hurt(true, hitObject.PublicTransform.position);
                        }
                    }
                    else
                    {
                        _killJumpCount++;
                        StartCoroutine(iJump(JumpSpeed));
                    }
                }
            }
        }
        else if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
        {
            // Control is not returned during a hurt jump; landing or finishHurt returns it then.
            if (!_hurtJump)
            {
                _canControl = true;
            }
            // Re-enables this component, which checkPlatforms switches off when the character
            // lands on an elevator outside the view area.
            enabled = _isInViewArea = true;
        }
    }
    void OnTriggerExit(Collider c)
    {
        if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
        {
            _isInViewArea = false;
            // A hole entered inside the view area is resolved here once the character leaves that
            // area: it takes a heart unless hurt or in god mode, then dies or reappears at the
            // saved safe spot.
            if (_isEnteredHole)
            {
                //hurt doesn't call GUI update
                if (!_isHurt && !_isGodMod)
                {
                    hurt();
                }
                if (_dead)
                {
                    onDie();
                }
                else
                {
                    _isEnteredHole = false;
                    CameraController.Instance.StopFreezeY();
                    appearOnSafePos(_enteredHoleSafeTransform.position);
                }
            }
            else if (_dead)
            {
                onDie();
            }
        }
    }

    /// <summary>
    /// Returns true on the first landing, which stops the rest of this array and, in Update, the
    /// left ray; instance IDs skip platforms already tested this frame, since both rays can hit the
    /// same one.
    /// </summary>
    private bool checkPlatforms(RaycastHit[] hitInfoArr)//Second Heuristic;For Distance:DESC
    {
        for (int i = 0; i < hitInfoArr.Length; i++)
        {
            _platformCollider = hitInfoArr[i].transform.GetComponent<BoxCollider>();
            _checkedPlatforms[_lastCheckedPlatformIndex] = _platformCollider.GetInstanceID();
            bool alreadyTested = false;
            // Compares only with the slots before the current one; a match leaves
            // _lastCheckedPlatformIndex unchanged, so the next hit overwrites this slot.
            for (int j = 0; j < _lastCheckedPlatformIndex; j++)
            {
                if (_checkedPlatforms[j] == _checkedPlatforms[_lastCheckedPlatformIndex])
                {
                    alreadyTested = true;
                    j = _lastCheckedPlatformIndex;//We use j=_lastCheckedPlatformIndex as an alternative break
                }
            }
            if (!alreadyTested)
            {
                _lastCheckedPlatformIndex++;
                if (_platformCollider.CompareTag(GameSceneManager.Instance.ElevatorTag))
                {
                    _parentElevator = _platformCollider.GetComponent(typeof(Elevator)) as Elevator;//We Should not use GetComponent<Elevator>() in .Net 2.0
                    // Lands on an elevator when the collider's bottom is above the lower of
                    // LastTrMaxY and the elevator's current top.
                    if (_collider.bounds.min.y > Mathf.Min(_parentElevator.LastTrMaxY,_platformCollider.bounds.max.y))
                    {
                        // Moves the character by offset.y - position.y + top - collider center.y,
                        // measured from the elevator collider's bounds and local center.
                        _transform.Translate(0, _offset.y - _transform.position.y + _platformCollider.bounds.max.y - _platformCollider.center.y, 0);
                        _onGround = true;
                        _isDoubleJump = false;
                        _animController.StopDoubleJumpAnimation();
                        // Landing volume grows with fall speed: -5 against a MaxFallSpeed of -10
                        // gives 0.5.
                        _landSoundId = SoundManager.Instance.PlaySFX(11,_speed.y / MaxFallSpeed);
                        SoundManager.Instance.SetSFXPitch(_landSoundId,Random.Range(0.8f, 1.2f));
                        // Both values are negative, so only falls faster than the threshold spawn
                        // the particle.
                        if (_speed.y < MinSpeedToPlayFallParicle)
                        {
                            PlayFallJumpParticle();
                        }
                        _speed.y = 0;
                        if (_hurtJump)
                        {
                            // Landing ends knockback, returns control and drops the knockback
                            // speed.
                            _hurtJump = false;
                            _canControl = true;
                            _speed.x = 0;
                        }
                        _killJumpCount = 0;
                        // Parenting lets the elevator carry the character; leaving the ground or
                        // jumping clears it.
                        _transform.parent = _parentElevator.PublicTransform;

                        if (!_isInViewArea)
                        {
                            enabled = false;
                        }
                        return true;
                    }
                    // Not landing on the elevator clears the reference, so that elevator does not
                    // push or boost the character.
                    _parentElevator = null;
                } 
                else if (_transform.position.y - _offset.y > _platformCollider.bounds.max.y)
                {
                    _transform.Translate(0, _platformCollider.bounds.max.y + _offset.y - _transform.position.y, 0);//Land On Platform 
                    _onGround = true;
                    _isDoubleJump = false;
                    _animController.StopDoubleJumpAnimation();
                    _landSoundId = SoundManager.Instance.PlaySFX(11, _speed.y / MaxFallSpeed);
                    SoundManager.Instance.SetSFXPitch(_landSoundId, Random.Range(0.8f, 1.2f));
                    if (_speed.y < MinSpeedToPlayFallParicle)
                    {
                        PlayFallJumpParticle();
                    }
                    _speed.y = 0;
                    if (_hurtJump)
                    {
                        _hurtJump = false;
                        _canControl = true;
                        _speed.x = 0;
                    }
                    _killJumpCount = 0;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Starts the blink and hurt timer, takes away control and removes one heart; the one-argument
    /// overload adds knockback.
    /// </summary>
    private void hurt()
    {
        _isHurt = true;
        _animController.StartBlink();
        WaitManager.Instance.Wait(HurtDuration, finishHurt);
        _canControl = false;
        UpdateHeart(false, CoreManager.Vector3Zero);
    }
    private void hurt(bool hurtJump, Vector3 otherPos)
    {
        hurt();
        if (hurtJump)
        {
            SoundManager.Instance.PlaySFX(Random.value>0.5f?7:8,1);
            GameSceneManager.Instance.PlayHitParticle((_transform.position + otherPos) / 2f);
            _hurtJump = true;
            jump(HurtJumpSpeed.y);
            // Knockback pushes away from the other object: a character to its right gets
            // +HurtJumpSpeed.x.
            _speed.x = _transform.position.x > otherPos.x ? HurtJumpSpeed.x : -HurtJumpSpeed.x;
            _animController.StopDoubleJumpAnimation();
            if (_dead)
            {
                // The camera's vertical follow is frozen when this hit was fatal.
                CameraController.Instance.FreezeY();
            }
        }
    }
    /// <summary>
    /// The _isHurt guard makes a later call harmless, such as the timer firing after StartGodMode
    /// already called this.
    /// </summary>
    private void finishHurt(int count)
    {
        if (_isHurt)
        {
            _isHurt = _hurtJump = false;
            _canControl = true;
            _animController.StopBlink();
        }
    }
    #region jump
    /// <summary>
    /// Delays the kill jump to the end of the frame; if several start in one frame, each sets
    /// _iJumped false, the first to resume jumps and sets it true, and the rest skip.
    /// </summary>
    IEnumerator iJump(float jumpSpeed)
    {
        _iJumped = false;
        yield return new WaitForEndOfFrame();
        if (!_iJumped)
        {
            _iJumped = true;
            jump(jumpSpeed);
        }
    }
    private void jump(float jumpSpeed)
    {
        // The jump sound plays only for a normal jump (JumpSpeed) with no kill-jump chain, after a
        // landing sound has been played and has finished.
        if (_landSoundId >= 0 && !SoundManager.Instance.IsPlayingSFX(_landSoundId) && jumpSpeed == JumpSpeed && _killJumpCount == 0)
        {
            SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(9,1), Random.Range(0.8f, 1.2f));
        }

        _onGround = false;
        _speed.y = jumpSpeed;
        if (_parentElevator)
        {
            // Adds the elevator's velocity, so jumping from a moving elevator carries its motion.
            _speed += _parentElevator.Speed;
            _parentElevator = null;
        }
        _jumping = true;
        _transform.parent = null;
    }
    /// <summary>
    /// Unlike jump(), this leaves the parent and _onGround unchanged, because it runs only in the
    /// air, and it adds no elevator speed.
    /// </summary>
    private void doubleJump()
    {
        SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(10,1), Random.Range(0.8f, 1.2f));
        PlayFallJumpParticle();
        _isDoubleJump = true;
        _speed.y = JumpSpeed;
        _jumping = true;
    }
    #endregion
    /// <summary>
    /// Inside the view area the damage is put off: the hole is marked, the camera height frozen and
    /// the safe spot stored for OnTriggerExit; outside it, damage and respawn happen at once.
    /// </summary>
    public void OnHoleEnter(Transform safeTransform)
    {
        if (!_isEnteredHole && !_dead)
        {
            if(!_isHurt)
            {
                SoundManager.Instance.PlaySFX(0,1);
            }
            if (_isInViewArea)
            {
                _isEnteredHole = true;
                CameraController.Instance.FreezeY();
                _enteredHoleSafeTransform = safeTransform;
            }
            else
            {
                if (!_isHurt && !_isGodMod)
                {
                    hurt();
                }
                if (_dead)
                {
                    onDie();
                }
                else
                {
                    appearOnSafePos(safeTransform.position);
                }
            }
        }
    }
    /// <summary>
    /// Keeps the current z and zeroes all speed, ending any knockback motion.
    /// </summary>
    private void appearOnSafePos(Vector3 safePos)
    {
        safePos.z = _transform.position.z;
        _transform.position = safePos;
        _hurtJump = false;
        _speed = CoreManager.Vector2Zero;
    }
    /// <summary>
    /// Keeps the current z; speed is not changed, so the character carries its motion through the
    /// teleport.
    /// </summary>
    public void OnTeleportEnter(Vector3 destPosition)
    {
        destPosition.z = _transform.position.z;
        _transform.position = destPosition;
    }
    /// <summary>
    /// finishHurt(0) cancels any hurt state at once. Timers split the duration: with
    /// GodModeDuration 10 and a fade of 2, the fade starts at 8 and god mode ends at 10.
    /// </summary>
    public void StartGodMode()
    {
        SoundManager.Instance.StopMusic();
        _godModeAudioIndex = SoundManager.Instance.PlaySFX(61, 1);
        finishHurt(0);
        _isGodMod = true;
        _animController.StartGodMode();
        WaitManager.Instance.Wait(GodModeDuration - GodModeAudioDecreaseDuration, startDecreaseGodModeAudio);
        WaitManager.Instance.Wait(GodModeDuration, finishGodMode);
    }
    private void startDecreaseGodModeAudio(int count)
    {
        _decreasingGodModeAudio = true;
        _decreaseGodModeAurioFinishTime = GameSceneManager.Instance.GameTime + GodModeAudioDecreaseDuration;
    }
    /// <summary>
    /// Volume is restored before stopping, so a later use of this sound is not left faded.
    /// </summary>
    private void finishGodMode(int count)
    {
        SoundManager.Instance.SetSFXUserVolume(_godModeAudioIndex, 1);
        SoundManager.Instance.StopSFX(_godModeAudioIndex);
        SoundManager.Instance.PlayMusic(GameSceneManager.Instance.LevelDataObject.MusicId);
        _godModeAudioIndex = -1;
        _isGodMod = _decreasingGodModeAudio = false;
        _animController.StopGodMode();
    }
    /// <summary>
    /// Places the particle under the feet on the back particle layer z set in Awake.
    /// </summary>
    private void PlayFallJumpParticle()
    {
        _particlePos.x = _transform.position.x;
        _particlePos.y = _transform.position.y - _offset.y;
        _jumpFallParticleTr.position = _particlePos;
        _jumpFallParticle.Play();
    }
    /*
     * We should not change hearts index every time we use this function,
     * because this function performs deltaPos camera movements and
     * we may use this function several times per frame.
     * In this case, we don't need to move camera in fact (there is no need for deltaPos update)
     */
    public bool UpdateHeart(bool addHeart,Vector3 deltaPos)
    {
        // Once dead, no heart changes or GUI updates happen, and the caller gets false.
        if (_dead)
        {
            return false;
        }
        //true is meant for getting heart
        if (addHeart)
        {
            // Gaining is capped at the max index; being hurt also loses the gold heart and stops
            // at -1.
            if (_currentIndexOfHeart < _maxIndexOfHeart)
            {
                _currentIndexOfHeart++;
            }
        }
        //false is meant for getting hurt
        else
        {
            _hasGoldHeart = false;
            if (_currentIndexOfHeart > -1)
            {
                _currentIndexOfHeart--;
            }
        }

        LevelGUI.Instance.UpdateHeartGUI(_currentIndexOfHeart, deltaPos);
        // Example with 3 hearts: index 2 goes to 1, 0 and then -1, so the third hurt sets _dead.
        _dead = _currentIndexOfHeart < 0;
        return true;
    }
    /// <summary>
    /// Shows the game-over menu, switches off keys and play buttons, pushes CloseAreaTr away and
    /// leaves deactivation to iOnDie.
    /// </summary>
    private void onDie()
    {
        SoundManager.Instance.PlaySFX(44, 1);
        LevelGUI.Instance.DarkMenuBack.SetActiveRecursively(true);
		FadeManager.Instance.Fade(FadeGroups.gameOverMenuIn);
        UI_Manager.Instance.SetKeyState(KeyStates.none);
        LevelGUI.Instance.SetPlayButtonsState(false);
        CloseAreaTr.localPosition = _closeAreaFreePos;
        StartCoroutine(iOnDie());
    }
    IEnumerator iOnDie()
    {
        // Waits two frames before deactivating, so the object stays active for those frames;
        // ResetMe reactivates it.
        yield return null;
        yield return null;
        _gameObject.SetActiveRecursively(false);
    }

    public void DisabelCollider()
    {
        _collider.enabled = false;
    }
    #region PausableObject
    /// <summary>
    /// Does nothing until PlayerStart; _isRunDustParticlePlaying is kept on pause, so resuming
    /// restarts the run dust only if it was playing.
    /// </summary>
    public override void OnPauseResume(bool e)
    {
        if (GameSceneManager.Instance.PlayerStart)
        {
            base.OnPauseResume(e);
            if (e)
            {
                if (_isRunDustParticlePlaying)
                {
                    RunDustParticle.Play();
                }
            }
            else
            {
                RunDustParticle.Stop();
            }
        }
    }
    #endregion
}
