using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Level end (job 15), the three bosses (16 to 18) and the decorations (24).
public class BossTests : GameTest
{
	static int Number(string digits, int count)
	{
		int n = 0;
		for (int i = count - 1; i >= 0; i--)
			n = n * 10 + Find(digits + i).GetComponent<PackedSprite>().GetCurAnim().GetCurPosition();
		return n;
	}

	static bool WinMenuShown()
	{
		return Find("WinMenu").transform.localPosition.y < 100;
	}

	static float BarWidth()
	{
		return Find("BossLifeBar").GetComponent<PackedSprite>().width;
	}

	static void AssertBarFull()
	{
		Assert.True(Find("BossLifeBar").active, "the boss life bar is hidden");
		Assert.Equal(300, BarWidth());
	}

	static readonly string[] WormClips = "abcdefghijklmn".Select(c => "WormMove_" + c).ToArray();

	// The head's move clips started in that many seconds: another clip, or one again from its start.
	static int HeadMoveStarts(Animation head, float seconds)
	{
		int starts = 0;
		AnimationState last = null;
		float lastTime = 0;
		for (int i = 0; i < seconds * 60; i++)
		{
			Engine.Step();
			AnimationState playing = WormClips.Select(c => head[c]).FirstOrDefault(c => c.enabled);
			if (playing != null && (playing != last || playing.time < lastTime))
				starts++;
			last = playing;
			lastTime = playing == null ? 0 : playing.time;
		}
		return starts;
	}

	// Next (6/6): the first tap ends the count, the second closes the menu and restarts.
	static void NextTwice()
	{
		Engine.RunSeconds(0.5f);
		Tap("NextButton");
		Tap("NextButton");
		Engine.RunSeconds(1.5f);
	}

	static void Keys(bool left, bool right, bool jump)
	{
		Engine.SetKey(KeyCode.LeftArrow, left);
		Engine.SetKey(KeyCode.RightArrow, right);
		Engine.SetKey(KeyCode.Z, jump);
	}

	// The level, with a change to its layout as soon as it is built.
	static void PlayLevelWith(int level, System.Action change)
	{
		System.Action<string> changeLevel = name =>
		{
			if (name == level.ToString())
				change();
		};
		Engine.SceneLoaded += changeLevel;
		try
		{
			PlayLevel(level);
		}
		finally
		{
			Engine.SceneLoaded -= changeLevel;
		}
	}

	static void SavePuzzles(params int[] levels)
	{
		foreach (int level in levels)
			PlayerPrefs.SetInt(level + "p", 1);
	}

	[Fact]
	public void Job15_LevelEnd_CountsShowOnTheHudAndEndLevelSavesUnlocksAndShowsTheWinMenu()
	{
		PlayLevel(1);
		Hold(KeyCode.LeftArrow, 0.1f);
		var game = GameSceneManager.Instance;
		game.AddCoinsCount(Vector3.zero);
		game.AddCoinsCount(Vector3.zero);
		game.GotDiamond(true, Vector3.zero);
		game.GotPuzzle(true, Vector3.zero);
		Assert.Equal(2, Number("Coins", 3));
		Assert.True(Find("DiamondIcon").active);
		Assert.True(Find("PuzzleIcon").active);
		Engine.RunSeconds(2);

		game.EndLevel();
		var main = MainManager.Instance;
		Assert.True(main.GetLevelTrophyState(1, 0));	// under the trophy time
		Assert.False(main.GetLevelTrophyState(1, 1));	// the level has no coins to collect
		Assert.True(main.GetLevelTrophyState(1, 3));
		Assert.True(main.GetLevelTrophyState(1, 4));
		Assert.Equal(game.EndTime, main.GetLevelTime(1));
		Assert.True(main.IsLevelUnlocked(2));
		Assert.False(main.IsLevelUnlocked(3));
		Engine.RunSeconds(0.5f);
		Assert.True(WinMenuShown());
		Assert.True(Number("WinScore", 6) < main.GetLevelScore(1));

		Tap("NextButton");
		Assert.Equal(main.GetLevelScore(1), Number("WinScore", 6));
		Assert.True(WinMenuShown());
		Tap("NextButton");
		Engine.RunSeconds(1.5f);
		Assert.False(WinMenuShown());
		Assert.True(game.GameTime < 1.5f);
		Assert.Equal(0, Number("Coins", 3));
		Assert.False(Find("DiamondIcon").active);
		AssertNoErrors();
	}

	[Fact]
	public void Rules_EndLevel_ScoreIsTimeLeftTimesEveryTrophyAndBestsAreKept()
	{
		PlayerPrefs.SetInt("1d", 1);	// the diamond of an earlier run
		PlayLevel(1);
		Hold(KeyCode.LeftArrow, 0.1f);
		Engine.RunSeconds(3);
		var game = GameSceneManager.Instance;
		var main = MainManager.Instance;
		game.EndLevel();
		int trophies = Enumerable.Range(0, 5).Count(i => main.GetLevelTrophyState(1, i));
		Assert.True(main.GetLevelTrophyState(1, 0) && main.GetLevelTrophyState(1, 3));
		int score = (120 - game.EndTimeInt) * 10 * (1 + trophies);
		Assert.Equal(score, main.GetLevelScore(1));
		float best = main.GetLevelTime(1);
		Assert.Equal(game.EndTime, best);

		NextTwice();
		Engine.RunSeconds(8);
		game.EndLevel();
		Engine.RunSeconds(0.2f);
		Assert.Equal(best, main.GetLevelTime(1));
		Assert.Equal(score, main.GetLevelScore(1));
		Assert.False(Find("WinBestTime").active);
		Assert.False(Find("WinBestScore").active);
		AssertNoErrors();
	}

	[Fact]
	public void Rules_EndLevel_PuzzlesOfTheChapterUnlockTheBonusAndThisLevelsPuzzleTheGun()
	{
		// Levels 9 and 10 lie outside the chapter's counted range 1 to 8.
		SavePuzzles(1, 2, 5, 9, 10, 13, 14, 25);
		PlayLevel(3);
		Hold(KeyCode.LeftArrow, 0.1f);
		var main = MainManager.Instance;
		GameSceneManager.Instance.EndLevel();
		Assert.False(main.IsLevelUnlocked(11));	// 3 puzzles in range
		Assert.False(PurchaseManager.Instance.GunUnlocked);	// six found, but not this level's

		NextTwice();
		GameSceneManager.Instance.GotPuzzle(true, Vector3.zero);
		GameSceneManager.Instance.EndLevel();
		Assert.True(main.IsLevelUnlocked(11));
		Assert.True(main.IsBonusUnlocked);
		Assert.True(PurchaseManager.Instance.GunUnlocked);
		Assert.True(main.IsGunUnlockedByPuzzles);
		AssertNoErrors();
	}

	// The hero waits at the left wall; when the boss stops at the right, he runs under the middle icicle (its enabler)
	// and back, so the icicle falls as the boss passes under it.
	[Fact]
	public void Job16_EmperorBoss_FixedCameraActionsIciclesHurtDeathAndRestart()
	{
		PlayLevel(22);
		AssertBarFull();
		var boss = Find("EmperorBoss");
		var spr = boss.GetComponent<PackedSprite>();
		var hero = MainCharacter.Instance.transform;
		Vector3 start = boss.transform.position;
		Hold(KeyCode.LeftArrow, 1);
		Assert.Equal(start, boss.transform.position);	// not enabled yet
		Assert.Equal(1568, Camera.main.transform.position.x, 1);
		Assert.Equal(320, Camera.main.orthographicSize, 1);

		Hold(KeyCode.RightArrow, 0.4f);
		Keys(true, false, false);
		var anims = new List<string>();
		var bars = new HashSet<float>();
		float lowestIcicle = 280;
		int mode = 0;
		for (int i = 0; i < 60 * 40 && !WinMenuShown(); i++)
		{
			string anim = spr.GetCurAnim().name;
			if (anims.Count == 0 || anims[anims.Count - 1] != anim)
			{
				anims.Add(anim);
				if (mode == 0 && anim == "idle" && boss.transform.position.x > 1800)
				{
					mode = 1;
					Keys(false, true, false);
				}
			}
			if (mode == 1 && hero.position.x > 1494)
			{
				mode = 2;
				Keys(true, false, false);
			}
			if (mode == 2 && hero.position.x < 1080)
			{
				mode = 0;
				Keys(false, false, false);
			}
			bars.Add(BarWidth());
			for (int k = 0; k < 3; k++)
				lowestIcicle = Mathf.Min(lowestIcicle, Mathf.Min(Find("RightIcicle" + k).transform.position.y, Find("LeftIcicle" + k).transform.position.y));
			Assert.InRange(Camera.main.transform.position.x, 1568 - 16, 1568 + 16);	// fixed, but for the landing shakes
			Engine.Step();
		}
		Keys(false, false, false);
		Assert.True(WinMenuShown());
		Assert.False(MainCharacter.Instance.IsDead);
		Assert.Equal(new float[] { 300, 200, 100, 0 }, bars.OrderByDescending(b => b));
		// Run, and after a hit the hammer jump; at one life the slide and its brake.
		string chain = string.Join(",", anims);
		Assert.Contains("idle,run,idle", chain);
		Assert.Contains("idle,readyToJump,jump,hammer,finishJump,idle", chain);
		Assert.Contains("readyToJump,slide,brake,idle", chain);
		Assert.True(lowestIcicle < 0, "no icicle fell");

		NextTwice();
		Assert.Equal(start, boss.transform.position);
		Assert.Equal("idle", spr.GetCurAnim().name);
		Assert.Equal(160, spr.width);
		Assert.Equal(300, BarWidth());
		Engine.RunSeconds(3);
		Assert.Equal(start, boss.transform.position);	// the battle waits for the enabler again
		AssertNoErrors();
	}

	// Two lives: an obstacle put on him as he runs, then as he comes down from the hammer jump that follows, kills him
	// in the air; he lands, brakes and the level ends.
	[Fact]
	public void EmperorBoss_KilledInTheAirLandsBrakesAndEndsTheLevel()
	{
		PlayLevelWith(22, () => Engine.Find("EmperorBoss").GetComponent<EmperorBoss>().MaxLife = 2);
		var boss = Find("EmperorBoss");
		var spr = boss.GetComponent<PackedSprite>();
		var icicle = Find("MiddleIcicle0").transform;
		Vector3 away = icicle.position;
		Hold(KeyCode.RightArrow, 0.6f);
		Engine.SetKey(KeyCode.LeftArrow, true);
		foreach (string anim in new[] { "run", "hammer" })
		{
			for (int i = 0; i < 60 * 10 && spr.GetCurAnim().name != anim; i++)
				Engine.Step();
			icicle.position = boss.transform.position;
			Engine.Step();
			icicle.position = away;
		}
		Assert.True(boss.GetComponent<EmperorBoss>().IsDead);
		for (int i = 0; i < 60 * 5 && !WinMenuShown(); i++)
			Engine.Step();
		Engine.SetKey(KeyCode.LeftArrow, false);
		Assert.True(WinMenuShown());
		Assert.Equal(-136, boss.transform.position.y, 1);	// on the ground
		AssertNoErrors();
	}

	// The hero waits left of the worm; when its tail comes up nearest him, he jumps onto it and walks back.
	[Fact]
	public void Job17_WormBoss_PartsMoveInTurnTailStompsHurtItAndItsDeathEndsTheLevel()
	{
		PlayLevel(34);
		var worm = WormScene.Instance.MyWormBoss;
		var hero = MainCharacter.Instance.transform;
		var parts = worm.PartsArr.Select(p => p.transform).ToArray();
		var head = worm.PartsArr[0].MyAnimation;
		AssertBarFull();
		Hold(KeyCode.LeftArrow, 0.3f);
		// A restart mid-fight leaves one chain of actions: as many moves in the ten seconds after it as after the load.
		int fresh = HeadMoveStarts(head, 6.7f);
		Restart();
		Hold(KeyCode.LeftArrow, 0.3f);
		Assert.Equal(fresh, HeadMoveStarts(head, 9.7f));
		Restart();
		Hold(KeyCode.LeftArrow, 0.3f);
		var placed = new int[parts.Length];
		var clips = new List<string>();
		int mode = 0, stomps = 0;
		string lastClip = null;
		for (int i = 0; i < 60 * 30 && !WinMenuShown(); i++)
		{
			for (int p = 0; p < parts.Length; p++)
				if (placed[p] == 0 && parts[p].position.x > 0)
					placed[p] = i;
			string clip = WormClips.FirstOrDefault(c => head[c].enabled);
			if (clip != null && clip != lastClip)
				clips.Add(lastClip = clip);
			var mc = MainCharacter.Instance;
			if (mode == 0 && !worm.IsHurt && Mathf.Abs(parts[3].position.x - 1290) < 1 && parts[0].position.x == 1650 && mc.IsOnGround)
			{
				mode = 1;
				Keys(false, true, true);
			}
			if (mode == 1 && hero.position.x > 1270)
			{
				mode = 2;
				Keys(false, false, false);
			}
			if (mode == 2 && worm.IsHurt && clips.Count > 0)
			{
				stomps++;
				clips.Add("stomp");
				mode = 3;
				Assert.Equal(300 - 100 * stomps, BarWidth());
				Assert.False(worm.PartsArr[0].IsActive);
			}
			if (mode >= 2 && mc.IsOnGround)
				Keys(true, false, false);
			if (mode >= 2 && hero.position.x < 1150 && mc.IsOnGround)
			{
				mode = 0;
				Keys(false, false, false);
			}
			Engine.Step();
		}
		// Head first, then each part PartsTimeOffset (0.2 s) later, at the start place of move 1.
		Assert.All(placed.Skip(1).Zip(placed, (b, a) => b - a), frames => Assert.InRange(frames, 11, 13));
		Assert.Equal("WormMove_a", clips[0]);
		Assert.True(WinMenuShown());
		Assert.Equal(3, stomps);
		Assert.Equal(0, BarWidth());
		// A hurt worm, the hero on the left, goes angry: moves c then d.
		Assert.Equal("WormMove_c", clips[clips.IndexOf("stomp") + 1]);
		Assert.Equal("WormMove_d", clips[clips.IndexOf("stomp") + 2]);
		AssertNoErrors();
	}

	// The hero jumps and double-jumps toward the witch and falls onto her.
	[Fact]
	public void Job18_WitchBoss_FliesFiresHomingMagicAStompHurtsAndHerDeathEndsTheLevel()
	{
		// One life, a shorter fight: the first stomp kills her.
		PlayLevelWith(10, () => Engine.Find("WitchBoss").GetComponent<WitchBoss>().MaxLife = 1);
		AssertBarFull();
		var witch = WitchScene.Instance.MyWitchBoss;
		var w = witch.transform;
		var magic = witch.MyWitchMagic.transform;
		var hero = MainCharacter.Instance.transform;
		Hold(KeyCode.LeftArrow, 0.25f);
		var stops = new HashSet<float>();
		bool fired = false, closer = false, hurt = false;
		int mode = 0;
		for (int i = 0; i < 60 * 15 && !WinMenuShown(); i++)
		{
			var mc = MainCharacter.Instance;
			float dx = w.position.x - hero.position.x;
			if (witch.Speed == Vector3.zero)
				stops.Add((float)System.Math.Round(w.position.x));
			if (!fired && magic.GetComponent<Collider>().enabled)
			{
				fired = true;
				Vector3 from = magic.position, toHero = hero.position - from;
				Engine.Step();
				Vector3 moved = magic.position - from;
				closer = moved.x * toHero.x + moved.y * toHero.y > 0;
			}
			if (mode == 0 && mc.IsOnGround && Mathf.Abs(dx) < 300)
			{
				mode = 1;
				Engine.SetKey(KeyCode.Z, true);
			}
			else if (mode == 1 && !mc.IsOnGround && mc.Speed.y < 50)
			{
				mode = 2;
				Engine.SetKey(KeyCode.Z, false);
			}
			else if (mode == 2)
			{
				mode = 3;
				Engine.SetKey(KeyCode.Z, true);
			}
			else if (mode == 3 && mc.IsOnGround)
				mode = 0;
			Keys(mode > 0 && dx < -10, mode > 0 && dx > 10, mode == 1 || mode == 3);
			Engine.Step();
			if (!hurt && witch.IsDead)
			{
				hurt = true;
				Assert.False(witch.IsActive);
				Assert.False(witch.GetComponent<WitchHitObject>().IsActive);
				Assert.Equal(0, BarWidth());
				Assert.True(mc.Speed.y > 0);	// the stomp bounces the hero
			}
		}
		Keys(false, false, false);
		Assert.Contains(1300f, stops);
		Assert.True(fired && closer, "the magic did not home in on the hero");
		Assert.True(hurt);
		Assert.True(WinMenuShown());
		Assert.True(MainManager.Instance.IsLevelUnlocked(12));	// the chapter's story
		// A plain level after a boss level shows no bar.
		MainManager.Instance.LoadScene("1");
		Engine.RunSeconds(3);
		Assert.False(Find("BossLifeBar").active);
		AssertNoErrors();
	}

	// Her magic keeps following for a particle lifetime after it ends; with a lifetime longer than the wait before her
	// next shot, that wait does not stop the next shot, which flies its whole time (3 s).
	[Fact]
	public void WitchMagic_AnEarlierShotsWaitDoesNotStopTheNextShot()
	{
		PlayLevelWith(10, () => Engine.Find("WitchMagic").GetComponent<ParticleSystem>().startLifetime = 2);
		var magic = WitchScene.Instance.MyWitchBoss.MyWitchMagic;
		var collider = magic.GetComponent<Collider>();
		Hold(KeyCode.LeftArrow, 0.25f);
		for (int shots = 0, i = 0; shots < 2; i++)
		{
			Assert.True(i < 60 * 12, "no second shot");
			bool flying = collider.enabled;
			Engine.Step();
			if (!flying && collider.enabled)
				shots++;
		}
		Vector3 at = magic.transform.position;
		Engine.RunSeconds(2.5f);
		Assert.True(magic.enabled && collider.enabled);
		Assert.NotEqual(at, magic.transform.position);
		AssertNoErrors();
	}

	[Fact]
	public void Job24_Decorations_PumpkinFadesSunSpinsPerspectiveCameraSorts()
	{
		StartGame();
		Assert.Equal(TransparencySortMode.Orthographic, Find("PerspectiveCamera").GetComponent<Camera>().transparencySortMode);
		PlayLevel(1);
		var pumpkin = Find("Pumpkin").GetComponent<PackedSprite>();
		var sun = Find("Sun").transform;
		float angle = sun.rotation.eulerAngles.z, low = 1, high = 0;
		for (int i = 0; i < 150; i++)
		{
			Engine.Step();
			low = Mathf.Min(low, pumpkin.color.a);
			high = Mathf.Max(high, pumpkin.color.a);
		}
		Assert.True(low < 0.05f && high > 0.95f, "the pumpkin did not fade out and in");
		Assert.Equal((angle + 112.5f) % 360, sun.rotation.eulerAngles.z, 0);
		AssertNoErrors();
	}
}
