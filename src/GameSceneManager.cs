/*
 * Runs one level scene. Awake reads the level's LevelData, spawns the character, camera
 * controller, projectile pools and one reusable instance of each particle effect, and picks dust
 * colours and camera-attached environment particles by background. Other scripts reach it through
 * the static Instance to add score, coins, diamond and puzzle pickups, which it forwards to
 * LevelGUI, and to play particles at a position. Update advances the game clock and a bobbing coin
 * offset. Restarts go through PlayerStart, CoreManager states and a coroutine that waits fixed
 * updates, and EndLevel turns time, pickups and trophies into saved times, scores and unlocks.
 */
using UnityEngine;
using System.Collections;

public class GameSceneManager : PauseableObject
{
	public int TimeScore;	// the score point for every remaining time
	public float G;
    public float Enemy_DieVerticalSpeed;
    public float Enemy_DieMaxHorizontalSpeed;
	public float ParticleLayerBack;
	public float ParticleLayerMid;
	public float ParticleLayerFront;
	/// <summary>
	/// Inspector-set masks and values; nothing in this class reads the layers, G or the enemy death
	/// speeds.
	/// </summary>
	public LayerMask PlatformLayer;
	public LayerMask BlockLayer;
	public LayerMask EnemyLayer;
	public float JungleParticleY;
	public Transform JungleParticlePrefab;
	public float IceParticleY;
	public Transform IceParticlePrefab;
	public float CaveParticleY;
	public Transform CaveParticlePrefab;
	public LevelData LevelDataObject;
    public Pool CannonballPoolPrefab;
    public Pool DragonFireBallPoolCavePrefab;
    public Pool DragonFireBallPoolIcePrefab;
    public Pool ScorePopUpPoolPrefab;
    public ParticleSystem HitParticlePrefabA;
    public ParticleSystem HitParticlePrefabB;
    public ParticleSystem HitParticlePrefabC;
    public ParticleSystem BombExplosionParticlePrefab;
    public ParticleSystem StoneDustParticlePrefab;
    public ParticleSystem PickUpParticlePrefab;
    public ParticleSystem FallingRockParticleJunglePrefab;
    public ParticleSystem FallingRockParticleIcePrefab;
    public ParticleSystem FallingRockParticleCavePrefab;
    public ParticleSystem CannonFireParticlePrefab;
    public ParticleSystem PortParticlePrefab;
    public GameObject MainCharacterPrefab;
    public GameObject CameraControllerPrefab;
    public Color JungleDustColor;
    public Color IceDustColor;
    public Color CaveDustColor;

    [HideInInspector]
    public Transform GameCameraTransform;
	/// <summary>
	/// One instance per effect, created in Awake and reused by every Play call, so a new call moves
	/// an effect that may still be playing.
	/// </summary>
	private ParticleSystem _hitParticleA, _hitParticleB, _hitParticleC, _bombExplosionParticle, _stoneDustParticle, _pickUpParticle, _fallingRockParticleJungle,
                            _fallingRockParticleIce, _fallingRockParticleCave, _cannonFireParticle, _portParticle;
	private Transform _hitParticleTrA, _hitParticleTrB, _hitParticleTrC, _bombExplosionTr, _stoneDustParticleTr, _pickUpParticleTr, _fallingRockParticleJungleTr,
                        _fallingRockParticleIceTr, _fallingRockParticleCaveTr, _cannonFireParticleTr, _portParticleTr;
    [HideInInspector]
    public Pool CannonballPool;
    [HideInInspector]
    public Pool DragonFireBallCavePool;
    [HideInInspector]
    public Pool DragonFireBallIcePool;
    [HideInInspector]
    public Pool ScorePopUpPool;
    /// <summary>
    /// Copied in Awake from the x or y of LevelData's restrict transforms.
    /// </summary>
    [HideInInspector]
	public float LeftRestrictValue;
    [HideInInspector]
	public float RightRestrictValue;
    [HideInInspector]
	public float DownRestrictValue;
	/// <summary>
	/// Per-run counters, cleared in resetMe when the Reset game state arrives.
	/// </summary>
	int _inGameScore;
	int _coinsCount;
    bool _gotDiamond;
    bool _gotPuzzle;
	float _prevLowTime;
    [HideInInspector]
	public float GameTime;
    [HideInInspector]
	public Vector3 StartPosition;
    [HideInInspector]
	public bool IsCharacterFaceRight;
    [HideInInspector]
	public int LevelTrophyTime;
    [HideInInspector]
	public int LevelMaxTime;
    [HideInInspector]
	public int CoinTotal;
	int _prevHighScore;
	bool _endOnce;
	bool _playerStart;
	float _endTime;
	int _endTimeInt;
	/// <summary>
	/// Whole seconds of GameTime already shown on the timer; EndLevel also uses it for the time
	/// bonus.
	/// </summary>
	int _lastGameTimeInt;
	float _coinsSpeed;
	/// <summary>
	/// Coin bob: launched at 50 against -200, it rises to 50²/(2·200) = 6.25 above zero, returns
	/// after 0.5 s, then mirrors below.
	/// </summary>
	float _coinsStartSpeed = 50;
	float _coinsAcc = -200;
	bool _coinsUp = true;
	Vector3 _coinsPos = Vector3.zero;
    [HideInInspector]
	public int LevelId;
    [HideInInspector]
	public GameObject EnvironmentParticleGo;
    [HideInInspector]
    public string PlatformTag;
    [HideInInspector]
    public string ObstacleTag;
    [HideInInspector]
    public string EnemyTag;
    [HideInInspector]
    public string ReseterTag;
    [HideInInspector]
    public string CloseAreaTag;
    [HideInInspector]
    public string ViewAreaTag;
    [HideInInspector]
    public string FarAreaTag;
    [HideInInspector]
    public string reserve2Tag;
    [HideInInspector]
    public string ElevatorTag;
    [HideInInspector]
    public string MainCharacterTag;
    [HideInInspector]
    public string BombTag;
    [HideInInspector]
    public string FishTag;
    [HideInInspector]
    public string BlockTag;

	/// <summary>
	/// Set in Awake, so the most recently awoken manager is the one Instance returns.
	/// </summary>
	static GameSceneManager _reference = null;
	public float EndTime{get{return _endTime;}}
	public int EndTimeInt{get{return _endTimeInt;}}
	public float PrevLowTime{get{return _prevLowTime;}}
	public int PrevHighScore{get{return _prevHighScore;}}
	public int InGameScore{get{return _inGameScore;}}
	public int CoinsCount{get{return _coinsCount;}}
	public Vector3 CoinsPos{get{return _coinsPos;}}
	
	public static GameSceneManager Instance
	{
		get{ return _reference; }
	}
	
	void Awake ()
	{
		_reference = this;
		// The loaded scene's name must be an integer string; otherwise Convert.ToInt32 throws
		// before anything else is set up.
		LevelId = System.Convert.ToInt32(Application.loadedLevelName);
        // Enum names are turned into strings once here so other code can compare tags without
        // converting each time.
        PlatformTag = Tags.Platform.ToString();
        ObstacleTag = Tags.Obstacle.ToString();
        EnemyTag = Tags.Enemy.ToString();
        ReseterTag = Tags.Reseter.ToString();
        CloseAreaTag = Tags.CloseArea.ToString();
        ViewAreaTag = Tags.ViewArea.ToString();
        FarAreaTag = Tags.FarArea.ToString();
        reserve2Tag = Tags.reserve2.ToString();
        ElevatorTag = Tags.Elevator.ToString();
        MainCharacterTag = Tags.MainCharacter.ToString();
        BombTag = Tags.Bomb.ToString();
        FishTag = Tags.Fish.ToString();
        BlockTag = Tags.Block.ToString();
        LevelTrophyTime = LevelDataObject.LevelTrophyTime;
		LevelMaxTime = LevelDataObject.LevelMaxTime;
		IsCharacterFaceRight = LevelDataObject.IsCharacterFaceRight;
		StartPosition = LevelDataObject.StartPositionTr.position;
        // Only logs the problem; the spawn position is still used with its z.
        if (LevelDataObject.StartPositionTr.localPosition.z != 0) Debug.LogError("make StartPosition.localPosition.z = 0");

        LeftRestrictValue = LevelDataObject.RestrictLeft.position.x;
        DownRestrictValue = LevelDataObject.RestrictDown.position.y;
        RightRestrictValue = LevelDataObject.RestrictRight.position.x;

        // The character is created before the dust-colour switch below, which reads
        // MainCharacter.Instance.
        Instantiate(MainCharacterPrefab, Instance.StartPosition, Quaternion.identity);

        Instantiate(CameraControllerPrefab);

        CannonballPool = Instantiate(CannonballPoolPrefab) as Pool;
        DragonFireBallCavePool = Instantiate(DragonFireBallPoolCavePrefab) as Pool;
        DragonFireBallIcePool = Instantiate(DragonFireBallPoolIcePrefab) as Pool;
        ScorePopUpPool = Instantiate(ScorePopUpPoolPrefab) as Pool;

        _hitParticleA = Instantiate(HitParticlePrefabA) as ParticleSystem;
        _hitParticleTrA = _hitParticleA.transform;
        _hitParticleB = Instantiate(HitParticlePrefabB) as ParticleSystem;
        _hitParticleTrB = _hitParticleB.transform;
        _hitParticleC = Instantiate(HitParticlePrefabC) as ParticleSystem;
        _hitParticleTrC = _hitParticleC.transform;
        _bombExplosionParticle = Instantiate(BombExplosionParticlePrefab) as ParticleSystem;
        _bombExplosionTr = _bombExplosionParticle.transform;
        _stoneDustParticle = Instantiate(StoneDustParticlePrefab) as ParticleSystem;
        _stoneDustParticleTr = _stoneDustParticle.transform;
        _pickUpParticle = Instantiate(PickUpParticlePrefab) as ParticleSystem;
        _pickUpParticleTr = _pickUpParticle.transform;
        _fallingRockParticleJungle = Instantiate(FallingRockParticleJunglePrefab) as ParticleSystem;
        _fallingRockParticleJungleTr = _fallingRockParticleJungle.transform;
        _fallingRockParticleIce = Instantiate(FallingRockParticleIcePrefab) as ParticleSystem;
        _fallingRockParticleIceTr = _fallingRockParticleIce.transform;
        _fallingRockParticleCave = Instantiate(FallingRockParticleCavePrefab) as ParticleSystem;
        _fallingRockParticleCaveTr = _fallingRockParticleCave.transform;
        _cannonFireParticle = Instantiate(CannonFireParticlePrefab) as ParticleSystem;
        _cannonFireParticleTr = _cannonFireParticle.transform;
        _portParticle = Instantiate(PortParticlePrefab) as ParticleSystem;
        _portParticleTr = _portParticle.transform;

		// Backgrounds other than these three leave the default dust colours.
		switch (LevelDataObject.BackScene)  // set character and stone dust color, based on the background
		{
			case BackScnenNames.Jungle: MainCharacter.Instance.RunDustParticle.startColor = _stoneDustParticle.startColor = JungleDustColor; break;
			case BackScnenNames.Ice:    MainCharacter.Instance.RunDustParticle.startColor = _stoneDustParticle.startColor =    IceDustColor; break;
			case BackScnenNames.Cave:   MainCharacter.Instance.RunDustParticle.startColor = _stoneDustParticle.startColor =   CaveDustColor; break;
		}

		MainManager.Instance.LoadBackScene(LevelDataObject.BackScene);
		_coinsSpeed = _coinsStartSpeed;
		GameCameraTransform = Camera.mainCamera.transform;	// for speed

		// Each wind effect is parented to the camera so it follows the view at the given local y,
		// then pushed to the front particle depth.
		Transform envirTr = null;
		switch (LevelDataObject.BackScene)  // instantiate wind particles
		{
			case BackScnenNames.Jungle:
				envirTr = Instantiate(JungleParticlePrefab) as Transform;
				envirTr.parent = GameCameraTransform;
				envirTr.localPosition = new Vector3(0, JungleParticleY, 0);
				break;
			case BackScnenNames.Ice:
				envirTr = Instantiate(IceParticlePrefab) as Transform;
				envirTr.parent = GameCameraTransform;
				envirTr.localPosition = new Vector3(0, IceParticleY, 0);
				break;
			case BackScnenNames.Cave:
				envirTr = Instantiate(CaveParticlePrefab) as Transform;
				envirTr.parent = GameCameraTransform;
				envirTr.localPosition = new Vector3(0, CaveParticleY, 0);
				break;
		}

		envirTr.position = new Vector3(envirTr.position.x, envirTr.position.y, ParticleLayerFront);
		EnvironmentParticleGo = envirTr.gameObject;

		// true makes the coroutine switch the level GUI on; a restart via ResetGame passes false.
		StartCoroutine(waitThenStartGame(true));
	}
	
	protected override void Start ()
	{
		base.Start();
		MainManager.Instance.MainMenuFocusLevel = LevelId;
		SoundManager.Instance.PlayMusic(LevelDataObject.MusicId);
		// With music muted, the background's ambient effect plays instead, indexed by the
		// BackScene enum value.
		if (SoundManager.Instance.MusicVolume == 0)	// play background sound effect
		{
			SoundManager.Instance.PlaySEN((int)LevelDataObject.BackScene);
		}
		SoundManager.Instance.AudioListenerTransform = GameCameraTransform;
		MainManager.Instance.IsComeFromGameScene = true;
	}

	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		if (state == GameState.Reset) resetMe();
	}
	
	void resetMe()
	{
		SoundManager.Instance.PlayMusic(LevelDataObject.MusicId);
		GameTime = 0;
		_inGameScore = _coinsCount = _lastGameTimeInt = 0;
		_gotDiamond = _gotPuzzle = false;
	}

	/// <summary>
	/// Does nothing until PlayerStart is true; the character and camera are reset before the Reset
	/// state is broadcast, and play restarts after fixed updates.
	/// </summary>
	public void ResetGame()		// resetting the game via reset button
	{
		if (PlayerStart)
		{
			MainCharacter.Instance.ResetMe();
            CameraController.Instance.ResetMe();
			CoreManager.Instance.SetState(GameState.Reset);
			StartCoroutine(waitThenStartGame(false));
		}
	}
	
	void Update()
	{
		GameTime += Time.deltaTime;
		// Advances at most one second per frame, so the timer shows whole seconds: at GameTime 3.2
		// with 2 shown, it becomes 3.
		if (GameTime > _lastGameTimeInt+1)
		{
			_lastGameTimeInt++;
			LevelGUI.Instance.UpdateTimerGUI(_lastGameTimeInt);
		}
		
		// Accelerates toward zero from either side and flips direction and launch speed each time
		// the offset crosses zero.
		if (_coinsUp)	// moving coins animation
		{
			_coinsSpeed += _coinsAcc * Time.deltaTime;
			_coinsPos.y += _coinsSpeed * Time.deltaTime;
			if (_coinsPos.y < 0)
			{
				_coinsSpeed = -_coinsStartSpeed;
				_coinsUp = false;
			}
		}
		else
		{
			_coinsSpeed -= _coinsAcc * Time.deltaTime;
			_coinsPos.y += _coinsSpeed * Time.deltaTime;
			if (_coinsPos.y > 0)
			{
				_coinsSpeed = _coinsStartSpeed;
				_coinsUp = true;
			}
		}
	}
	
	public void EndLevel()
	{
        // Rounded to hundredths: 73.456 s gives 7346 and then 73.46, capped at 599.99.
        _endTime = Mathf.RoundToInt(GameTime * 100f) / 100f;
		if (_endTime > 599.99f) _endTime = 599.99f;

        // The leaderboard gets the unclamped time in hundredths as an integer.
        SocialManager.Instance.ReportScore("time_" + LevelId, Mathf.RoundToInt(GameTime * 100));

		_prevLowTime = MainManager.Instance.GetLevelTime(LevelId);
		_prevHighScore = MainManager.Instance.GetLevelScore(LevelId);

		// Trophy slots 0–4: under trophy time, every coin (only when the level has coins), gold
		// heart, diamond, puzzle.
		if (_endTime < LevelTrophyTime) MainManager.Instance.SetLevelTrophy(LevelId, 0);
		if (_coinsCount == CoinTotal && CoinTotal > 0) MainManager.Instance.SetLevelTrophy(LevelId, 1);
		if (MainCharacter.Instance.HasGoldHeart) MainManager.Instance.SetLevelTrophy(LevelId, 2);
		if (_gotDiamond) MainManager.Instance.SetLevelTrophy(LevelId, 3);
		if (_gotPuzzle) MainManager.Instance.SetLevelTrophy(LevelId, 4);
        
		// Saves when faster than the stored time, or when the stored time is negative.
		if (_endTime < MainManager.Instance.GetLevelTime(LevelId) || MainManager.Instance.GetLevelTime(LevelId) < 0) //compare end time and past saved time
		{
			MainManager.Instance.SetLevelTime(LevelId, _endTime);
		}
		
		int newScore = _inGameScore;
		_endTimeInt = _lastGameTimeInt;
		// Each whole second under LevelMaxTime earns TimeScore: 500 points with 100 of 120 s used
		// and TimeScore 10 gives 500 + 200 = 700.
		if (_lastGameTimeInt < LevelMaxTime) newScore += (LevelMaxTime - _lastGameTimeInt) * TimeScore;
		
		// Each trophy slot reported as earned, read after this run's SetLevelTrophy calls, adds
		// another copy of that total: 700 with two trophies gives 2100.
		int oneTrophy = newScore;
		for (int i = 0; i < 5; i++)
		{
			if (MainManager.Instance.GetLevelTrophyState(LevelId, i)) newScore += oneTrophy;
		}
		
		if (newScore > MainManager.Instance.GetLevelScore(LevelId)) MainManager.Instance.SetLevelScore(LevelId, newScore);
		
		// Unlocks the next level on the first EndLevel of this manager's life; the flag is never
		// cleared here.
		if (!_endOnce)
		{
			_endOnce = true;
			
			MainManager.Instance.UnlockNextLevel(LevelId);
		}

        // Example: LevelId 17 gives 12 + 11 = 23, and the loop checks levels 13 to 20 for the
        // puzzle trophy.
        int bonusLevelId = (LevelId / 12) * 12 + 11;    // 11, 23, 35, 47
        if (!MainManager.Instance.IsLevelUnlocked(bonusLevelId))
        {
            int foundPuzzles = 0;
            for (int i = bonusLevelId - 10; i < bonusLevelId - 2; i++)
            {
                if (MainManager.Instance.GetLevelTrophyState(i, 4)) foundPuzzles++;
            }

            if (foundPuzzles >= MainManager.Instance.MinPuzzleToUnlockBonus)
            {
                MainManager.Instance.UnlockLevel(bonusLevelId);
                MainManager.Instance.IsBonusUnlocked = true;
            }
        }

        // The level's linked story level is unlocked every time the level is finished.
        MainManager.Instance.UnlockLevel(Instance.LevelDataObject.StoryLevelId);

        // Only checked when this run's level holds its puzzle trophy; counts puzzle trophies in
        // slots 1–8 of each 12-level chapter.
        if (!PurchaseManager.Instance.GunUnlocked && MainManager.Instance.GetLevelTrophyState(LevelId, 4))
        {
            int foundPuzzles = 0;
            for (int i = 0; i < MainManager.Instance.NumberOfChapters; i++)
            {
                for (int j = i * 12 + 1; j < i * 12 + 9; j++)
                {
                    if (MainManager.Instance.GetLevelTrophyState(j, 4)) foundPuzzles++;
                }
            }

            if (foundPuzzles >= MainManager.Instance.MinPuzzleToUnlockGun)
            {
                PurchaseManager.Instance.GunUnlocked = true;
                MainManager.Instance.IsGunUnlockedByPuzzles = true;
            }
        }

		// Stops the character's collisions and input, then hands control to the win menu.
		MainCharacter.Instance.DisabelCollider();
		UI_Manager.Instance.SetKeyState(KeyStates.none);
        LevelGUI.Instance.SetPlayButtonsState(false);
        LevelGUI.Instance.RunWinMenu();
	}
	
	public void AddInGameScore(int value)
	{
		_inGameScore += value;
		LevelGUI.Instance.UpdateInGameScoreGUI(_inGameScore);
	}
	
	/// <summary>
	/// Each call counts one coin; deltaPos is passed on to the coin GUI update.
	/// </summary>
	public void AddCoinsCount(Vector3 deltaPos)
	{
		_coinsCount++;
		LevelGUI.Instance.UpdateCoinsCountGUI(_coinsCount, deltaPos);
	}
	
	public void GotDiamond(bool got, Vector3 deltaPos)
	{
		_gotDiamond = got;
		LevelGUI.Instance.UpdateDiamondGUI(_gotDiamond, deltaPos);
	}
	
	public void GotPuzzle(bool got, Vector3 deltaPos)
	{
		_gotPuzzle = got;
		LevelGUI.Instance.UpdatePuzzleGUI(_gotPuzzle, deltaPos);
	}

	/// <summary>
	/// A uniform random value picks one of three hit effects, about a third each.
	/// </summary>
	public void PlayHitParticle(Vector3 pos)
	{
		// Hit, falling rock and port effects draw at the front depth; bomb, dust, pick-up and
		// cannon effects at the back.
		pos.z = ParticleLayerFront;
		float value = UnityEngine.Random.value;

		if (value < 0.33f)
		{
			_hitParticleTrA.position = pos;
			// Advances the effect 0.005 s before Play, as every effect here does except the
			// pick-up.
			_hitParticleA.Simulate(0.005f);
			_hitParticleA.Play();
		}
		else if (value < 0.66f)
		{
			_hitParticleTrB.position = pos;
			_hitParticleB.Simulate(0.005f);
			_hitParticleB.Play();
		}
		else
		{
			_hitParticleTrC.position = pos;
			_hitParticleC.Simulate(0.005f);
			_hitParticleC.Play();
		}
	}

	public void PlayBombExplosionParticle(Vector3 pos)
	{
		pos.z = ParticleLayerBack;
		_bombExplosionTr.position = pos;
		_bombExplosionParticle.Simulate(0.005f);
		_bombExplosionParticle.Play();
	}

	public void PlayStoneDustParticle(Vector3 pos)
	{
		pos.z = ParticleLayerBack;
		_stoneDustParticleTr.position = pos;
		_stoneDustParticle.Simulate(0.005f);
		_stoneDustParticle.Play();
	}

	/// <summary>
	/// Recolours the shared pick-up effect on each call, so the latest colour applies.
	/// </summary>
	public void PlayPickUpParticle(Vector3 pos, Color color)
	{
		_pickUpParticle.startColor = color;
		pos.z = ParticleLayerBack;
		_pickUpParticleTr.position = pos;
		_pickUpParticle.Play();
	}

	public void PlayFallingRockParticle(Vector3 pos, BackScnenNames back)
	{
		pos.z = ParticleLayerFront;

		// Background values other than these three play nothing.
		switch (back)
		{
            case BackScnenNames.Jungle: 
                _fallingRockParticleJungleTr.position = pos;
                _fallingRockParticleJungle.Simulate(0.005f);
                _fallingRockParticleJungle.Play();
                break;
            case BackScnenNames.Ice:
                _fallingRockParticleIceTr.position = pos;
                _fallingRockParticleIce.Simulate(0.005f);
                _fallingRockParticleIce.Play();
                break;
            case BackScnenNames.Cave:
                _fallingRockParticleCaveTr.position = pos;
                _fallingRockParticleCave.Simulate(0.005f);
                _fallingRockParticleCave.Play();
                break;
		}
	}

    public void PlayCannonFireParticle(Vector3 pos)
    {
        pos.z = ParticleLayerBack;
        _cannonFireParticleTr.position = pos;
        _cannonFireParticle.Simulate(0.005f);
        _cannonFireParticle.Play();
    }

	public void PlayPortParticle(Vector3 pos)
	{
		pos.z = ParticleLayerFront;
		_portParticleTr.position = pos;
		_portParticle.Simulate(0.005f);
		_portParticle.Play();
	}

    /// <summary>
    /// Setting true also moves CoreManager to StartGame; setting false only stores the flag.
    /// </summary>
    public bool PlayerStart
    {
        set
        {
            _playerStart = value;
            if (value)
            {
                CoreManager.Instance.SetState(GameState.StartGame);
            }
        }
        get
        {
            return _playerStart;
        }
    }

	IEnumerator waitThenStartGame(bool activeGUI)
	{
		yield return new WaitForFixedUpdate();	// this line is setting the score animations, if removed score animation is set too late
		// Play is held in InvisibleStart with the start flag cleared until PlayerStart is set true
		// again.
		PlayerStart = false;
		CoreManager.Instance.SetState(GameState.InvisibleStart);
        UI_Manager.Instance.SetKeyState(KeyStates.playing);
        // A second fixed-update wait before the GUI is shown and its play buttons enabled.
        yield return new WaitForFixedUpdate();
        if (activeGUI) LevelGUI.Instance.SetActive(true);
        LevelGUI.Instance.SetPlayButtonsState(true);
	}
}
