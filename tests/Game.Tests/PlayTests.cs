using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a level (plain level 1: ground top -200, hero start x 1200, walker at 2350, block at 2800, pit 3000-3600
// with its elevator), the story scenes, pause, hurt and death, fades and saved progress.
public class PlayTests : GameTest
{
	readonly List<GameState> _states = new List<GameState>();

	static MainCharacter Hero => MainCharacter.Instance;
	static Vector3 HeroPos => Hero.transform.position;
	static float GameTime => GameSceneManager.Instance.GameTime;
	static int Hearts => LevelGUI.Instance.HeartsArr.Count(h => h.active);
	static Vector3 Local(string name) => Find(name).transform.localPosition;
	static float Alpha(string name) => Find(name).GetComponent<PackedSprite>().color.a;

	// The menu, then the level as MainManager.LoadScene loads it, recording the game states from the start.
	void Play(int level, bool gun = false)
	{
		StartGame();
		CoreManager.Instance.OnGameStateEvent += _states.Add;
		PurchaseManager.Instance.GunUnlocked = gun;
		MainManager.Instance.UnlockLevel(level);
		MainManager.Instance.LoadScene(level.ToString());
		Engine.RunSeconds(3);
	}

	static int Number(PackedSprite[] digits)
	{
		int n = 0;
		for (int i = digits.Length - 1; i >= 0; i--)
			n = n * 10 + digits[i].GetCurAnim().GetCurPosition();
		return n;
	}

	static void Press(string name, float seconds)
	{
		Vector2 point = ScreenPoint(Find(name));
		Engine.SetMouse(point, true);
		Engine.RunSeconds(seconds);
		Engine.SetMouse(point, false);
		Engine.Step();
	}

	static void StepUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; !done(); i++, Engine.Step())
			Assert.True(i < seconds * 60, "timed out, hero at " + HeroPos + " elevator " + Engine.Find("Elevator")?.transform.position);
	}

	// Off the ledge (x 3000) while the elevator is away, stopping short of the fish (x 3200).
	static void FallIntoThePit(Transform elevator)
	{
		StepUntil(() => elevator.position.x > 3300, 8);
		Engine.SetKey(KeyCode.RightArrow, true);
		StepUntil(() => HeroPos.y < -160, 2);
		Engine.SetKey(KeyCode.RightArrow, false);
		StepUntil(() => HeroPos.y < -200, 1);
	}

	// The highest the hero gets until he lands again.
	static float Peak()
	{
		float peak = HeroPos.y;
		do
		{
			Engine.Step();
			peak = Math.Max(peak, HeroPos.y);
		} while (!Hero.IsOnGround);
		return peak;
	}

	static void Near(float expected, float actual, float tolerance = 1)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}

	[Fact]
	public void Job08_Story_PanelsOnScheduleThenNextSceneOrMenu_SkipEndsAtOnce()
	{
		StartGame();
		Assert.False(MainManager.Instance.IsLevelUnlocked(1));
		MainManager.Instance.LoadScene("0");
		Engine.RunSeconds(1.2f);
		Assert.Equal("0", Application.loadedLevelName);
		Assert.True(MainManager.Instance.IsLevelUnlocked(1));
		Assert.Equal("music1", SoundManager.Instance.gameObject.GetComponentsInChildren<AudioSource>().Single(s => s.loop && s.isPlaying).clip.name);
		Assert.Equal(0, Alpha("Panel0"));
		Engine.RunSeconds(2);
		Assert.Equal(1, Alpha("Panel0"));
		Assert.Equal(0, Alpha("Panel1"));
		Engine.RunSeconds(34);
		Assert.Equal("1", Application.loadedLevelName);
		Assert.Equal(0, MainManager.Instance.LastSeenStoryLevel);

		// The chapter story, first seen and skipped: the chapter's first level at once.
		MainManager.Instance.LoadScene("12");
		Engine.RunSeconds(2);
		Tap("SkipButton");
		Engine.RunSeconds(2);
		Assert.Equal("13", Application.loadedLevelName);
		Assert.Equal(10, MainManager.Instance.LastSeenStoryLevel);

		// Seen before: the menu.
		MainManager.Instance.LoadScene("0");
		Engine.RunSeconds(2);
		Tap("SkipButton");
		Engine.RunSeconds(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		AssertNoErrors();
	}

	[Fact]
	public void Job09_PlayingALevel_WaitsForInputThenRunsBrakesJumpsWithCameraAndTimer()
	{
		Play(1);
		Engine.RunSeconds(1);
		Assert.Contains(GameState.InvisibleStart, _states);
		Assert.DoesNotContain(GameState.StartGame, _states);
		Assert.False(GameSceneManager.Instance.PlayerStart);
		Assert.Equal(new Vector3(1200, -152, 0), HeroPos);
		Assert.Equal(1568, Camera.main.transform.position.x);	// the left bound: 1000 + half the view

		// The right button (2) starts the level and runs; the left one (1) brakes.
		Press("RightButton", 1.5f);
		Assert.Equal(GameState.StartGame, _states.Last());
		Assert.True(GameSceneManager.Instance.PlayerStart);
		Assert.InRange(HeroPos.x, 1600, 1800);
		Assert.Equal(HeroPos.x, Camera.main.transform.position.x);
		Vector2 point = ScreenPoint(Find("LeftButton"));
		Engine.SetMouse(point, true);
		Engine.Step();
		Assert.True(Hero.IsBraking);
		Engine.RunSeconds(0.1f);
		Engine.SetMouse(point, false);
		Engine.RunSeconds(1);
		Assert.Equal(0, Hero.Speed.x);

		// The jump button (3), then a second jump in the air.
		float ground = HeroPos.y;
		Press("JumpButton", 0.3f);
		Assert.False(Hero.IsOnGround);
		Assert.False(Hero.IsDoubleJump);
		Engine.RunSeconds(0.2f);
		Hold(KeyCode.Z, 0.1f);
		Assert.True(Hero.IsDoubleJump);
		float peak = Peak();
		Assert.True(peak > ground + 200, "double jump peak " + peak);	// one jump reaches 170
		Assert.Equal(ground, HeroPos.y);
		Assert.False(Hero.IsDoubleJump);

		// The camera keeps the ground in view (down bound -320 + 320); the timer shows whole seconds.
		Assert.Equal(0, Camera.main.transform.position.y);
		Assert.Equal((int)GameTime, Number(LevelGUI.Instance.TimerDigitsArr));
		Assert.True(Number(LevelGUI.Instance.TimerDigitsArr) >= 3);
		AssertNoErrors();
	}

	[Fact]
	public void Job10_Shooting_XAndFireButtonThrowWalnutsThatKillTheEnemy()
	{
		Play(1, true);
		Assert.True(Find("FireButton").active);
		Hold(KeyCode.RightArrow, 2);
		var walker = Find("WalkingEnemy").GetComponent<Enemy>();
		Assert.True(walker.enabled);
		Hold(KeyCode.X, 0.05f);
		Assert.True(Find("Gun").active);
		StepUntil(() => walker.IsDead, 1);
		Assert.Equal(50, GameSceneManager.Instance.InGameScore);
		Assert.Equal(50, Number(LevelGUI.Instance.ScoreDigitsArr));
		Assert.Equal(3, Hearts);

		// Button 4 throws one too: it flies right from the hero.
		var wallnut = Find("Wallnut(Clone)");
		Engine.RunSeconds(1);
		Tap("FireButton");
		Assert.True(wallnut.active);
		float x = wallnut.transform.position.x;
		Engine.RunSeconds(0.1f);
		Near(x + 80, wallnut.transform.position.x, 15);
		AssertNoErrors();
	}

	[Fact]
	public void Job12_HurtAndDeath_HeartBlinkKnockBackHoleGodModeGameOverAndRestarts()
	{
		Play(1);
		var holeSafe = Find("HoleSafePoint").transform;
		var elevator = Find("Elevator").transform;
		Engine.SetKey(KeyCode.RightArrow, true);
		StepUntil(() => Hearts == 2, 6);
		Assert.True(Hero.IsHurtJump);
		Assert.True(Hero.Speed.x < 0, "knocked back");
		var color = Hero.GetComponent<PackedSprite>();
		var alphas = new List<float>();
		for (int i = 0; i < 30; i++, Engine.Step())
			alphas.Add(color.color.a);
		Assert.Contains(0.3f, alphas);
		Assert.Contains(1f, alphas);

		// Over the block into the pit: the hole (its trigger is the test) puts him on its safe point, a heart less.
		StepUntil(() => HeroPos.x >= 2744, 6);
		Engine.SetKey(KeyCode.Z, true);
		StepUntil(() => HeroPos.x > 2900 && Hero.IsOnGround, 3);
		Engine.SetKey(KeyCode.Z, false);
		Engine.SetKey(KeyCode.RightArrow, false);
		FallIntoThePit(elevator);
		Hero.OnHoleEnter(holeSafe);
		StepUntil(() => Hearts == 1, 2);
		Assert.True(holeSafe.position.x == HeroPos.x, HeroPos + " " + string.Join(",", _states) + " hurt " + Hero.IsHurtJump);
		Engine.RunSeconds(2);
		Assert.Equal(-152, HeroPos.y);

		// The last heart: the game-over menu.
		FallIntoThePit(elevator);
		Hero.OnHoleEnter(holeSafe);
		Engine.RunSeconds(1);
		Assert.Equal(0, Hearts);
		Assert.False(Hero.gameObject.active);
		Assert.Equal(Vector3.zero, Local("GameOverMenu"));
		Assert.False(Find("RightButton").active);

		// Restart (6/5): the level again from its start.
		Tap("GameOverRestartButton");
		Engine.RunSeconds(1);
		Assert.Contains(GameState.Reset, _states);
		Assert.True(Hero.gameObject.active);
		Assert.Equal(new Vector3(1200, -152, 0), HeroPos);
		Assert.Equal(3, Hearts);
		Assert.Equal(21000, Local("GameOverMenu").y);
		Assert.True(Find("RightButton").active);

		// God mode: touching the walker kills it.
		Hero.StartGodMode();
		var walker = Find("WalkingEnemy").GetComponent<Enemy>();
		Engine.SetKey(KeyCode.RightArrow, true);
		StepUntil(() => walker.IsDead, 6);
		Engine.SetKey(KeyCode.RightArrow, false);
		Assert.Equal(3, Hearts);

		// Restart (5) from the pause menu: the level starts again and runs.
		Tap("PauseButton");
		Engine.RunSeconds(0.5f);
		Tap("RestartButton");
		Engine.RunSeconds(1);
		Assert.Equal(GameState.Reset, _states[_states.Count - 2]);
		Assert.Equal(new Vector3(1200, -152, 0), HeroPos);
		Assert.Equal(20000, Local("PauseMenu").y);
		Hold(KeyCode.RightArrow, 1);
		Assert.True(HeroPos.x > 1300);
		Assert.True(GameTime > 0.9f, "timer runs again");
		AssertNoErrors();
	}

	[Fact]
	public void Job13_Pause_EscapeOrButton7StopsGameplayAndResumeRestoresIt()
	{
		Play(1);
		var elevator = Find("Elevator").transform;
		var walker = Find("WalkingEnemy").GetComponent<Enemy>();
		Hold(KeyCode.RightArrow, 0.3f);
		Hold(KeyCode.Escape, 0.05f);
		Assert.Equal(GameState.pause, _states.Last());
		float time = GameTime, elevatorX = elevator.position.x;
		Vector3 pos = HeroPos;
		Engine.RunSeconds(1);
		Assert.Equal(time, GameTime);
		Assert.Equal(elevatorX, elevator.position.x);
		Assert.Equal(pos, HeroPos);
		Assert.False(Hero.enabled);
		Assert.Equal(Vector3.zero, Local("PauseMenu"));
		Assert.False(Find("PauseButton").active);

		// Resume (6/3): each object's Update as it was: the hero and the elevator run, the sleeping walker not.
		Tap("ResumeButton");
		Engine.RunSeconds(0.5f);
		Assert.Equal(GameState.playing, _states.Last());
		Assert.Equal(20000, Local("PauseMenu").y);
		Assert.True(Hero.enabled);
		Assert.False(walker.enabled);
		Assert.True(GameTime > time);
		Assert.NotEqual(elevatorX, elevator.position.x);
		Hold(KeyCode.RightArrow, 0.3f);
		Assert.True(HeroPos.x > pos.x + 50);

		Tap("PauseButton");
		Assert.Equal(GameState.pause, _states.Last());
		Assert.False(Hero.enabled);
		AssertNoErrors();
	}

	[Fact]
	public void Job22_Fades_GroupsMoveRotateScaleAndFade_IFadeWaitsForLongest_SetEnableHolds()
	{
		StartGame();
		// The logo faded out, the main menu moved in; the demo edition held the gun button (SetEnable(false)).
		Assert.Equal(0, Alpha("LogoArt"));
		Assert.Equal(Vector3.zero, Local("MainMenuPanel"));
		Assert.Equal(new Vector3(450, 230, 0), Local("AppStoreButton"));
		Assert.Equal(new Vector3(-450, 1230, 0), Local("GunMenuButton"));

		// The options panel's gear grows in with it (SpriteScaleToFade) and spins out (RotateByFade).
		GameObject go = Find("OptionsGear");
		PackedSprite sprite = go.GetComponent<PackedSprite>();

		Tap("OptionsButton");
		Engine.RunSeconds(0.3f);
		Assert.InRange(sprite.width, 100, 130);
		Engine.RunSeconds(0.7f);
		Assert.Equal(Vector3.zero, Local("OptionsMenu"));
		Assert.Equal(200, sprite.width);
		Assert.Equal(80, sprite.height);

		// Play closes the options with IFade: the main menu leaves only when the 1 s rotation has ended.
		Tap("PlayButton");
		Engine.RunSeconds(0.7f);
		Assert.Equal(new Vector3(-1400, 0, 0), Local("OptionsMenu"));
		Assert.Equal(Vector3.zero, Local("MainMenuPanel"));
		Assert.InRange(go.transform.rotation.eulerAngles.z, 45, 85);
		Engine.RunSeconds(1);
		Near(90, go.transform.rotation.eulerAngles.z, 3);
		Assert.Equal(new Vector3(0, 1000, 0), Local("MainMenuPanel"));
		Assert.Equal(Vector3.zero, Local("ChapterMenu"));
		Assert.Equal(new Vector3(-450, 1230, 0), Local("GunMenuButton"));
		AssertNoErrors();
	}

	[Fact]
	public void Job23_Progress_SurvivesARestartOfTheProgram_ResetLevelsDataClears()
	{
		Play(1);
		Hold(KeyCode.RightArrow, 0.3f);
		GameSceneManager.Instance.EndLevel();
		MainManager.Instance.IsRated = true;
		MainManager.Instance.ControlsAlpha = 0.8f;
		var positions = MainManager.Instance.ButtonPositionsArr.ToArray();
		positions[0] = new Vector3(-400, -250, 0);
		MainManager.Instance.ButtonPositionsArr = positions;
		float time = MainManager.Instance.GetLevelTime(1);
		int score = MainManager.Instance.GetLevelScore(1);
		Assert.True(score > 0);

		Engine.Reset();
		PlayerPrefs.FilePath = PrefsFile;
		StartGame();
		var main = MainManager.Instance;
		Assert.True(main.IsLevelUnlocked(2));
		Assert.True(main.GetLevelTrophyState(1, (int)TrophyTypes.Time));
		Assert.True(main.GetLevelTrophyState(1, (int)TrophyTypes.Heart));
		Assert.False(main.GetLevelTrophyState(1, (int)TrophyTypes.Diamond));
		Assert.Equal(time, main.GetLevelTime(1));
		Assert.Equal(score, main.GetLevelScore(1));
		Assert.Equal(2, main.MainMenuFocusLevel);	// the level that EndLevel unlocked
		Assert.True(main.IsRated);
		Assert.Equal(0.8f, main.ControlsAlpha);
		Assert.Equal(new Vector3(-400, -250, 0), main.ButtonPositionsArr[0]);

		main.resetLevelsData();
		Engine.Reset();
		PlayerPrefs.FilePath = PrefsFile;
		StartGame();
		main = MainManager.Instance;
		Assert.True(main.IsLevelUnlocked(0));
		Assert.False(main.IsLevelUnlocked(2));
		Assert.False(main.GetLevelTrophyState(1, (int)TrophyTypes.Time));
		Assert.Equal(-1, main.GetLevelTime(1));
		Assert.Equal(0, main.GetLevelScore(1));
		Assert.Equal(0, main.MainMenuFocusLevel);
		Assert.Equal(-1, main.LastSeenStoryLevel);
		AssertNoErrors();
	}

	[Fact]
	public void Rule_MainCharacter_StopsAtBlocksLandsOnTopsAndRidesTheElevator()
	{
		Play(1, true);
		var elevator = Find("Elevator").transform;
		// Past the walker with a walnut, then against the block (x 2800, 64 wide): his side (24) touches it.
		Hold(KeyCode.RightArrow, 1.5f);
		Hold(KeyCode.X, 0.05f);
		Engine.SetKey(KeyCode.RightArrow, true);
		Engine.RunSeconds(3);
		Assert.Equal(2744, HeroPos.x);
		Assert.Equal(0, Hero.Speed.x);

		// Onto the block's top (-103, a unit over the wall), across it and down to the ground.
		Engine.SetKey(KeyCode.RightArrow, false);
		Engine.SetKey(KeyCode.Z, true);
		Engine.RunSeconds(0.2f);
		Engine.SetKey(KeyCode.RightArrow, true);
		Engine.RunSeconds(0.1f);
		Engine.SetKey(KeyCode.RightArrow, false);
		Engine.SetKey(KeyCode.Z, false);
		StepUntil(() => Hero.IsOnGround, 2);
		Assert.Equal(-103 + 48, HeroPos.y);
		Assert.InRange(HeroPos.x, 2745, 2767);	// his centre short of the wall: his feet ray would hit its side
		Engine.RunSeconds(0.5f);
		Assert.Equal(-55, HeroPos.y);
		Hold(KeyCode.RightArrow, 0.4f);
		StepUntil(() => Hero.IsOnGround && HeroPos.y < -100, 2);
		Assert.Equal(-152, HeroPos.y);

		// From the ledge onto the elevator (top -200) as it comes back: he lands on it and rides it over the pit.
		Engine.SetKey(KeyCode.RightArrow, true);
		StepUntil(() => HeroPos.x > 2940, 1);
		Engine.SetKey(KeyCode.RightArrow, false);
		float last = elevator.position.x;
		StepUntil(() => { bool back = elevator.position.x < last && elevator.position.x < 3200; last = elevator.position.x; return back; }, 8);
		Engine.SetKey(KeyCode.Z, true);
		Hold(KeyCode.RightArrow, 0.25f);
		StepUntil(() => Hero.IsOnGround, 2);
		Engine.SetKey(KeyCode.Z, false);
		Assert.Equal(elevator, Hero.transform.parent);
		Assert.Equal(-152, HeroPos.y);
		// He moves with it, along its turn at its left end (3080), until the pit's fish comes.
		float offset = HeroPos.x - elevator.position.x, x = HeroPos.x;
		Engine.RunSeconds(0.35f);
		Assert.True(elevator.position.x > 3090);
		Near(offset, HeroPos.x - elevator.position.x, 0.5f);
		Assert.NotEqual(x, HeroPos.x);
		Assert.Equal(-152, HeroPos.y, 2);

		// Over it with his feet below its top, he falls past it and keeps none of it: back on the ground by the
		// hole's safe point, a jump goes straight up.
		Hero.transform.position = new Vector3(elevator.position.x, -170, HeroPos.z);
		StepUntil(() => HeroPos.y < -260, 1);
		Hero.OnHoleEnter(Find("HoleSafePoint").transform);
		StepUntil(() => Hero.IsOnGround && HeroPos.x < 3000, 3);
		x = HeroPos.x;
		Hold(KeyCode.Z, 0.1f);
		StepUntil(() => Hero.IsOnGround, 2);
		Assert.Equal(x, HeroPos.x);
		AssertNoErrors();
	}

	[Fact]
	public void Rule_MainCharacter_JumpIsHigherHeldThanTapped()
	{
		Play(1);
		float ground = HeroPos.y;
		Engine.SetKey(KeyCode.Z, true);
		float held = Peak() - ground;
		Engine.SetKey(KeyCode.Z, false);
		Engine.RunSeconds(0.2f);
		Engine.SetKey(KeyCode.Z, true);
		Engine.Step();
		Engine.SetKey(KeyCode.Z, false);
		float tapped = Peak() - ground;
		Near(170, held, 10);	// 900² / (2 × 2400) less a frame's step
		Assert.InRange(tapped, 20, held / 2);
		AssertNoErrors();
	}

	[Fact]
	public void Rule_WaitManager_StaleGunWaitIsIgnoredAndWaitsStopWhilePaused()
	{
		Play(1, true);
		var gun = Find("Gun");
		Hold(KeyCode.X, 0.05f);
		Engine.RunSeconds(0.15f);
		Hold(KeyCode.X, 0.05f);
		Engine.RunSeconds(0.15f);	// the first shot's wait (0.3 s) has ended: stale, the gun stays
		Assert.True(gun.active);
		Hold(KeyCode.Escape, 0.05f);
		Engine.RunSeconds(1);
		Assert.True(gun.active);
		Tap("ResumeButton");
		Engine.RunSeconds(0.5f);
		Assert.False(gun.active);
		AssertNoErrors();
	}

	[Fact]
	public void Rule_SoundManager_EffectsOffGiveIdMinusOneThatCallsIgnore()
	{
		Play(1);
		Hold(KeyCode.RightArrow, 0.2f);
		Tap("PauseButton");
		Engine.RunSeconds(0.5f);
		Tap("PauseEffectsButton");
		Assert.True(Find("PauseEffectsCross").active);
		Tap("ResumeButton");
		Engine.RunSeconds(0.5f);
		// The jump and the landing pitch their sounds by id: -1 now, which SetSFXPitch must ignore.
		Hold(KeyCode.Z, 0.1f);
		StepUntil(() => Hero.IsOnGround, 2);
		Assert.DoesNotContain(SoundManager.Instance.gameObject.GetComponentsInChildren<AudioSource>(), s => !s.loop && s.isPlaying);
		AssertNoErrors();
	}
}
