using UnityEngine;
using static Build;
using static Menu;

// "Logo": the main camera, ManagersLoader with the Managers prefab, the logo and the listeners of its fade groups.
public static class LogoScene
{
	public const int Chapters = 3, LevelsInChapter = 12;

	// The story levels: the game's beginning and the second chapter's start.
	public static bool IsStory(int levelId)
	{
		return levelId == 0 || levelId == 12;
	}

	public static void Make()
	{
		var camGo = Obj("Main Camera", null, new Vector3(0, 0, -10));
		camGo.tag = "MainCamera";
		var cam = Comp<Camera>(camGo);
		cam.orthographic = true;
		cam.orthographicSize = 320;
		cam.cullingMask = ~(1 << UILayer);

		// The fade listeners come before Logo, so they listen when Logo starts fading.
		var splash = Obj("SplashBack", null, new Vector3(0, 0, -2));
		Fader(splash, Sprite(splash, 1136, 640), AlphaTo(FadeGroups.logoSplashOut, 0, 0.5f));
		var art = Obj("LogoArt", null, new Vector3(0, 0, -3));
		Text(art, "Logo");
		Fader(art, Alpha(Sprite(art, 400, 200), 0), AlphaTo(FadeGroups.logoIn, 1, 0.5f), AlphaTo(FadeGroups.logoOut, 0, 0.5f));

		Comp<ManagersLoader>(Obj("ManagersLoader")).ManagersPrefab = Managers();
		Comp<Logo>(Obj("Logo")).MinimumLogoDuration = 2;
	}

	// The managers, made once by ManagersLoader and kept across loads.
	static GameObject Managers()
	{
		var root = Obj("Managers");
		Comp<CoreManager>(root);
		Comp<FadeManager>(root);
		Comp<WaitManager>(root);
		var input = Comp<InputManager>(root);
		var sound = Comp<SoundManager>(root);
		sound.SFXClipsArr = Clips("sfx", 80, 0.5f);
		sound.MusicClipsArr = Clips("music", 8, 60);
		sound.SENClipsArr = Clips("sen", 3, 30);
		Comp<SocialManager>(root);
		Comp<PurchaseManager>(root).IsFullVersion = false;

		var main = Comp<MainManager>(root);
		int levels = Chapters * LevelsInChapter;
		main.NumberOfLevelScenes = levels;
		main.NumberOfChapters = Chapters;
		main.ButtonsDefaultsPosX = 100;
		main.ButtonsDefaultsPosY = -220;
		main.ControlDefaultAlpha = 0.5f;
		main.MinPuzzleToUnlockBonus = 4;
		main.MinPuzzleToUnlockGun = 6;
		main.LevelTypesArr = new LevelType[levels];
		main.NextUnlockLevelsFullArr = new int[levels];
		main.NextUnlockLevelsDemoArr = new int[levels];
		for (int i = 0; i < levels; i++)
		{
			int slot = i % LevelsInChapter;
			main.LevelTypesArr[i] = IsStory(i) ? LevelType.Story : slot == LevelsInChapter - 1 ? LevelType.Bonus : LevelType.Level;
			// The next plain level; the bonus is unlocked by puzzles, the chapter's story by the level's StoryLevelId.
			int next = slot == LevelsInChapter - 2 ? i + 2 : i + 1;
			if (next == 12) next = 13;
			if (slot == LevelsInChapter - 1 || next >= levels) next = 0;
			main.NextUnlockLevelsFullArr[i] = next;
			// The demo edition opens the first chapter and the first level of the second.
			main.NextUnlockLevelsDemoArr[i] = i < 13 ? next : 0;
		}

		Comp<UI_Manager>(root);
		main.SplashCamera = SplashCamera(root.transform);
		LevelGui(root.transform, input);

		Engine.MakePrefab(root);
		return root;
	}

	// Off to the side, it shows the cover that changeSceneIn / changeSceneOut fade while a scene loads.
	static Camera SplashCamera(Transform parent)
	{
		var go = Obj("SplashCamera", parent, new Vector3(0, 10000, -10));
		var cam = Comp<Camera>(go);
		cam.orthographic = true;
		cam.orthographicSize = 320;
		cam.depth = 10;
		cam.enabled = false;
		var cover = Obj("SplashCover", go.transform, new Vector3(0, 0, 10));
		Text(cover, "Loading");
		Fader(cover, Alpha(Sprite(cover, 1136, 640), 0), AlphaTo(FadeGroups.changeSceneIn, 1, 0.5f), AlphaTo(FadeGroups.changeSceneOut, 0, 0.5f));
		return cam;
	}

	public const int UILayer = 5;

	// LevelGUI: the HUD, the play buttons and the pause, game-over and win menus, on the UI layer, seen by the GUI camera
	// at the origin (the play buttons go to MainManager's saved world positions, which are screen places there).
	static void LevelGui(Transform parent, InputManager input)
	{
		var camGo = Obj("GUICamera", parent, new Vector3(0, 0, -10));
		var cam = Comp<Camera>(camGo);
		cam.orthographic = true;
		cam.orthographicSize = 320;
		cam.depth = 5;
		cam.cullingMask = 1 << UILayer;
		input.InputCamera = cam;

		// In front of the level (nearer the camera), so its buttons answer first.
		var go = Obj("LevelGUI", parent, new Vector3(0, 0, -5));
		var gui = Comp<LevelGUI>(go);
		gui.WinCountDuration = 1.5f;

		gui.HUD = Obj("HUD", go.transform);
		var hud = gui.HUD.transform;
		gui.TimerDigitsArr = Digits("Timer", hud, -440, 280, 3);
		gui.ScoreDigitsArr = Digits("Score", hud, -200, 280, 6);
		gui.CoinsDigitsArr = Digits("Coins", hud, 60, 280, 3);
		gui.DiamondIcon = Obj("DiamondIcon", hud, new Vector3(140, 280, 0));
		Sprite(gui.DiamondIcon, 40, 40);
		gui.PuzzleIcon = Obj("PuzzleIcon", hud, new Vector3(190, 280, 0));
		Sprite(gui.PuzzleIcon, 40, 40);
		gui.HeartsArr = new GameObject[CoreManager.MaxHeartInLevel];
		for (int i = 0; i < gui.HeartsArr.Length; i++)
		{
			gui.HeartsArr[i] = Obj("Heart" + i, hud, new Vector3(300 + 50 * i, 280, 0));
			Sprite(gui.HeartsArr[i], 40, 40);
		}
		var bar = Obj("BossLifeBar", hud, new Vector3(0, 230, 0));
		gui.BossLifeBar = Sprite(bar, 300, 20);

		// Left, right, fire, jump (MainManager's order), then pause.
		gui.PlayButtonsArr = new[] {
			Button("LeftButton", go.transform, -468, -220, 1, 0, "Left", 120, 120).gameObject,
			Button("RightButton", go.transform, -318, -220, 2, 0, "Right", 120, 120).gameObject,
			Button("FireButton", go.transform, 318, -220, 4, 0, "Fire", 120, 120).gameObject,
			Button("JumpButton", go.transform, 468, -220, 3, 0, "Jump", 120, 120).gameObject,
			Button("PauseButton", go.transform, 520, 270, 7, 0, "Pause").gameObject };

		gui.DarkMenuBack = Obj("DarkMenuBack", go.transform, new Vector3(0, 0, 1));
		Alpha(Sprite(gui.DarkMenuBack, 1136, 640), 0.5f);

		var pause = Panel("PauseMenu", go.transform, new Vector2(0, 20000), FadeGroups.pauseMenuIn, FadeGroups.pauseMenuOut);
		Text(Obj("PauseTitle", pause.transform, new Vector3(0, 180, 0)), "Pause");
		Button("ResumeButton", pause.transform, 0, 60, 6, 3, "Resume", 200, 80);
		Button("RestartButton", pause.transform, 0, -60, 5, 0, "Restart", 200, 80);
		var effects = Button("PauseEffectsButton", pause.transform, -150, -180, 6, 1, "Effects");
		var music = Button("PauseMusicButton", pause.transform, 0, -180, 6, 2, "Music");
		Button("PauseAchievementsButton", pause.transform, 150, -180, 6, 4, "Achievements");
		effects.RelatedObject = Obj("PauseEffectsCross", effects.transform, new Vector3(0, 0, -1));
		Sprite(effects.RelatedObject, 60, 60);
		effects.RelatedObject.active = false;
		music.RelatedObject = Obj("PauseMusicCross", music.transform, new Vector3(0, 0, -1));
		Sprite(music.RelatedObject, 60, 60);
		music.RelatedObject.active = false;

		var over = Panel("GameOverMenu", go.transform, new Vector2(0, 21000), FadeGroups.gameOverMenuIn, FadeGroups.gameOverMenuOut);
		Text(Obj("GameOverTitle", over.transform, new Vector3(0, 120, 0)), "Game over");
		Button("GameOverRestartButton", over.transform, 0, -60, 6, 5, "Restart", 200, 80);

		var win = Panel("WinMenu", go.transform, new Vector2(0, 22000), FadeGroups.winMenuIn, FadeGroups.winMenuOut);
		Text(Obj("WinTitle", win.transform, new Vector3(0, 240, 0)), "Level complete");
		gui.WinTimeDigitsArr = Digits("WinTime", win.transform, 100, 150, 5);
		gui.WinCoinsDigitsArr = Digits("WinCoins", win.transform, 100, 100, 3);
		gui.WinScoreDigitsArr = Digits("WinScore", win.transform, 100, 50, 6);
		gui.WinBestTimeMark = Obj("WinBestTime", win.transform, new Vector3(180, 150, 0));
		Text(gui.WinBestTimeMark, "Best time!");
		gui.WinBestScoreMark = Obj("WinBestScore", win.transform, new Vector3(180, 50, 0));
		Text(gui.WinBestScoreMark, "Best score!");
		gui.WinTrophiesArr = new GameObject[5];
		string[] names = { "WinTimeTrophy", "WinCoinTrophy", "WinHeartTrophy", "WinDiamondTrophy", "WinPuzzleTrophy" };
		for (int i = 0; i < 5; i++)
		{
			gui.WinTrophiesArr[i] = Obj(names[i], win.transform, new Vector3(-200 + 100 * i, -40, 0));
			Sprite(gui.WinTrophiesArr[i], 60, 60);
		}
		Button("NextButton", win.transform, 150, -180, 6, 6, "Next", 160, 80);
		Button("ShareButton", win.transform, -150, -180, 6, 7, "Share", 160, 80);
		Button("SkipCountButton", win.transform, 0, -180, 6, 8, "Skip", 100, 80);

		foreach (var t in go.GetComponentsInChildren<Transform>())
			t.gameObject.layer = UILayer;
	}

	// Digits of a number, digit 0 the lowest (rightmost), x its place.
	static PackedSprite[] Digits(string name, Transform parent, float x, float y, int count)
	{
		var digits = new PackedSprite[count];
		for (int i = 0; i < count; i++)
			digits[i] = Digit(name + i, parent, x - 25 * i, y);
		return digits;
	}
}
