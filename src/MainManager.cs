/*
 * Keeps game progress that outlives single levels: per-level unlock flags, five trophy flags, time
 * and score, plus the on-screen control positions, alpha and menu flags. Level data sits in arrays
 * mirrored to PlayerPrefs under keys made of the level index and a one-letter suffix, and each
 * setter writes both the array and PlayerPrefs. Awake publishes the static instance, computes
 * default control positions from the main camera, reads saved positions, sizes the arrays from
 * NumberOfLevelScenes, unlocks level 0 and only then fills the arrays from PlayerPrefs. Scene
 * loading drives the fade, GUI, pool, core-state and input singletons in a fixed order around the
 * asynchronous load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region Information

// Class that hold game data, that don't relate to single game and must never destroy
// Include  levels temporary cash data (time,trophies,score),
// buttons position coordinate(restore between levels and between versions),
// default button positions coordinate

#endregion


public enum BackScnenNames
{
	/// <summary>
	/// These values are cast to int and compared with the last loaded id in LoadBackScene.
	/// </summary>
	Jungle,
	Ice,
	Cave
}

public class MainManager : MonoBehaviour {
	
	// Singleton Instance
	private static MainManager _reference = null;
	
	// Editor fields
	public float ButtonsDefaultsPosX;
	/// <summary>
	/// All four default control positions share this y value.
	/// </summary>
	public float ButtonsDefaultsPosY;
	/// <summary>
	/// Fallback returned by ControlsAlpha while no alpha has been saved.
	/// </summary>
	public float ControlDefaultAlpha;
	/// <summary>
	/// Sizes every per-level array and bounds every level loop, so valid level ids run from 0 to
	/// this value minus one.
	/// </summary>
	public int NumberOfLevelScenes;
	public int NumberOfChapters;
	public Camera SplashCamera;
	public LevelType[] LevelTypesArr;
	/// <summary>
	/// Indexed by the level just finished; a value above 0 names the level to unlock, and 0 or less
	/// means nothing is unlocked.
	/// </summary>
	public int[] NextUnlockLevelsDemoArr;
	public int[] NextUnlockLevelsFullArr;
	
	public int MinPuzzleToUnlockBonus;
	public int MinPuzzleToUnlockGun;
	
	
	// For switching between screens
	[HideInInspector]
	public bool IsComeFromGameScene;
	
	/// <summary>
	/// Read by GetMainMenuMessageState together with IsGunUnlockedByPuzzles to choose the menu
	/// message.
	/// </summary>
	[HideInInspector]
	public bool IsBonusUnlocked;
	
	[HideInInspector]
	public bool IsGunUnlockedByPuzzles;
	
	private string _isRatedString = "isRated";
	
	// Button position keys
	private string _leftArrowX = "LeftArrowX";
	private string _leftArrowY = "LeftArrowY";
	private string _rightArrowX = "RightArrowX";
	private string _rightArrowY = "RightArrowY";
	private string _fireButtonX = "FireButtonX";
	private string _fireButtonY = "FireButtonY";
	private string _jumpButtonX = "JumpButtonX";
	private string _jumpButtonY = "JumpButtonY";
	
	/// <summary>
	/// Returns -1 until LoadBackScene has loaded a background.
	/// </summary>
	public int LoadedBackSceneId
	{
		get
		{
			return _lastLoadedBackSceneId;
		}
	}
	private int _lastLoadedBackSceneId = -1;
	
	/// <summary>
	/// LoadBackScene destroys the object stored here before it loads a different background.
	/// </summary>
	public GameObject BackgroundObject
	{
		set
		{
			_backgroundObject = value;
		}
	}
	
	private GameObject _backgroundObject;
	
	// Level Button position coordinates
	private Vector3[] _buttonPositionsArr;
	
	// Get defaults coordinate button positions
	public Vector3[] ButtonsPositionDefaultsArr
	{
		get
		{
			return _buttonPositionsDefaultsArr;
		}
	}
	
	/// <summary>
	/// Filled in Awake in the order left arrow, left up, fire, jump, the same order used for the
	/// saved position keys.
	/// </summary>
	private Vector3[] _buttonPositionsDefaultsArr;
	
	// Level temporary cash data
	private bool[][] _levelTrophiesArr;
	/// <summary>
	/// A time of -1 marks a level with no recorded time, both when loading and after a reset.
	/// </summary>
	private float[] _levelTimesArr;
	private int[] _levelScoresArr;
	private bool[] _isLevelUnlockArr;
	
	// Singleton Instance property
	public static MainManager Instance
	{
		get
		{
			return _reference;
		}
	}
	
	// Singleton Instance method
	void Awake () 
	{	
		_reference = this;
		
		// Get world borders coordinates
		Vector2 worldBorders = Camera.main.ViewportToWorldPoint(new Vector3(1,1,0)) - Camera.main.ViewportToWorldPoint(new Vector3(0,0,0));
		
		// Set default button positions coordinate 
		_buttonPositionsDefaultsArr = new Vector3[4];
		
		// Left Down (Arrow)
		_buttonPositionsDefaultsArr[0].x = ButtonsDefaultsPosX - worldBorders.x / 2;
		// Left Up (Elephant)
		_buttonPositionsDefaultsArr[1].x = 2.5f * ButtonsDefaultsPosX - worldBorders.x / 2;
		// Right Up (Fire)
		_buttonPositionsDefaultsArr[2].x = worldBorders.x / 2 - 2.5f * ButtonsDefaultsPosX;
		// Right Down (Jump)
		_buttonPositionsDefaultsArr[3].x = worldBorders.x / 2 -ButtonsDefaultsPosX;
		
		// Only x differs between the buttons, measured from the view centre: with a world width of
		// 10 and ButtonsDefaultsPosX of 1 the x values are -4, -2.5, 2.5 and 4.
		for(int i = 0 ; i < _buttonPositionsDefaultsArr.Length ; i++)
		{
			_buttonPositionsDefaultsArr[i].y = ButtonsDefaultsPosY;
		}
		
		// Set cash button positions coordinate, which can be change by user in options
		_buttonPositionsArr =  new Vector3[4];
		
		// PlayerPrefs returns the given default for a missing key, so before the player moves a
		// control each position equals its computed default.
		_buttonPositionsArr[0].x = PlayerPrefs.GetFloat(_leftArrowX,_buttonPositionsDefaultsArr[0].x);
		_buttonPositionsArr[0].y = PlayerPrefs.GetFloat(_leftArrowY,_buttonPositionsDefaultsArr[0].y);
		_buttonPositionsArr[1].x = PlayerPrefs.GetFloat(_rightArrowX,_buttonPositionsDefaultsArr[1].x);
		_buttonPositionsArr[1].y = PlayerPrefs.GetFloat(_rightArrowY,_buttonPositionsDefaultsArr[1].y);
		_buttonPositionsArr[2].x = PlayerPrefs.GetFloat(_fireButtonX,_buttonPositionsDefaultsArr[2].x);
		_buttonPositionsArr[2].y = PlayerPrefs.GetFloat(_fireButtonY,_buttonPositionsDefaultsArr[2].y);
		_buttonPositionsArr[3].x = PlayerPrefs.GetFloat(_jumpButtonX,_buttonPositionsDefaultsArr[3].x);
		_buttonPositionsArr[3].y = PlayerPrefs.GetFloat(_jumpButtonY,_buttonPositionsDefaultsArr[3].y);
		
		// Set cash level data
		_levelTrophiesArr =  new bool[NumberOfLevelScenes][];
		// Each level gets five trophy flags, stored under the suffixes q, c, h, d and p in that
		// index order.
		for(int i = 0 ; i < _levelTrophiesArr.Length ; i++)
		{
			_levelTrophiesArr[i] = new bool[5];
		}
		_levelTimesArr = new float[NumberOfLevelScenes];
		_levelScoresArr = new int[NumberOfLevelScenes];
		_isLevelUnlockArr = new bool[NumberOfLevelScenes];
		
		// Unlock first level
		PlayerPrefs.SetInt("0u",1);
		
		// Runs after the arrays exist and after level 0 is marked unlocked, so level 0 always
		// reads as unlocked.
		loadLevelsData();
	}
	
	void Start () 
	{
	}
	
	public void LoadScene(string sceneName)
	{
		StartCoroutine(iLoadScene(sceneName));
	}
	
	/// <summary>
	/// The splash camera is enabled before the fade-in and disabled only after the fade-out, so it
	/// stays on through the load. Pools are freed and the core state is set to Loading before
	/// LoadLevelAsync, and input is disabled here and not enabled again in this method.
	/// </summary>
	IEnumerator iLoadScene(string sceneName)
	{
		SoundManager.Instance.StopMusic();
		SplashCamera.enabled = true;
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{FadeGroups.changeSceneIn}));
		
		// Desable level gui
		LevelGUI.Instance.SetActive(false);
		
		// Free all element in Pool
		BackgroundScene.Instance.MyElementsPool.FreeAll();
		// ShareScene exists only after LoadBackScene has loaded it, so its pool is freed only when
		// an instance is present.
		if(ShareScene.Instance)
			ShareScene.Instance.MyElementsPool.FreeAll();
		
		// Set game core state
		CoreManager.Instance.SetState(GameState.Loading);
		InputManager.Instance.enabled = false;
		
		// Load level
		yield return Application.LoadLevelAsync(sceneName);
		
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{FadeGroups.changeSceneOut}));
		SplashCamera.enabled = false;
	}		
	public void LoadBackScene(BackScnenNames backScene)
	{
		// Asking again for the background already loaded leaves it in place; only a change
		// destroys the old object and loads the new scene.
		if(_lastLoadedBackSceneId != (int)backScene)
		{
			// destroy last loaded level
			if(_backgroundObject)
				Destroy(_backgroundObject);
			
			_lastLoadedBackSceneId = (int)backScene;
			
			// load new back level
			switch(backScene)
			{
				case BackScnenNames.Jungle:
					
					Application.LoadLevelAdditive("Jungle-Back");
					break;
				case BackScnenNames.Ice:
					Application.LoadLevelAdditive("Ice-Back");
					break;
				case BackScnenNames.Cave:
					Application.LoadLevelAdditive("Cave-Back");
					break;
			}
		}
		// Checked on every call, whatever the branch above did, so ShareScene is loaded additively
		// only while no instance exists.
		if(!ShareScene.Instance)
			Application.LoadLevelAdditive("ShareScene");
	}
	
	/// <summary>
	/// Writes default values to PlayerPrefs only: unlock, trophies and score become 0 and time
	/// becomes -1 for every level, including level 0. The cached arrays keep their values until
	/// loadLevelsData runs again.
	/// </summary>
	public void resetLevelsData()
	{
		for(int i = 0 ; i < NumberOfLevelScenes; i++)
		{
			string levelId = i.ToString();
			
			PlayerPrefs.SetInt(levelId+"u",0);
			PlayerPrefs.SetInt(levelId+"q",0);
			PlayerPrefs.SetInt(levelId+"c",0);
			PlayerPrefs.SetInt(levelId+"h",0);
			PlayerPrefs.SetInt(levelId+"d",0);
			PlayerPrefs.SetInt(levelId+"p",0);
			PlayerPrefs.SetFloat(levelId+"t",-1f);
			PlayerPrefs.SetInt(levelId+"s",0);
		}
		
		LastSeenStoryLevel = -1;
		
		MainMenuFocusLevel = 0;
	}
	
	private string _mainMenuFocusLevelString = "focusLevel";
	
	private void loadLevelsData()
	{
		for(int i = 0 ; i < NumberOfLevelScenes; i++)
		{
			string levelId = i.ToString();
			
			// Only a stored 1 counts as true, so a missing key or any other value reads as false.
			_isLevelUnlockArr[i] = PlayerPrefs.GetInt(levelId+"u",0) == 1;
			_levelTrophiesArr[i][0] = PlayerPrefs.GetInt(levelId+"q",0) == 1;
			_levelTrophiesArr[i][1] = PlayerPrefs.GetInt(levelId+"c",0) == 1;
			_levelTrophiesArr[i][2] = PlayerPrefs.GetInt(levelId+"h",0) == 1;
			_levelTrophiesArr[i][3] = PlayerPrefs.GetInt(levelId+"d",0) == 1;
			_levelTrophiesArr[i][4] = PlayerPrefs.GetInt(levelId+"p",0) == 1;
			_levelTimesArr[i] = PlayerPrefs.GetFloat(levelId+"t",-1);
			_levelScoresArr[i] = PlayerPrefs.GetInt(levelId+"s",0);
		}
	}
	
	/// <summary>
	/// The table is chosen by PurchaseManager.IsFullVersion. Example: if the full-version entry for
	/// level 3 is 4 and level 4 is locked, level 4 is unlocked and focused. If the entry is 0 or
	/// level 4 is already unlocked, focus stays on level 3.
	/// </summary>
	public void UnlockNextLevel(int curLevel)
	{
		if(PurchaseManager.Instance.IsFullVersion)
		{
			if(NextUnlockLevelsFullArr[curLevel] > 0 &&!_isLevelUnlockArr[NextUnlockLevelsFullArr[curLevel]])
			{
				_isLevelUnlockArr[NextUnlockLevelsFullArr[curLevel]] = true;
				PlayerPrefs.SetInt(NextUnlockLevelsFullArr[curLevel]+"u",1);
				MainMenuFocusLevel = NextUnlockLevelsFullArr[curLevel];
			}
			else
				MainMenuFocusLevel = curLevel;
		}
		else
		{
			if(NextUnlockLevelsDemoArr[curLevel] > 0 && !_isLevelUnlockArr[NextUnlockLevelsDemoArr[curLevel]])
			{
				_isLevelUnlockArr[NextUnlockLevelsDemoArr[curLevel]] = true;
				PlayerPrefs.SetInt(NextUnlockLevelsDemoArr[curLevel]+"u",1);
				MainMenuFocusLevel = NextUnlockLevelsDemoArr[curLevel];
			}
			else
				MainMenuFocusLevel = curLevel;
		}
		
	}
	
	/// <summary>
	/// Negative ids are ignored, but an id at or past NumberOfLevelScenes throws an index
	/// exception.
	/// </summary>
	public void UnlockLevel(int levelId)
	{
		if(levelId >= 0)
		{
			_isLevelUnlockArr[levelId] = true;
			PlayerPrefs.SetInt(levelId+"u",1);
		}
	}
	public Vector3[] ButtonPositionsArr
	{
		get
		{
			return _buttonPositionsArr;
		}
		
		// Copies element by element into the existing array, so value needs at least four entries.
		// The getter hands out that internal array, and edits made through it change the cache
		// without saving.
		set
		{
			for(int i = 0 ; i < _buttonPositionsArr.Length ; i++)
			{
				_buttonPositionsArr[i] = value[i];
			}
			
			PlayerPrefs.SetFloat(_leftArrowX,value[0].x);
			PlayerPrefs.SetFloat(_leftArrowY,value[0].y);
			PlayerPrefs.SetFloat(_rightArrowX,value[1].x);
			PlayerPrefs.SetFloat(_rightArrowY,value[1].y);
			PlayerPrefs.SetFloat(_fireButtonX,value[2].x);
			PlayerPrefs.SetFloat(_fireButtonY,value[2].y);
			PlayerPrefs.SetFloat(_jumpButtonX,value[3].x);
			PlayerPrefs.SetFloat(_jumpButtonY,value[3].y);
		}
	}
	
	
	/// <summary>
	/// Sets the array first, so a trophyId outside 0 to 4 throws before any PlayerPrefs write.
	/// </summary>
	public void SetLevelTrophy(int levelId, int trophyId)
	{
		_levelTrophiesArr[levelId][trophyId] = true;
		switch(trophyId)
		{
		case 0:
			PlayerPrefs.SetInt(levelId+"q",1);
			break;
		case 1:
			PlayerPrefs.SetInt(levelId+"c",1);
			break;
		case 2:
			PlayerPrefs.SetInt(levelId+"h",1);
			break;
		case 3:
			PlayerPrefs.SetInt(levelId+"d",1);
			break;
		case 4:
			PlayerPrefs.SetInt(levelId+"p",1);
			break;
		}
	}
	
	/// <summary>
	/// Overwrites the stored time with no comparison against an earlier result; SetLevelScore does
	/// the same for scores.
	/// </summary>
	public void SetLevelTime(int levelId, float levelTime)
	{
		_levelTimesArr[levelId] = levelTime;
		PlayerPrefs.SetFloat(levelId+"t",levelTime);
	}
	
	public void SetLevelScore(int levelId, int score)
	{
		_levelScoresArr[levelId] = score;
		PlayerPrefs.SetInt(levelId+"s",score);
	}
	
	public bool IsLevelUnlocked(int levelId)
	{
		return _isLevelUnlockArr[levelId];
	}
	
	/// <summary>
	/// Read straight from PlayerPrefs on each access, returning -1 when nothing has been saved.
	/// </summary>
	public int LastSeenStoryLevel
	{
		get
		{
			return PlayerPrefs.GetInt(_lastSeenStoryLevelString,-1);
		}
		set
		{
			PlayerPrefs.SetInt(_lastSeenStoryLevelString,value);
		}
	}
	
	private string _lastSeenStoryLevelString = "LastSeenStoryLevel";
	
	public bool GetLevelTrophyState(int levelId, int trophyId)
	{
		return _levelTrophiesArr[levelId][trophyId];
	}
	
	public float GetLevelTime(int levelId)
	{
		return _levelTimesArr[levelId];
	}
	
	public int GetLevelScore(int levelId)
	{
		return _levelScoresArr[levelId];
	}
	
	/// <summary>
	/// Sums the cached scores, so the total reflects the arrays rather than PlayerPrefs.
	/// </summary>
	public int GetTotalScore()
	{
		int totalScore = 0;
		foreach(int score in _levelScoresArr)
		{
			totalScore+= score;
		}
		return totalScore;
	}
	
	/// <summary>
	/// Not cached; each read goes to PlayerPrefs and returns 0 when nothing is saved.
	/// </summary>
	public int MainMenuFocusLevel
	{
		get
		{
			return PlayerPrefs.GetInt(_mainMenuFocusLevelString,0);
		}
		set
		{
			PlayerPrefs.SetInt(_mainMenuFocusLevelString,value);
		}
	}
	
	private string _controlsAlphaString = "Controlsalpha";
	
	public bool IsRated
	{
		get
		{
			// GetInt without a default returns 0 for a missing key, so an unset value reads as not
			// rated.
			return PlayerPrefs.GetInt(_isRatedString) == 1? true : false;
		}
		set
		{
			PlayerPrefs.SetInt(_isRatedString, value? 1 : 0);
		}
	}
	
	public float ControlsAlpha
	{
		get
		{
			return PlayerPrefs.GetFloat(_controlsAlphaString, ControlDefaultAlpha);
		}
		set
		{
			PlayerPrefs.SetFloat(_controlsAlphaString, value);
		}
	}
	
	/// <summary>
	/// Writes digits least significant first, so digitsArr[0] holds the ones. For example, 407 on
	/// three sprites shows 7, 0 and 4. Digits beyond the array length are dropped, unused higher
	/// sprites show 0, and a sprite's frame is changed only when its shown digit differs.
	/// </summary>
	public void UpdateNumberGUI(int number, PackedSprite[] digitsArr)
	{
		int digit;
		
		for(int i = 0 ; i < digitsArr.Length; i++)
		{
			digit = number %10;
			
			if(digitsArr[i].GetCurAnim().GetCurPosition() != digit)
			{
				digitsArr[i].PlayAnim(0);
				digitsArr[i].SetCurFrame(digit);
				digitsArr[i].PauseAnim();
			}
			
			number/=10;
		}
	}
	
	// Find correct message in main manu
	public int GetMainMenuMessageState()
	{
		if(Instance.IsBonusUnlocked && Instance.IsGunUnlockedByPuzzles)
			return 1;
		if(Instance.IsBonusUnlocked)
			return 2;
		if(Instance.IsGunUnlockedByPuzzles)
			return 3;
		if(!Instance.IsRated)
		if(MainMenuFocusLevel == 5 || MainMenuFocusLevel == 13 || MainMenuFocusLevel == 25)
			return 4;
		if(!PurchaseManager.Instance.IsFullVersion)
			return 5;
		if(!PurchaseManager.Instance.GunUnlocked)
		if(MainMenuFocusLevel == 16 || MainMenuFocusLevel == 27)
			return 6;
		return 0;
	}
}
