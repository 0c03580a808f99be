/*
 * Builds the main menu scene in code. Menu's small factories each create an object through Build's
 * helpers, attach a component and fill its fields. MainMenuScene.Make calls them to lay out every
 * menu and hands the created parts to a MainMenu component. Each menu is a panel parked far off
 * the view, with a MoveToFade holding two moves: one to its spot on its "in" fade group and one
 * back to its parking point on its "out" group. Buttons carry an Id and a SecondId; several
 * buttons share an Id and differ only by SecondId. Each call to Make creates a full new set of
 * objects.
 */
using UnityEngine;
using static Build;
using static Menu;

// Helpers of the menu layouts: panels that fade (move) in and out, buttons with their ids.
// World units are screen pixels: the camera at (0, 0) shows x -568..568, y -320..320 (screen = world + (568, 320)).
public static class Menu
{
	/// <summary>
	/// Only packs its arguments. The defaults of 0.4 s duration and no delay are what every Panel
	/// move below uses.
	/// </summary>
	public static MoveToData MoveTo(FadeGroups group, float x, float y, float duration = 0.4f, float delay = 0f)
	{
		return new MoveToData { MyFadeGroup = group, EndPosition = new Vector2(x, y), Duration = duration, Delay = delay };
	}

	/// <summary>
	/// Sets MoveToDataArr to exactly the moves passed; the params array lets callers list one move
	/// per fade group.
	/// </summary>
	public static MoveToFade Mover(GameObject go, params MoveToData[] data)
	{
		var mover = Comp<MoveToFade>(go);
		mover.MoveToDataArr = data;
		return mover;
	}

	/// <summary>
	/// Same shape as MoveTo, but the target is an alpha, where 0 is transparent and 1 opaque in
	/// Unity's Color.
	/// </summary>
	public static TransparencyToData AlphaTo(FadeGroups group, float alpha, float duration = 0.4f, float delay = 0f)
	{
		return new TransparencyToData { MyFadeGroup = group, EndAlpha = alpha, Duration = duration, Delay = delay };
	}

	/// <summary>
	/// The sprite whose transparency changes is passed in, not looked up on go.
	/// </summary>
	public static TransparencyFade Fader(GameObject go, PackedSprite sprite, params TransparencyToData[] data)
	{
		var fader = Comp<TransparencyFade>(go);
		fader.Sprite = sprite;
		fader.TransparencyToDataArr = data;
		return fader;
	}

	// A panel waiting away from the view; inGroup moves it to (x, y), outGroup back away.
	public static GameObject Panel(string name, Transform parent, Vector2 away, FadeGroups inGroup, FadeGroups outGroup, float x = 0, float y = 0)
	{
		var go = Obj(name, parent, away);
		// The out move returns to away, so a panel that has gone in and out ends where it began
		// and can be shown again; for example, the options panel travels from (-1400, 0) to (0, 0)
		// and back.
		Mover(go, MoveTo(inGroup, x, y), MoveTo(outGroup, away.x, away.y));
		return go;
	}

	public static PackedSprite Alpha(PackedSprite sprite, float alpha)
	{
		// An RGB of 1 leaves the sprite untinted, so only its transparency changes.
		sprite.color = new Color(1, 1, 1, alpha);
		return sprite;
	}

	// A labelled button (a UI_Button unless T says otherwise) with its collider, so taps reach it.
	public static T Button<T>(string name, Transform parent, float x, float y, int id, int secondId = 0, string label = null, float w = 80, float h = 60) where T : UI_BaseClass
	{
		var go = Obj(name, parent, new Vector3(x, y, 0));
		Sprite(go, w, h);
		// The collider is the sprite's w by h, so the tappable area matches the drawn button; its
		// depth of 10 gives it thickness along z.
		Box(go, new Vector3(w, h, 10));
		// The slider in ControlEditor passes null and gets a bare bar.
		if (label != null)
			Text(go, label);
		var button = Comp<T>(go);
		// SecondId defaults to 0, so buttons that need no second value can leave it out.
		button.Id = id;
		button.SecondId = secondId;
		return button;
	}

	/// <summary>
	/// Non-generic shortcut, so most calls need no type argument.
	/// </summary>
	public static UI_Button Button(string name, Transform parent, float x, float y, int id, int secondId = 0, string label = null, float w = 80, float h = 60)
	{
		return Button<UI_Button>(name, parent, x, y, id, secondId, label, w, h);
	}

	// A horizontal item scroller: its touch area, the strip that slides and the items on it, spacing apart.
	public static ItemScroller Scroller(string name, Transform parent, int id, Transform[] items, float spacing)
	{
		var go = Obj(name, parent);
		// The touch box is 1136 wide, the whole view width, and 400 high, centred on the scroller,
		// so a drag across that middle band reaches it.
		Box(go, new Vector3(1136, 400, 10));
		var strip = Obj(name + "Strip", go.transform);
		for (int i = 0; i < items.Length; i++)
		{
			// Reparenting the items under the strip lets the scroller slide them all by moving the
			// strip alone; item i sits at i × spacing, so level 3 of a chapter is at 3 × 700 =
			// 2100.
			items[i].parent = strip.transform;
			items[i].localPosition = new Vector3(i * spacing, 0, 0);
		}
		var scroller = Comp<ItemScroller>(go);
		scroller.Id = id;
		scroller.MoveSpeedDecAcc = 3000;
		scroller.MinSpeed = 800;
		scroller.ScrollObject = strip.transform;
		scroller.ItemsArr = items;
		return scroller;
	}

	// A digit: the ten frames of one animation that does not run by itself.
	public static PackedSprite Digit(string name, Transform parent, float x, float y)
	{
		// A number needs one of these 20×30 sprites per digit, as the level icons below build.
		return Sprite(Obj(name, parent, new Vector3(x, y, 0)), 20, 30, Anim("digits", 10, 0, false));
	}
}

// "MainMenu": the menus, their buttons and scrollers, the level icons and the control editor.
public static class MainMenuScene
{
	/// <summary>
	/// Distances between neighbouring item centres on the level scrollers and the chapter scroller.
	/// </summary>
	public const float LevelSpacing = 700, ChapterSpacing = 600;

	/// <summary>
	/// Index c is chapter c + 1; the names label both the chapter boards and the level panels.
	/// </summary>
	static readonly string[] ChapterNames = { "Chapter 1: Jungle", "Chapter 2: Ice", "Chapter 3: Cave" };

	public static void Make()
	{
		// At z -10, the camera sits in front of everything placed here, at z 0 and -1.
		var camGo = Obj("MainMenuCamera", null, new Vector3(0, 0, -10));
		camGo.tag = "MainCamera";
		var cam = Comp<Camera>(camGo);
		cam.orthographic = true;
		// orthographicSize is half the view's height in world units, so 320 gives the
		// 640-unit-high view of the pixel mapping above.
		cam.orthographicSize = 320;
		// Sees every layer except LogoScene.UILayer.
		cam.cullingMask = ~(1 << LogoScene.UILayer);

		// It pans over the back scene (shown by no renderer here), away from the menus.
		var perspective = Obj("PerspectiveCamera", null, new Vector3(0, -30000, -10));
		var perspectiveCam = Comp<Camera>(perspective);
		perspectiveCam.orthographicSize = 320;
		Comp<PerspectiveCamera>(perspective);

		var menuGo = Obj("MainMenu");
		var menu = Comp<MainMenu>(menuGo);
		menu.SplashScreenOutWaitDuration = 0.5f;
		menu.PerspectiveCameraSpeed = 20;
		menu.BackgroundEnd = 400;
		menu.MainMenuCamera = camGo;
		menu.PerspectiveCamera = perspective.transform;
		menu.BonusUnlockStr = "Bonus level unlocked!";
		menu.GunUnlockStr = "Walnut gun unlocked!";
		menu.BonusAndGunUnlockStr = "Bonus level and walnut gun unlocked!";

		// Main menu
		var main = Panel("MainMenuPanel", null, new Vector2(0, 1000), FadeGroups.mainMenuIn, FadeGroups.mainMenuOut);
		Text(Obj("Title", main.transform, new Vector3(0, 180, 0)), "Main menu");
		// Ids here: Play 10, Options 13, Social 15.
		Button("PlayButton", main.transform, 0, 0, 10, 0, "Play", 240, 120);
		Button("OptionsButton", main.transform, -450, -230, 13, 0, "Options");
		Button("SocialButton", main.transform, 450, -230, 15, 0, "Social");

		// Not a child of the main panel, but parked 1000 above its in-spot, the same offset as the
		// panel's (0, 1000). It therefore arrives and leaves with the panel on the same fade
		// groups: the gun button moves between y 1230 and 230.
		var gunBtn = Button("GunMenuButton", null, -450, 1230, 24, 0, "Gun");
		menu.GunMenuBtn = Mover(gunBtn.gameObject, MoveTo(FadeGroups.mainMenuIn, -450, 230), MoveTo(FadeGroups.mainMenuOut, -450, 1230));
		var storeBtn = Button("AppStoreButton", null, 450, 1230, 23, 0, "App store");
		menu.AppStoreBtn = Mover(storeBtn.gameObject, MoveTo(FadeGroups.mainMenuIn, 450, 230), MoveTo(FadeGroups.mainMenuOut, 450, 1230));

		// Options (above the options button) and social (above the social button)
		var options = Panel("OptionsMenu", null, new Vector2(-1400, 0), FadeGroups.optionsMenuIn, FadeGroups.optionsMenuOut);
		// All four options buttons share Id 14, and SecondId 0..3 tells them apart; the social
		// buttons do the same with Id 16.
		Button("ControlEditorButton", options.transform, -340, -130, 14, 0, "Controls");
		var effects = Button("EffectsButton", options.transform, -250, -130, 14, 1, "Effects");
		var music = Button("MusicButton", options.transform, -160, -130, 14, 2, "Music");
		Button("CreditsButton", options.transform, -70, -130, 14, 3, "Credits");
		// The cross sits at z -1 in front of its button. It is stored both as the button's
		// RelatedObject and on the menu.
		menu.EffectsCross = effects.RelatedObject = Obj("EffectsCross", effects.transform, new Vector3(0, 0, -1));
		Sprite(menu.EffectsCross, 60, 60);
		menu.MusicCross = music.RelatedObject = Obj("MusicCross", music.transform, new Vector3(0, 0, -1));
		Sprite(menu.MusicCross, 60, 60);
		// A gear on the options panel: it grows as the panel comes in and spins as it leaves.
		var gear = Obj("OptionsGear", options.transform, new Vector3(-205, -40, 0));
		var grow = Comp<SpriteScaleToFade>(gear);
		grow.Sprite = Sprite(gear, 100, 50);
		grow.SpriteScaleToFadeDataArr = new[] { new SpriteScaleToFadeData { MyFadeGroup = FadeGroups.optionsMenuIn, EndSize = new Vector2(200, 80), Duration = 0.5f, Delay = 0.2f } };
		Comp<RotateByFade>(gear).RotateByFadeDataArr = new[] { new RotateByFadeData { MyFadeGroup = FadeGroups.optionsMenuOut, Speed = 90, Duration = 1 } };

		// Mirrors the options panel, parked on the right at x 1400 with its buttons on the right
		// half.
		var social = Panel("SocialMenu", null, new Vector2(1400, 0), FadeGroups.socialMenuIn, FadeGroups.socialMenuOut);
		Button("FacebookButton", social.transform, 70, -130, 16, 0, "Facebook");
		Button("LeaderboardButton", social.transform, 160, -130, 16, 1, "Leaderboard");
		Button("AchievementsButton", social.transform, 250, -130, 16, 2, "Achievements");
		Button("MoreGamesButton", social.transform, 340, -130, 16, 3, "More games");

		// Chapter select
		var chapters = Panel("ChapterMenu", null, new Vector2(0, 1800), FadeGroups.chapterMenuIn, FadeGroups.chapterMenuOut);
		// Back is Id 11; the chapter scroller below is Id 12.
		Button("ChapterMenuClose", chapters.transform, -500, 260, 11, 0, "Back");
		var chapterItems = new Transform[3];
		// Only two effects for three chapters, because chapter 1 gets none: chapter c's board
		// fills slot c - 1, so chapter 3 (c = 2) fills slot 1.
		var chapterEffects = new Effect[2];
		for (int c = 0; c < 3; c++)
		{
			// Created without a parent; Scroller later moves it onto its strip.
			var item = Obj("Chapter" + (c + 1));
			chapterItems[c] = item.transform;
			var board = Obj("Chapter" + (c + 1) + "Board", item.transform);
			Sprite(board, 400, 300);
			var title = Obj("Chapter" + (c + 1) + "Title", board.transform, new Vector3(0, 100, -1));
			Text(title, ChapterNames[c]);
			// Chapter 1 has no Effect and no lock.
			if (c == 0)
				continue;
			chapterEffects[c - 1] = Comp<Effect>(board);
			var chapterLock = Obj("Chapter" + (c + 1) + "Lock", board.transform, new Vector3(0, 0, -1));
			Sprite(chapterLock, 100, 120);
			if (c == 1) { menu.ChapterTwoLock = chapterLock; menu.ChapterTwoTitle = title; }
			else { menu.ChapterThreeLock = chapterLock; menu.ChapterThreeTitle = title; }
		}
		// On the strip, chapter 2 sits at x 600 and chapter 3 at 1200.
		menu.ChaptersItemScroller = Scroller("ChapterScroller", chapters.transform, 12, chapterItems, ChapterSpacing);
		menu.ChaptersEffectArr = chapterEffects;

		// The levels of each chapter
		var groups = new[] {
			new[] { FadeGroups.chapter1In, FadeGroups.chapter1Out },
			new[] { FadeGroups.chapter2In, FadeGroups.chapter2Out },
			new[] { FadeGroups.chapter3In, FadeGroups.chapter3Out } };
		menu.ChapterItemsArr = new ItemScroller[3];
		for (int c = 0; c < 3; c++)
		{
			// Parking points climb 800 apart, at y 2600, 3400 and 4200, all above the chapter
			// menu's 1800.
			var panel = Panel("Chapter" + (c + 1) + "Menu", null, new Vector2(0, 2600 + 800 * c), groups[c][0], groups[c][1]);
			// The Back buttons share Id 21; their SecondId is the chapter number counted from 1,
			// unlike the 0-based c.
			Button("Chapter" + (c + 1) + "Close", panel.transform, -500, 260, 21, c + 1, "Back");
			Text(Obj("Chapter" + (c + 1) + "Name", panel.transform, new Vector3(0, 260, 0)), ChapterNames[c]);
			var icons = new Transform[12];
			for (int j = 0; j < 12; j++)
				icons[j] = LevelIconObject(c * 12 + j).transform;
			// All three level scrollers have Id 20, so the Id alone does not say which chapter was
			// used.
			menu.ChapterItemsArr[c] = Scroller("LevelScroller" + (c + 1), panel.transform, 20, icons, LevelSpacing);
		}

		var howUnlock = Obj("HowUnlockBonus", null, new Vector2(0, -1000));
		// Built with Mover rather than Panel because its out move has a 2.5 s delay, so it stays
		// in view that long before leaving.
		Mover(howUnlock, MoveTo(FadeGroups.howUnlockBonusIn, 0, -240), MoveTo(FadeGroups.howUnlockBonusOut, 0, -1000, 0.4f, 2.5f));
		Sprite(howUnlock, 700, 80);
		Text(howUnlock, "Find the puzzle pieces of the chapter's levels to unlock its bonus level");

		// Messages shown on the way back from a level
		var unlocked = Panel("ItemUnlockedMenu", null, new Vector2(-1400, 1400), FadeGroups.itemUnlockedIn, FadeGroups.itemUnlockedOut);
		Button("ItemUnlockedContinue", unlocked.transform, 0, -150, 29, 0, "Continue", 160);
		menu.UnlockText = Text(Obj("UnlockText", unlocked.transform, new Vector3(0, 50, -1)), "");
		// Both texts start empty. The shadow copy is offset 3 right and 3 down and sits at z 0,
		// behind UnlockText at z -1.
		menu.ShadowUnlockText = Text(Obj("ShadowUnlockText", unlocked.transform, new Vector3(3, 47, 0)), "");

		// The rate, purchase and gun panels, with the unlock panel, park at the four diagonals
		// (±1400, ±1400).
		var rate = Panel("RateMenu", null, new Vector2(1400, 1400), FadeGroups.rateMenuIn, FadeGroups.rateMenuOut);
		Text(Obj("RateText", rate.transform, new Vector3(0, 80, 0)), "Do you like the game? Rate it!");
		Button("RateButton", rate.transform, -150, -100, 27, 0, "Rate", 160);
		Button("RateLaterButton", rate.transform, 150, -100, 27, 1, "Later", 160);

		var purchase = Panel("PurchaseMenu", null, new Vector2(-1400, -1400), FadeGroups.purchaseMenuIn, FadeGroups.purchaseMenuOut);
		Text(Obj("PurchaseText", purchase.transform, new Vector3(0, 80, 0)), "Get the full version for every level!");
		Button("PurchaseStoreButton", purchase.transform, -150, -100, 28, 0, "App store", 160);
		Button("PurchaseCloseButton", purchase.transform, 150, -100, 28, 1, "Close", 160);

		var gun = Panel("GunMenu", null, new Vector2(1400, -1400), FadeGroups.gunMenuIn, FadeGroups.gunMenuOut);
		Text(Obj("GunText", gun.transform, new Vector3(0, 80, 0)), "The walnut gun: throw walnuts with X");
		Button("GunUnlockButton", gun.transform, -150, -100, 25, 0, "Unlock gun", 160);
		Button("GunCloseButton", gun.transform, 150, -100, 25, 1, "Close", 160);

		// Built last, on the same MainMenu.
		ControlEditor(menu);
	}

	// A level's icon on its chapter's scroller: lock, trophies, best time (m:ss.hh) and best score.
	static GameObject LevelIconObject(int levelId)
	{
		var go = Obj("Level" + levelId);
		var icon = Comp<LevelIcon>(go);
		var iconRef = Comp<LevelIconRef>(go);
		icon.LevelId = levelId;
		icon.MyRef = iconRef;
		var board = Obj("Level" + levelId + "Board", go.transform);
		Sprite(board, 300, 300);
		// Bonus is the last level of each chapter, as LogoScene.LevelsInChapter counts them; the
		// story test is LogoScene's own.
		bool story = LogoScene.IsStory(levelId), bonus = levelId % LogoScene.LevelsInChapter == LogoScene.LevelsInChapter - 1;
		// A story level is labelled "Story" even if it is also the last of its chapter.
		Text(board, story ? "Story " + levelId : bonus ? "Bonus " + levelId : "Level " + levelId);
		icon.MyEffect = Comp<Effect>(board);
		iconRef.LockIcon = Obj("Level" + levelId + "Lock", board.transform, new Vector3(0, 0, -1));
		Sprite(iconRef.LockIcon, 100, 120);
		if (story)
		{
			// Story icons stop after the lock: no trophies, and empty rather than null digit
			// arrays, so a loop over them does nothing.
			iconRef.TimerDigitsArr = new PackedSprite[0];
			iconRef.ScoreDigitsArr = new PackedSprite[0];
			return go;
		}
		var trophies = new GameObject[5];
		string[] names = { "TimeTrophy", "CoinTrophy", "HeartTrophy", "DiamondTrophy", "PuzzleTrophy" };
		for (int i = 0; i < 5; i++)
		{
			// Five trophies 50 apart, from x -100 to 100, at y -110.
			trophies[i] = Obj(names[i] + levelId, board.transform, new Vector3(-100 + 50 * i, -110, -1));
			Sprite(trophies[i], 40, 40);
		}
		iconRef.TimeTrophy = trophies[0];
		iconRef.CoinTrophy = trophies[1];
		iconRef.HeartTrophy = trophies[2];
		iconRef.DiamondTrophy = trophies[3];
		iconRef.PuzzleTrophy = trophies[4];
		// Digit 0 is the lowest (rightmost).
		iconRef.TimerDigitsArr = new PackedSprite[5];
		iconRef.ScoreDigitsArr = new PackedSprite[6];
		for (int i = 0; i < 5; i++)
			iconRef.TimerDigitsArr[i] = Digit("Level" + levelId + "Time" + i, board.transform, 60 - 25 * i - (i >= 2 ? 10 : 0) - (i >= 4 ? 10 : 0), 100);
		for (int i = 0; i < 6; i++)
			iconRef.ScoreDigitsArr[i] = Digit("Level" + levelId + "Score" + i, board.transform, 60 - 25 * i, 60);
		return go;
	}

	// The control editor: the four play buttons (dragged along x), the alpha slider, save and reset.
	static void ControlEditor(MainMenu menu)
	{
		// Parked 1800 below the view.
		var editor = Panel("ControlEditor", null, new Vector2(0, -1800), FadeGroups.controlEditorIn, FadeGroups.controlEditorOut);
		Text(Obj("ControlEditorTitle", editor.transform, new Vector3(0, 260, 0)), "Drag the controls; the slider sets their alpha");
		// Save is Id 17, Reset Id 18.
		Button("SaveControlsButton", editor.transform, -150, 60, 17, 0, "Save", 160);
		Button("ResetControlsButton", editor.transform, 150, 60, 18, 0, "Reset", 160);

		// Reuses the button factory with UI_Slider, so the slider gets a 400×40 sprite and
		// collider, Id 22 and no label.
		var slider = Button<UI_Slider>("ControlsSlider", editor.transform, 0, 180, 22, 0, null, 400, 40);
		slider.Knob = Obj("ControlsSliderKnob", slider.transform, new Vector3(0, 0, -1)).transform;
		Sprite(slider.Knob.gameObject, 30, 50);
		menu.ControlsVisibilitySlider = slider;

		// Same order as MainManager's button positions: left arrow, right arrow, fire, jump.
		string[] names = { "LeftArrowControl", "RightArrowControl", "FireControl", "JumpControl" };
		// The x positions mirror in pairs, ±468 and ±318, putting the arrows at the left edge and
		// fire and jump at the right.
		float[] xs = { -468, -318, 318, 468 };
		menu.ControlButtonsArr = new MoveToFade[4];
		menu.ControlButtonsSprArr = new PackedSprite[4];
		for (int i = 0; i < 4; i++)
		{
			// Each control parks 1800 below its in-spot at y -220, the same offset as the editor
			// panel, so they travel with the panel without being its children.
			var away = new Vector2(xs[i], -220 - 1800);
			var button = Obj(names[i], null, away);
			Box(button, new Vector3(120, 120, 10));
			var ui = Comp<UI_Button>(button);
			// All four controls share Id 19 and SecondId 0.
			ui.Id = 19;
			ui.RelatedObject = Obj(names[i] + "Art", button.transform, new Vector3(0, 0, -1));
			// The collider stays on the button object while the art is its RelatedObject child;
			// both arrays keep the order of names.
			menu.ControlButtonsSprArr[i] = Sprite(ui.RelatedObject, 120, 120);
			menu.ControlButtonsArr[i] = Mover(button, MoveTo(FadeGroups.controlEditorIn, xs[i], -220), MoveTo(FadeGroups.controlEditorOut, away.x, away.y));
		}
	}
}
