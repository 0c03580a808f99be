/*
 * Drives the menu scenes end to end: each test writes saved values into the temporary prefs file,
 * starts from the logo, then taps, drags and steps frames while checking panel positions, sprite
 * alphas, playing clips, log lines and saved values. The helpers build on GameTest's Tap and
 * Engine stepping: Drag spreads a press over frames, TapWait adds settling time, and OpenChapter
 * and BackToMenu reach the level list and the way back from a level. Saved values are written
 * before StartGame so the menu reads them at start-up. Some tests reset the Engine midway and
 * point PlayerPrefs at the same file again, which acts as a relaunch that keeps the saved choices.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 7: start-up, the menus, level select, options, control editor, social, back from a level; and their rules.
public class MenuTests : GameTest
{
	static Vector3 Pos(string name) => Find(name).transform.position;
	static Vector3 Local(string name) => Find(name).transform.localPosition;
	static float Alpha(string name) => Find(name).GetComponent<PackedSprite>().color.a;
	/// <summary>
	/// True when any AudioSource under the SoundManager is playing the named clip. The null check
	/// skips sources that have no clip.
	/// </summary>
	static bool Playing(string clip) => SoundManager.Instance.gameObject.GetComponentsInChildren<AudioSource>()
		.Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
	/// <summary>
	/// Compares only x and y within 0.01 and ignores z. The failure message carries the actual
	/// position.
	/// </summary>
	static void AssertAt(string name, float x, float y)
	{
		Vector3 p = Pos(name);
		Assert.True(Mathf.Abs(p.x - x) < 0.01f && Mathf.Abs(p.y - y) < 0.01f, name + " at " + p);
	}
	/// <summary>
	/// Unlike AssertAt, this measures the whole vector, z included.
	/// </summary>
	static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, "at " + actual);
	/// <summary>
	/// The current frame of a digit sprite's animation, which stands for the digit shown.
	/// </summary>
	static int Frame(string digit) => Find(digit).GetComponent<PackedSprite>().GetCurAnim().GetCurPosition();

	// Presses at from, moves to `to` over the seconds, holds still there for `hold` frames, releases.
	static void Drag(Vector2 from, Vector2 to, float seconds, int hold = 0)
	{
		// At 60 steps per second, 0.3 s gives 18 moving steps, and hold 5 adds five more steps
		// that stay pressed at `to`. With seconds 0 the ratio is infinite and Min clamps it to 1,
		// so the pointer jumps straight to `to`.
		int frames = Mathf.RoundToInt(seconds * 60);
		// The press at `from` gets its own step, so it registers before any movement.
		Engine.SetMouse(from, true);
		Engine.Step();
		for (int i = 1; i <= frames + hold; i++)
		{
			Engine.SetMouse(Vector2.Lerp(from, to, Mathf.Min(1f, (float)i / frames)), true);
			Engine.Step();
		}
		// The release happens at `to` and is followed by a step, so the release is processed
		// before the caller moves on.
		Engine.SetMouse(to, false);
		Engine.Step();
	}

	static void TapWait(string name, float seconds = 1)
	{
		Tap(name);
		Engine.RunSeconds(seconds);
	}

	// Main menu -> chapter select -> the focused chapter's levels.
	static void OpenChapter()
	{
		TapWait("PlayButton");
		TapWait("ChapterScroller");
	}

	// Back to the menu the way a level ends there (the story scenes' MainManager.LoadScene("MainMenu")).
	static void BackToMenu()
	{
		// Set before the load so the menu takes its return-from-level path. Several tests check
		// that the menus clear this flag again.
		MainManager.Instance.IsComeFromGameScene = true;
		MainManager.Instance.LoadScene("MainMenu");
		Engine.RunSeconds(2.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void Job01_StartUp_LogoFadesToTheMenuThatShowsTheSavedState()
	{
		// Marks level 13 unlocked, focuses it and mutes effects. The asserts below expect the menu
		// to show the effects cross, chapter 2 unlocked, chapter 3 locked and the Ice back scene.
		PlayerPrefs.SetInt("13u", 1);
		PlayerPrefs.SetInt("focusLevel", 13);
		PlayerPrefs.SetFloat("SFX_SENVolume", 0);
		var loaded = new List<string>();
		// Records every scene the engine loads. The finally block unsubscribes so the handler ends
		// with this test.
		Engine.SceneLoaded += loaded.Add;
		try
		{
			Application.LoadLevel("Logo");
			// MainMenu is already loaded at 0.7 s while the logo is still fully opaque. This
			// checks that loading happens behind the logo.
			Engine.RunSeconds(0.7f);
			Assert.Equal(1f, Alpha("LogoArt"));
			Assert.Contains("MainMenu", loaded);
			Engine.RunSeconds(1.6f);		// 2.3 s: still inside the minimum logo time
			Assert.Equal(1f, Alpha("LogoArt"));
			Assert.DoesNotContain("Social: local user signed in", Engine.Log);
			Engine.RunSeconds(0.8f);		// 3.1 s: signed in, logo out, splash still there
			Assert.Contains("Social: local user signed in", Engine.Log);
			Assert.Equal(0f, Alpha("LogoArt"));
			Assert.Equal(1f, Alpha("SplashBack"));
			Engine.RunSeconds(1.5f);
			Assert.Equal(0f, Alpha("SplashBack"));
			AssertAt("MainMenuPanel", 0, 0);
			// Only one MainManager survives the scene loads.
			Assert.Single(Engine.AllObjects, o => o.GetComponent<MainManager>() != null);
			Assert.True(Playing("music0"));
			Assert.True(Find("EffectsCross").active);
			Assert.False(Find("MusicCross").active);
			Assert.False(Find("Chapter2Lock").active);
			Assert.True(Find("Chapter3Lock").active);
			Assert.False(Find("Chapter3Title").active);
			Assert.Contains("Ice-Back", loaded);
			Assert.DoesNotContain("Jungle-Back", loaded);
			Assert.Equal((int)BackScnenNames.Ice, MainManager.Instance.LoadedBackSceneId);
		}
		finally { Engine.SceneLoaded -= loaded.Add; }
		AssertNoErrors();
	}

	[Fact]
	public void Job02_Menus_PlayOpensChaptersWhereALockedOneShakesAndBackButtonsReturn()
	{
		StartGame();
		TapWait("PlayButton");
		AssertAt("ChapterMenu", 0, 0);
		AssertAt("MainMenuPanel", 0, 1000);
		// A leftward swipe of 400 pixels, held still for 5 frames, moves the chapter scroller from
		// item 0 to item 1. The strip then rests at -600, that is -600 per chapter.
		Drag(new Vector2(800, 320), new Vector2(400, 320), 0.3f, 5);
		Engine.RunSeconds(1);
		Assert.Equal(1, MainMenu.Instance.ChaptersItemScroller.CurrentItem);
		Assert.Equal(-600f, Local("ChapterScrollerStrip").x, 2);
		// Chapter 2 is locked here: the tap plays sfx23 and shakes its board, which settles back
		// to zero within 0.6 s instead of opening the chapter.
		Tap("ChapterScroller");
		Assert.True(Playing("sfx23"));
		Engine.RunSeconds(0.1f);
		Assert.NotEqual(Vector3.zero, Local("Chapter2Board"));
		Engine.RunSeconds(0.5f);
		AssertNear(Vector3.zero, Local("Chapter2Board"));
		AssertAt("ChapterMenu", 0, 0);
		Drag(new Vector2(400, 320), new Vector2(800, 320), 0.3f, 5);
		Engine.RunSeconds(1);
		TapWait("ChapterScroller");
		// Opening a chapter moves ChapterMenu up to y 1800. Closing the chapter puts Chapter1Menu
		// at y 2600 and brings ChapterMenu back.
		AssertAt("Chapter1Menu", 0, 0);
		AssertAt("ChapterMenu", 0, 1800);
		TapWait("Chapter1Close");
		AssertAt("ChapterMenu", 0, 0);
		AssertAt("Chapter1Menu", 0, 2600);
		TapWait("ChapterMenuClose");
		AssertAt("MainMenuPanel", 0, 0);
		AssertNoErrors();
	}

	[Fact]
	public void Job03_LevelSelect_TappingAnUnlockedLevelLoadsItsScene()
	{
		PlayerPrefs.SetInt("1u", 1);
		PlayerPrefs.SetInt("focusLevel", 1);
		StartGame();
		OpenChapter();
		AssertAt("Chapter1Menu", 0, 0);
		var states = new List<GameState>();
		// Collects the game states raised during the load so the Loading state can be checked
		// afterwards.
		CoreManager.Instance.OnGameStateEvent += states.Add;
		TapWait("LevelScroller1", 0.4f);
		// At 0.4 s after the tap, the splash camera covers the switch with a cover that is more
		// than half opaque. Both are gone once level "1" has loaded.
		Assert.True(MainManager.Instance.SplashCamera.enabled);
		Assert.True(Alpha("SplashCover") > 0.5f);
		Engine.RunSeconds(0.3f);
		Assert.Contains(GameState.Loading, states);
		Engine.RunSeconds(1.5f);
		Assert.Equal("1", Application.loadedLevelName);
		Assert.Equal(1, GameSceneManager.Instance.LevelId);
		Assert.Equal(0f, Alpha("SplashCover"));
		Assert.False(MainManager.Instance.SplashCamera.enabled);
		Assert.True(InputManager.Instance.enabled);
		AssertNoErrors();
	}

	[Fact]
	public void LevelIcon_ShowsLockTrophiesBestTimeAsMinutesSecondsHundredthsAndScore()
	{
		// Level 1 saved as unlocked, with two trophy flags, a best time of 83.47 s and a score of
		// 4305. Level 2 has no saved values, so its lock shows.
		PlayerPrefs.SetInt("1u", 1);
		PlayerPrefs.SetInt("1q", 1);
		PlayerPrefs.SetInt("1d", 1);
		PlayerPrefs.SetFloat("1t", 83.47f);
		PlayerPrefs.SetInt("1s", 4305);
		StartGame();
		Assert.False(Find("Level1Lock").active);
		Assert.True(Find("Level2Lock").active);
		Assert.True(Find("TimeTrophy1").active);
		Assert.False(Find("CoinTrophy1").active);
		Assert.True(Find("DiamondTrophy1").active);
		Assert.False(Find("PuzzleTrophy2").active);
		// 1:23.47, digit 0 the lowest
		Assert.Equal(new[] { 7, 4, 3, 2, 1 }, Enumerable.Range(0, 5).Select(i => Frame("Level1Time" + i)));
		// Score digits also run lowest first: 4305 gives 5, 0, 3, 4, and the two higher digits pad
		// with 0.
		Assert.Equal(new[] { 5, 0, 3, 4, 0, 0 }, Enumerable.Range(0, 6).Select(i => Frame("Level1Score" + i)));
		AssertNoErrors();
	}

	[Fact]
	public void UI_Manager_LockedLevelShakesAndOnlyALockedBonusShowsHowToUnlockIt()
	{
		// Level 10 is focused but not unlocked. Tapping it shakes its board, loads nothing (the
		// scene stays "Logo") and leaves the bonus hint away.
		PlayerPrefs.SetInt("focusLevel", 10);
		StartGame();
		OpenChapter();
		Vector3 howUnlockAway = Pos("HowUnlockBonus");
		Tap("LevelScroller1");
		Assert.True(Playing("sfx23"));
		Engine.RunSeconds(0.1f);
		Assert.NotEqual(Vector3.zero, Local("Level10Board"));
		Engine.RunSeconds(1);
		AssertNear(Vector3.zero, Local("Level10Board"));
		Assert.Equal(howUnlockAway, Pos("HowUnlockBonus"));
		Assert.Equal("Logo", Application.loadedLevelName);
		Drag(new Vector2(800, 320), new Vector2(400, 320), 0.3f, 5);
		Engine.RunSeconds(1);
		// One swipe moves the focus from 10 to 11. Tapping that locked bonus brings HowUnlockBonus
		// in at (0, -240), and it has gone back within 3 s.
		Assert.Equal(11, MainMenu.Instance.ChapterItemsArr[0].CurrentItem);
		TapWait("LevelScroller1");
		AssertAt("HowUnlockBonus", 0, -240);
		Engine.RunSeconds(3);
		Assert.Equal(howUnlockAway, Pos("HowUnlockBonus"));
		Assert.Equal("Logo", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void Job04_OptionsAndSound_EffectsAndMusicToggleAndTheChoiceIsKept()
	{
		StartGame();
		TapWait("OptionsButton");
		AssertAt("OptionsMenu", 0, 0);
		TapWait("EffectsButton", 0.2f);
		// Each tap on the effects button flips the effects volume between 0 and 1 and shows or
		// hides the cross.
		Assert.Equal(0f, SoundManager.Instance.SFX_SENVolume);
		Assert.True(Find("EffectsCross").active);
		TapWait("EffectsButton", 0.2f);
		Assert.Equal(1f, SoundManager.Instance.SFX_SENVolume);
		Assert.False(Find("EffectsCross").active);
		TapWait("MusicButton", 0.2f);
		Assert.Equal(0f, SoundManager.Instance.MusicVolume);
		Assert.True(Find("MusicCross").active);
		// With the music off, music0 stops and sen0 plays in its place. The relaunch below expects
		// the same state from the saved choice alone.
		Assert.False(Playing("music0"));
		Assert.True(Playing("sen0"));
		TapWait("CreditsButton", 0.2f);
		Assert.Contains("credits!", Engine.Log);
		TapWait("OptionsButton");
		AssertAt("OptionsMenu", -1400, 0);

		// The program starts again with the saved choice.
		Engine.Reset();
		// Set again after the reset, as the GameTest constructor does, so the new run reads the
		// same saved file.
		PlayerPrefs.FilePath = PrefsFile;
		StartGame();
		Assert.True(Find("MusicCross").active);
		Assert.False(Find("EffectsCross").active);
		Assert.False(Playing("music0"));
		Assert.True(Playing("sen0"));
		TapWait("OptionsButton");
		TapWait("MusicButton", 0.2f);
		Assert.Equal(1f, SoundManager.Instance.MusicVolume);
		Assert.True(Playing("music0"));
		Assert.False(Playing("sen0"));
		Assert.False(Find("MusicCross").active);
		AssertNoErrors();
	}

	static void OpenControlEditor()
	{
		TapWait("OptionsButton");
		// The longer wait covers the editor's way in before its position is checked.
		TapWait("ControlEditorButton", 1.6f);
		AssertAt("ControlEditor", 0, 0);
	}

	/// <summary>
	/// Positions are rounded to whole units so the comparisons with the defaults are exact.
	/// </summary>
	static float[] ControlXs() => MainMenu.Instance.ControlButtonsArr.Select(b => (float)System.Math.Round(b.transform.position.x)).ToArray();
	static float[] ControlAlphas() => MainMenu.Instance.ControlButtonsSprArr.Select(s => s.color.a).ToArray();

	[Fact]
	public void Job05_ControlEditor_DragAndSliderAreSavedAndShownAgain()
	{
		StartGame();
		OpenControlEditor();
		Assert.Equal(new[] { -468f, -318f, 318f, 468f }, ControlXs());
		Assert.All(ControlAlphas(), a => Assert.Equal(0.5f, a));
		// A 100-pixel drag that starts on the left arrow moves it from -468 to -368. Its art ends
		// back at local (0, 0, -1).
		Drag(new Vector2(100, 100), new Vector2(200, 100), 0.3f, 2);
		Assert.Equal(-368f, Pos("LeftArrowControl").x, 2);
		Assert.Equal(-220f, Pos("LeftArrowControl").y, 2);
		AssertNear(new Vector3(0, 0, -1), Local("LeftArrowControlArt"));
		// Dragging the visibility slider by 100 pixels raises every control's alpha from 0.5 to
		// 0.75.
		Drag(new Vector2(568, 500), new Vector2(668, 500), 0.2f);
		Assert.All(ControlAlphas(), a => Assert.Equal(0.75f, a, 3));
		TapWait("SaveControlsButton");
		AssertAt("MainMenuPanel", 0, 0);
		Assert.Equal(-368f, PlayerPrefs.GetFloat("LeftArrowX"), 2);
		Assert.Equal(318f, PlayerPrefs.GetFloat("FireButtonX"), 2);
		Assert.Equal(0.75f, MainManager.Instance.ControlsAlpha, 3);

		// A relaunch on the same file shows the saved position and alpha, and the slider shows the
		// alpha too.
		Engine.Reset();
		PlayerPrefs.FilePath = PrefsFile;
		StartGame();
		OpenControlEditor();
		Assert.Equal(new[] { -368f, -318f, 318f, 468f }, ControlXs());
		Assert.All(ControlAlphas(), a => Assert.Equal(0.75f, a, 3));
		Assert.Equal(0.75f, MainMenu.Instance.ControlsVisibilitySlider.SliderValue, 3);
		AssertNoErrors();
	}

	[Fact]
	public void ControlEditor_ResetShowsTheDefaultsWhichOnlySaveKeeps()
	{
		// Saved custom values that the editor must show on opening: -400 for the first control and
		// 300 for the last.
		PlayerPrefs.SetFloat("LeftArrowX", -400);
		PlayerPrefs.SetFloat("JumpButtonX", 300);
		PlayerPrefs.SetFloat("Controlsalpha", 0.9f);
		StartGame();
		OpenControlEditor();
		Assert.Equal(new[] { -400f, -318f, 318f, 300f }, ControlXs());
		TapWait("ResetControlsButton", 0.2f);
		// Reset only changes what the editor shows. The saved LeftArrowX of -400 and ControlsAlpha
		// of 0.9 stay until Save writes the defaults.
		Assert.Equal(new[] { -468f, -318f, 318f, 468f }, ControlXs());
		Assert.All(ControlAlphas(), a => Assert.Equal(0.5f, a));
		Assert.Equal(0.5f, MainMenu.Instance.ControlsVisibilitySlider.SliderValue, 3);
		Assert.Equal(-400f, PlayerPrefs.GetFloat("LeftArrowX"));
		Assert.Equal(0.9f, MainManager.Instance.ControlsAlpha, 3);
		TapWait("SaveControlsButton");
		Assert.Equal(-468f, MainManager.Instance.ButtonPositionsArr[0].x, 2);
		Assert.Equal(468f, PlayerPrefs.GetFloat("JumpButtonX"), 2);
		Assert.Equal(0.5f, MainManager.Instance.ControlsAlpha, 3);
		AssertNoErrors();
	}

	[Fact]
	public void Job06_Social_MenuButtonsReachSocialManagerAndEndLevelReportsTheTime()
	{
		StartGame();
		TapWait("SocialButton");
		AssertAt("SocialMenu", 0, 0);
		TapWait("LeaderboardButton", 0.1f);
		TapWait("AchievementsButton", 0.1f);
		TapWait("FacebookButton", 0.1f);
		TapWait("MoreGamesButton", 0.1f);
		// The four buttons must log in this order, one after another, starting at the leaderboard
		// line.
		Assert.Equal(new[] { "Social: leaderboard screen", "Social: achievements screen", "fb", "more games!" },
			Engine.Log.SkipWhile(l => l != "Social: leaderboard screen").Take(4));
		TapWait("SocialButton");
		AssertAt("SocialMenu", 1400, 0);

		MainManager.Instance.UnlockLevel(2);
		MainManager.Instance.LoadScene("2");
		Engine.RunSeconds(3);
		Hold(KeyCode.RightArrow, 1.3f);
		float time = GameSceneManager.Instance.GameTime;
		GameSceneManager.Instance.EndLevel();
		// The best time is reported in hundredths, rounded. For example, a GameTime of 4.567 s
		// reports 457 under "time_2".
		Assert.Equal(Mathf.RoundToInt(time * 100), Social.Scores["time_2"]);
		AssertNoErrors();
	}

	[Fact]
	public void Job07_BackFromALevel_PurchaseMenuContinuesToTheChapterAndAppStoreLogs()
	{
		// Marks story level 0 as seen, so tapping it loads scene "0" and the Skip button is
		// offered.
		PlayerPrefs.SetInt("LastSeenStoryLevel", 0);
		StartGame();
		TapWait("AppStoreButton", 0.2f);
		Assert.Contains("appstore", Engine.Log);
		OpenChapter();
		TapWait("LevelScroller1", 2.5f);		// level 0, the story, seen before
		Assert.Equal("0", Application.loadedLevelName);
		TapWait("SkipButton", 3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Coming back from the story opens the purchase menu and clears IsComeFromGameScene.
		// Closing it moves it to (-1400, -1400) and shows chapter 1.
		AssertAt("PurchaseMenu", 0, 0);
		Assert.False(MainManager.Instance.IsComeFromGameScene);
		TapWait("PurchaseCloseButton");
		AssertAt("PurchaseMenu", -1400, -1400);
		AssertAt("Chapter1Menu", 0, 0);
		AssertNoErrors();
	}

	[Fact]
	public void MainMenu_BackFromALevel_ShowsItemUnlockedThenRateMenus()
	{
		PlayerPrefs.SetInt("focusLevel", 13);
		StartGame();
		// A bonus unlock pending on return shows the item-unlocked menu once and clears the flag.
		// Continue then opens the chapter of focus level 13, which is chapter 2.
		MainManager.Instance.IsBonusUnlocked = true;
		BackToMenu();
		AssertAt("ItemUnlockedMenu", 0, 0);
		Assert.Equal("Bonus level unlocked!", Find("UnlockText").GetComponent<TextMesh>().text);
		Assert.False(MainManager.Instance.IsBonusUnlocked);
		TapWait("ItemUnlockedContinue");
		AssertAt("Chapter2Menu", 0, 0);

		MainManager.Instance.LoadScene("5");
		Engine.RunSeconds(3);
		BackToMenu();
		// Returning from level 5 shows the rate menu. Rating sets IsRated, logs the request and
		// goes on to chapter 1.
		AssertAt("RateMenu", 0, 0);
		TapWait("RateButton");
		Assert.True(MainManager.Instance.IsRated);
		Assert.Contains("open rate menu", Engine.Log);
		AssertAt("Chapter1Menu", 0, 0);
		AssertNoErrors();
	}

	[Fact]
	public void GunMenu_OpensFromTheMenuOrAfterALevelAndItsUnlockButtonUnlocksTheGun()
	{
		Application.LoadLevel("Logo");
		// One step creates the managers, so the full version is set before the rest of start-up
		// places the buttons. The app store button then sits off screen at y 1230 and the gun
		// button at (-450, 230).
		Engine.Step();
		PurchaseManager.Instance.IsFullVersion = true;
		Engine.RunSeconds(6);
		AssertAt("AppStoreButton", 450, 1230);
		AssertAt("GunMenuButton", -450, 230);
		TapWait("GunMenuButton");
		AssertAt("GunMenu", 0, 0);
		TapWait("GunCloseButton");
		AssertAt("MainMenuPanel", 0, 0);
		Assert.False(PurchaseManager.Instance.GunUnlocked);

		// With focus 16, a return from a level opens the gun menu. Unlocking the gun hides its
		// menu button at y 1230 and goes on to chapter 2.
		MainManager.Instance.MainMenuFocusLevel = 16;
		BackToMenu();
		AssertAt("GunMenu", 0, 0);
		TapWait("GunUnlockButton");
		Assert.True(PurchaseManager.Instance.GunUnlocked);
		AssertAt("Chapter2Menu", 0, 0);
		Assert.False(MainManager.Instance.IsComeFromGameScene);
		AssertAt("GunMenuButton", -450, 1230);
		AssertNoErrors();
	}

	[Fact]
	public void MainManager_MessageStatePriorities()
	{
		StartGame();
		var m = MainManager.Instance;
		m.IsBonusUnlocked = m.IsGunUnlockedByPuzzles = true;
		// Traced order: bonus with puzzle gun gives 1, bonus alone 2, puzzle gun alone 3, focus 25
		// unrated 4, rated 5. The full version turns that to 0, focus 27 then gives 6, and an
		// unlocked gun gives 0 again.
		Assert.Equal(1, m.GetMainMenuMessageState());
		m.IsGunUnlockedByPuzzles = false;
		Assert.Equal(2, m.GetMainMenuMessageState());
		m.IsBonusUnlocked = false;
		m.IsGunUnlockedByPuzzles = true;
		Assert.Equal(3, m.GetMainMenuMessageState());
		m.IsGunUnlockedByPuzzles = false;
		m.MainMenuFocusLevel = 25;
		Assert.Equal(4, m.GetMainMenuMessageState());
		m.IsRated = true;
		Assert.Equal(5, m.GetMainMenuMessageState());
		PurchaseManager.Instance.IsFullVersion = true;
		Assert.Equal(0, m.GetMainMenuMessageState());
		m.MainMenuFocusLevel = 27;
		Assert.Equal(6, m.GetMainMenuMessageState());
		PurchaseManager.Instance.GunUnlocked = true;
		Assert.Equal(0, m.GetMainMenuMessageState());
		AssertNoErrors();
	}

	[Fact]
	public void MainManager_UnlockNextLevelFollowsTheEditionAndUnlockLevelIgnoresNegativeIds()
	{
		StartGame();
		var m = MainManager.Instance;
		m.UnlockNextLevel(10);		// demo: 10 -> 13 (the story 12 opens by the level's story id)
		Assert.True(m.IsLevelUnlocked(13));
		Assert.False(m.IsLevelUnlocked(12));
		Assert.Equal(13, m.MainMenuFocusLevel);
		m.UnlockNextLevel(13);		// the demo ends at 13
		Assert.False(m.IsLevelUnlocked(14));
		Assert.Equal(13, m.MainMenuFocusLevel);
		m.UnlockNextLevel(4);
		m.UnlockNextLevel(4);		// already open: the focus stays on the level played
		Assert.Equal(4, m.MainMenuFocusLevel);
		PurchaseManager.Instance.IsFullVersion = true;
		m.UnlockNextLevel(13);
		Assert.True(m.IsLevelUnlocked(14));
		// The unlock is also saved, as "14u" set to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("14u"));
		Assert.Equal(14, m.MainMenuFocusLevel);
		m.UnlockNextLevel(11);		// a bonus opens nothing
		Assert.Equal(11, m.MainMenuFocusLevel);
		// -1 changes nothing. 30 opens alone, without 29.
		m.UnlockLevel(-1);
		m.UnlockLevel(30);
		Assert.True(m.IsLevelUnlocked(30));
		Assert.Equal(1, PlayerPrefs.GetInt("30u"));
		Assert.False(m.IsLevelUnlocked(29));
		AssertNoErrors();
	}

	[Fact]
	public void ItemScroller_SnapsToTheNearerItemFlingsOnAndAPressOnlyStopsIt()
	{
		PlayerPrefs.SetInt("focusLevel", 1);
		StartGame();
		OpenChapter();
		var s = MainMenu.Instance.ChapterItemsArr[0];
		// Level items are 700 wide, so the strip rests at -700 times the item. A 200-pixel drag is
		// under half an item and snaps back to 1.
		Drag(new Vector2(600, 320), new Vector2(400, 320), 0.3f, 5);		// less than half way: back to 1
		Engine.RunSeconds(1);
		Assert.Equal(1, s.CurrentItem);
		Assert.Equal(-700f, Local("LevelScroller1Strip").x, 2);
		// A 420-pixel drag passes the 350 halfway mark and goes on to item 2.
		Drag(new Vector2(800, 320), new Vector2(380, 320), 0.2f, 5);		// past half way: on to 2
		Engine.RunSeconds(1);
		Assert.Equal(2, s.CurrentItem);
		Assert.Equal(-1400f, Local("LevelScroller1Strip").x, 2);
		// A 600-pixel drag in 0.1 s flings past item 1 and stops at 0.
		Drag(new Vector2(400, 320), new Vector2(1000, 320), 0.1f);		// a fling back passes 1 and stops on 0
		Engine.RunSeconds(2);
		Assert.Equal(0, s.CurrentItem);
		Assert.Equal(0f, Local("LevelScroller1Strip").x, 2);
		Drag(new Vector2(1000, 320), new Vector2(200, 320), 0.1f);		// a fast fling left
		Engine.RunSeconds(0.1f);
		float moving = Local("LevelScroller1Strip").x;
		// A press during the fling only catches the strip. It snaps to an item between 2 and 10
		// and loads nothing, and the strip had already passed -700 within 0.1 s.
		Tap("LevelScroller1");		// catches it: stops, loads nothing
		Engine.RunSeconds(1);
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.Equal(-700f * s.CurrentItem, Local("LevelScroller1Strip").x, 2);
		Assert.True(s.CurrentItem > 1 && s.CurrentItem < 11);
		Assert.True(moving < -700);
		AssertNoErrors();
	}
}
