using UnityEngine;

/// <summary>
/// The in-level HUD, on the Managers prefab: timer, score, coins, diamond, puzzle, hearts and the
/// boss life bar (digits through MainManager.UpdateNumberGUI), the play buttons placed and tinted
/// from MainManager's saved layout, and the win menu, which counts the level's score up.
/// </summary>
public class LevelGUI : MonoBehaviour
{
	public GameObject HUD;	// parent of the timer, score, coins, diamond, puzzle, hearts and boss life bar
	public PackedSprite[] TimerDigitsArr;
	public PackedSprite[] ScoreDigitsArr;
	public PackedSprite[] CoinsDigitsArr;
	public GameObject[] HeartsArr;
	public GameObject DiamondIcon;
	public GameObject PuzzleIcon;
	public PackedSprite BossLifeBar;
	/// <summary> Left, right, fire and jump (the order of MainManager.ButtonPositionsArr), then pause; each with its PackedSprite </summary>
	public GameObject[] PlayButtonsArr;
	public GameObject DarkMenuBack;
	
	// Win menu
	public float WinCountDuration;
	public PackedSprite[] WinTimeDigitsArr;	// hundredths of a second
	public PackedSprite[] WinCoinsDigitsArr;
	public PackedSprite[] WinScoreDigitsArr;
	public GameObject[] WinTrophiesArr;	// the five trophy slots of TrophyTypes
	public GameObject WinBestTimeMark;
	public GameObject WinBestScoreMark;
	
	private const int FireButtonIndex = 2;
	
	private PackedSprite[] _playButtonsSprArr;
	private float _bossLifeBarWidth;
	private bool _bossLifeBarShown;	// a boss has put its bar up since the HUD was last hidden
	private int _winScore;
	private float _winCountTime;
	
	#region - Singleton -
	private static LevelGUI _reference = null;
	public static LevelGUI Instance { get { return _reference; } }
	#endregion
	
	#region - Awake / Start -
	void Awake()
	{
		_reference = this;
		
		_bossLifeBarWidth = BossLifeBar.width;
		_playButtonsSprArr = new PackedSprite[PlayButtonsArr.Length];
		for (int i = 0; i < PlayButtonsArr.Length; i++)
			_playButtonsSprArr[i] = PlayButtonsArr[i].GetComponent<PackedSprite>();
	}
	
	void Start()
	{
		CoreManager.Instance.OnGameStateEvent += onGameState;
		enabled = false;	// Update only counts the win menu
	}
	#endregion
	
	#region - OnGameState -
	private void onGameState(GameState state)
	{
		// GameSceneManager and MainCharacter clear their figures on a restart without telling the HUD
		// and the pause menu's restart button leaves the pause menu in
		if (state == GameState.Reset)
		{
			resetHUD();
			FadeManager.Instance.Fade(FadeGroups.pauseMenuOut);
		}
	}
	
	private void resetHUD()
	{
		UpdateTimerGUI(0);
		UpdateInGameScoreGUI(0);
		UpdateCoinsCountGUI(0, CoreManager.Vector3Zero);
		UpdateDiamondGUI(false, CoreManager.Vector3Zero);
		UpdatePuzzleGUI(false, CoreManager.Vector3Zero);
		UpdateHeartGUI(MainCharacter.Instance.NumberOfLevelHearts - 1, CoreManager.Vector3Zero);
	}
	#endregion
	
	#region - Set Active -
	/// <summary> Shows the HUD at a level's start (the boss life bar only if a boss has put it up), or hides the HUD, the play buttons and the dark back </summary>
	public void SetActive(bool e)
	{
		HUD.SetActiveRecursively(e);
		if (e)
		{
			BossLifeBar.gameObject.SetActiveRecursively(_bossLifeBarShown);
			resetHUD();
		}
		else
		{
			_bossLifeBarShown = false;
			SetPlayButtonsState(false);
			DarkMenuBack.SetActiveRecursively(false);
		}
	}
	#endregion
	
	#region - Play Buttons -
	/// <summary> Shows the play buttons at the saved positions, with the saved alpha, and ends the dark back; or hides them </summary>
	public void SetPlayButtonsState(bool e)
	{
		Vector3[] positionsArr = MainManager.Instance.ButtonPositionsArr;
		Color color = CoreManager.ColorWhite;
		color.a = MainManager.Instance.ControlsAlpha;
		
		for (int i = 0; i < PlayButtonsArr.Length; i++)
		{
			// The fire button shows only once the gun is unlocked, as the shoot key answers only then
			PlayButtonsArr[i].SetActiveRecursively(e && (i != FireButtonIndex || PurchaseManager.Instance.GunUnlocked));
			
			if (i < positionsArr.Length)
			{
				Vector3 pos = positionsArr[i];
				pos.z = PlayButtonsArr[i].transform.position.z;
				PlayButtonsArr[i].transform.position = pos;
			}
			_playButtonsSprArr[i].SetColor(color);
		}
		
		if (e)
			DarkMenuBack.SetActiveRecursively(false);
	}
	#endregion
	
	#region - Update HUD -
	public void UpdateTimerGUI(int seconds)
	{
		MainManager.Instance.UpdateNumberGUI(seconds, TimerDigitsArr);
	}
	
	public void UpdateInGameScoreGUI(int score)
	{
		MainManager.Instance.UpdateNumberGUI(score, ScoreDigitsArr);
	}
	
	public void UpdateCoinsCountGUI(int coinsCount, Vector3 deltaPos)
	{
		MainManager.Instance.UpdateNumberGUI(coinsCount, CoinsDigitsArr);
	}
	
	public void UpdateDiamondGUI(bool got, Vector3 deltaPos)
	{
		DiamondIcon.SetActiveRecursively(got);
	}
	
	public void UpdatePuzzleGUI(bool got, Vector3 deltaPos)
	{
		PuzzleIcon.SetActiveRecursively(got);
	}
	
	/// <summary> Shows the hearts up to heartIndex; -1 shows none </summary>
	public void UpdateHeartGUI(int heartIndex, Vector3 deltaPos)
	{
		for (int i = 0; i < HeartsArr.Length; i++)
			HeartsArr[i].SetActiveRecursively(i <= heartIndex);
	}
	
	/// <summary> Shows the bar at lifeRate (0 to 1) of its full width </summary>
	public void UpdateBossLifeBar(float lifeRate)
	{
		_bossLifeBarShown = true;
		BossLifeBar.gameObject.SetActiveRecursively(true);
		BossLifeBar.SetSize(_bossLifeBarWidth * lifeRate, BossLifeBar.height);
	}
	#endregion
	
	#region - Win Menu -
	/// <summary> Shows the win menu with GameSceneManager's end figures and starts counting the score up </summary>
	public void RunWinMenu()
	{
		GameSceneManager gameScene = GameSceneManager.Instance;
		
		DarkMenuBack.SetActiveRecursively(true);
		MainManager.Instance.UpdateNumberGUI(Mathf.RoundToInt(gameScene.EndTime * 100), WinTimeDigitsArr);
		MainManager.Instance.UpdateNumberGUI(gameScene.CoinsCount, WinCoinsDigitsArr);
		
		// This run's score as EndLevel counts it: the time left under LevelMaxTime, then the base
		// once more for each trophy that the level holds
		_winScore = gameScene.InGameScore;
		if (gameScene.EndTimeInt < gameScene.LevelMaxTime)
			_winScore += (gameScene.LevelMaxTime - gameScene.EndTimeInt) * gameScene.TimeScore;
		int oneTrophy = _winScore;
		for (int i = 0; i < WinTrophiesArr.Length; i++)
		{
			bool hasTrophy = MainManager.Instance.GetLevelTrophyState(gameScene.LevelId, i);
			WinTrophiesArr[i].SetActiveRecursively(hasTrophy);
			if (hasTrophy)
				_winScore += oneTrophy;
		}
		
		// The previous bests were read by EndLevel before it saved this run
		WinBestTimeMark.SetActiveRecursively(gameScene.PrevLowTime < 0 || gameScene.EndTime < gameScene.PrevLowTime);
		WinBestScoreMark.SetActiveRecursively(_winScore > gameScene.PrevHighScore);
		
		MainManager.Instance.UpdateNumberGUI(0, WinScoreDigitsArr);
		_winCountTime = 0;
		enabled = true;
		
		FadeManager.Instance.Fade(FadeGroups.winMenuIn);
	}
	
	void Update()
	{
		_winCountTime += Time.deltaTime;
		if (_winCountTime < WinCountDuration)
			MainManager.Instance.UpdateNumberGUI(Mathf.RoundToInt(_winScore * _winCountTime / WinCountDuration), WinScoreDigitsArr);
		else
			FinishWinMenu();
	}
	
	/// <summary> Ends the count at once; true when it had already ended </summary>
	public bool FinishWinMenu()
	{
		if (!enabled)
			return true;
		
		enabled = false;
		MainManager.Instance.UpdateNumberGUI(_winScore, WinScoreDigitsArr);
		return false;
	}
	#endregion
}
