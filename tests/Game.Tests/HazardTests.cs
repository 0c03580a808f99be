using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 11, 14, 19, 20 and 21 on the plain level 1 (example/LevelScenes.cs): ground top -200, hero start 1200,
// tutorial 1450, sound trigger 1700, enemy enabler 1900-2650, block 2800, pit 3000-3600, cannon 3900, gas leak
// 4300, blade ball 4700, falling rock 5050, stone enabler 5300-5400, spikes 5900, fish spots 6050 and 6150.
public class HazardTests : GameTest
{
	static MainCharacter Hero { get { return MainCharacter.Instance; } }
	static int Hearts { get { return LevelGUI.Instance.HeartsArr.Count(h => h.active); } }
	static int Score { get { return GameSceneManager.Instance.InGameScore; } }
	static string[] PopUps
	{
		get { return Engine.AllObjects.Where(g => g.name == "ScorePopUp(Clone)" && g.active).Select(g => g.GetComponent<TextMesh>().text).ToArray(); }
	}

	// Level 1 loaded and started by the first key.
	static void Play()
	{
		PlayLevel(1);
		Hold(KeyCode.RightArrow, 0.05f);
	}

	// Moves the hero at once by setting MainCharacter.Instance's transform position, then lets frames run.
	static void Put(float x, float y = -152, float seconds = 0.05f)
	{
		Hero.transform.position = new Vector3(x, y, Hero.transform.position.z);
		Engine.RunSeconds(seconds);
	}

	static Transform T(string name) { return Find(name).transform; }

	static void RunUntil(System.Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			Engine.Step();
		Assert.True(done(), "timed out");
	}

	[Fact]
	public void Job11_Enemies_StillUntilEnabled_StompKillsWithPopUpAndDoubledScore()
	{
		Play();
		Transform walker = T("WalkingEnemy"), flyer = T("FlyingEnemy");
		Engine.RunSeconds(1);
		// The walker snapped from y -100 onto the ground; neither moves before the hero comes near.
		Assert.Equal(new Vector3(2350, -168, 0), walker.position);
		Assert.Equal(new Vector3(2550, -60, 0), flyer.position);
		Put(1950, -152, 0.5f);
		Assert.InRange(walker.position.x, 2290, 2310);
		Assert.InRange(flyer.position.x, 2480, 2500);
		// Dropped onto the walker: the stomp kills it for its Score.
		Put(walker.position.x, 0);
		RunUntil(() => walker.GetComponent<Enemy>().IsDead, 1);
		Assert.Equal(100, Score);
		Assert.Contains("100", PopUps);
		// Still in the same jump, falling onto the flyer doubles it.
		RunUntil(() => Hero.Speed.y < 0, 1);
		Put(flyer.position.x, flyer.position.y + 90, 0);
		RunUntil(() => flyer.GetComponent<Enemy>().IsDead, 1);
		Assert.Equal(300, Score);
		Assert.Contains("2x100", PopUps);
		Assert.Equal(3, Hearts);
		AssertNoErrors();
	}

	[Fact]
	public void EnemyHitObject_ATouchFromTheSideOrBelowHurtsTheHero()
	{
		Play();
		Transform walker = T("WalkingEnemy"), flyer = T("FlyingEnemy");
		// Side: the walker walks into the standing hero; he loses a heart and is knocked back, away from it.
		Put(2150);
		RunUntil(() => Hearts == 2, 3);
		Assert.True(Hero.IsHurtJump);
		Assert.True(Hero.Speed.x < 0);
		// Out of the walker's way until the hurt is over (1.5 s).
		RunUntil(() => !Hero.IsHurtJump, 1);
		Put(2600, -152, 1.6f);
		// Below: jumping up into the flyer.
		Put(flyer.position.x + 30, -152, 0);
		Hold(KeyCode.Z, 0.3f);
		Assert.Equal(1, Hearts);
		Assert.True(Hero.Speed.x > 0);
		Assert.False(walker.GetComponent<Enemy>().IsDead || flyer.GetComponent<Enemy>().IsDead);
		Assert.Equal(0, Score);
		AssertNoErrors();
	}

	[Fact]
	public void Job11_FishEnemy_LeapsFromItsReseterAndBites_OnlyAFallingFishCanBeStomped()
	{
		Play();
		Transform fish = T("FishEnemy");
		var sprite = fish.GetComponent<PackedSprite>();
		Engine.RunSeconds(0.5f);
		Assert.Equal(24.3f, fish.position.y, 1);
		// At the pit's edge the fish wakes, falls (tipping over) to its reseter below the view and bites there.
		Put(2990, -152, 0.3f);
		Assert.True(fish.position.y < 0);
		Assert.Equal("fall", sprite.GetCurAnim().name);
		Assert.NotEqual(0f, fish.rotation.eulerAngles.z);
		RunUntil(() => sprite.GetCurAnim().name == "bite", 1);
		float bottom = fish.position.y;
		Assert.True(bottom < -330);
		// After FirstDelay (0.5 s) it leaps again from there.
		Engine.RunSeconds(0.4f);
		Assert.Equal(bottom, fish.position.y);
		RunUntil(() => fish.position.y > bottom + 100, 0.3f);
		// Dropped on it while it rises, the hero is hurt.
		Put(fish.position.x, fish.position.y + 90, 0.1f);
		Assert.Equal(2, Hearts);
		// Dropped on it as it falls, after the hurt, the hero kills it.
		Engine.RunSeconds(1.6f);
		RunUntil(() => sprite.GetCurAnim().name == "fall" && fish.position.y > -250, 3);
		Put(fish.position.x, fish.position.y + 90, 0.1f);
		Assert.True(fish.GetComponent<Enemy>().IsDead);
		Assert.Equal(100, Score);
		AssertNoErrors();
	}

	[Fact]
	public void WalkingEnemy_TurnsAtEdgesAndBlocks_AndResetsOnRestart()
	{
		Play();
		Transform walker = T("WalkingEnemy");
		// Woken with the hero on its left it walks left, and keeps on when he steps to its right (still inside).
		Put(1950);
		Put(2620);
		float minX = walker.position.x;
		for (int i = 0; i < 17 * 60; i++)
		{
			Engine.Step();
			minX = Mathf.Min(minX, walker.position.x);
		}
		// It turned where its leading corner passed the ground's left end (900).
		Assert.InRange(minX, 920, 930);
		Assert.True(walker.position.x > minX + 100);
		// A restart puts it back, still; woken with the hero on its right it walks to the block (2768) and turns.
		Restart();
		Assert.Equal(new Vector3(2350, -168, 0), walker.position);
		Hold(KeyCode.RightArrow, 0.05f);
		Put(2620);
		Put(1950);
		float maxX = walker.position.x;
		for (int i = 0; i < 5 * 60; i++)
		{
			Engine.Step();
			maxX = Mathf.Max(maxX, walker.position.x);
		}
		Assert.InRange(maxX, 2740, 2746);
		Assert.True(walker.position.x < maxX - 50);
		AssertNoErrors();
	}

	[Fact]
	public void FlyingEnemy_TurnsWithItsSpeedTowardsTheHero()
	{
		Play();
		Transform flyer = T("FlyingEnemy");
		var sprite = flyer.GetComponent<PackedSprite>();
		// Hero on its right: it faces right (a negative width) and flies right at its Speed.
		Put(2620, -152, 0.5f);
		Assert.Equal(2610, flyer.position.x, 0);
		Assert.True(sprite.width < 0);
		// Gone out of the enabler it stops; back in on its left, it turns and flies left.
		Put(1700, -152, 0.5f);
		float x = flyer.position.x;
		Engine.RunSeconds(0.5f);
		Assert.Equal(x, flyer.position.x);
		Put(1950, -152, 0.5f);
		Assert.Equal(x - 60, flyer.position.x, 0);
		Assert.True(sprite.width > 0);
		AssertNoErrors();
	}

	static bool Active(string name) { return Engine.AllObjects.Any(g => g.name == name && g.active); }

	[Fact]
	public void Job14_Hazards_CannonGasLeakAndBladeBallWorkWhileNear_AndResetOnRestart()
	{
		Play();
		Transform blade = T("BladeBall"), pivot = T("CannonPivot");
		Collider gas = T("GasLeakHit").GetComponent<Collider>();
		var gasParticle = T("GasLeakParticle").GetComponent<ParticleSystem>();
		Engine.RunSeconds(1);
		Assert.Equal(0f, blade.localPosition.y);
		Assert.False(gas.enabled || gasParticle.isPlaying || Active("Cannonball(Clone)"));
		// Near them: the blade ball rises and falls, the cannon aims at the hero and fires, the gas leaks in turn.
		Put(4100);
		RunUntil(() => Active("Cannonball(Clone)"), 3);
		Assert.Equal(360 + (3900 - Hero.transform.position.x) * 0.04f, pivot.rotation.eulerAngles.z, 1);
		var ball = Engine.AllObjects.First(g => g.name == "Cannonball(Clone)" && g.active).transform;
		float x = ball.position.x;
		RunUntil(() => blade.localPosition.y > 200, 3);
		Assert.True(ball.position.x > x);
		RunUntil(() => gas.enabled && Active("Cannonball(Clone)"), 4);
		Assert.True(gasParticle.isPlaying && blade.localPosition.y > 0);
		Restart();
		Assert.Equal(0f, blade.localPosition.y);
		Assert.False(gas.enabled || gasParticle.isPlaying || Active("Cannonball(Clone)"));
		Engine.RunSeconds(0.5f);
		Assert.Equal(0f, blade.localPosition.y);
		AssertNoErrors();
	}

	static AudioSource Source(int sfx)
	{
		return SoundManager.Instance.gameObject.GetComponentsInChildren<AudioSource>().FirstOrDefault(a => a.isPlaying && a.clip.name == "sfx" + sfx);
	}

	static bool Sounding(int sfx) { return Source(sfx) != null; }

	[Fact]
	public void BurningStone_WakesAtThePit_LeapsFromItsReseter_AndResetsOnRestart()
	{
		Play();
		Transform stone = T("BurningStone");
		var fire = T("BurningStoneFire").GetComponent<ParticleSystem>();
		Engine.RunSeconds(0.5f);
		Vector3 start = stone.position;
		Assert.False(fire.isPlaying);
		// Woken it burns and drops straight down to its reseter; FirstDelay (0.8 s) later it leaps up again.
		Put(2990);
		RunUntil(() => !stone.GetComponent<Collider>().enabled, 1);
		Assert.True(fire.isPlaying && stone.position.y < -350);
		Engine.RunSeconds(0.7f);
		Assert.True(stone.position.y < -350);
		Engine.RunSeconds(0.5f);
		Assert.True(stone.position.y > -150);
		Assert.Equal(start.x, stone.position.x);
		Restart();
		Assert.Equal(start, stone.position);
		Assert.False(fire.isPlaying);
		AssertNoErrors();
	}

	[Fact]
	public void FallingObject_ShakesThenFallsOnTheHero_FadesBackIn_AndResetsOnRestart()
	{
		Play();
		Transform rock = T("FallingRock");
		var sprite = rock.GetComponent<PackedSprite>();
		Put(5050, -152, 0.3f);
		Assert.Equal(240, rock.position.y);
		Assert.NotEqual(5050, rock.position.x);
		// After ShakeDuration it falls, hurts the hero under it and breaks on the ground.
		RunUntil(() => Hearts == 2, 1);
		RunUntil(() => rock.position.y == 240, 1);
		Assert.True(T("FallingRockJungle(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(new Vector3(5050, 240, 0), rock.position);
		Assert.True(sprite.color.a < 0.1f);
		Engine.RunSeconds(0.6f);
		Assert.Equal(1, sprite.color.a);
		// Restarted mid-fall it is back in place, whole.
		Put(5050, -152, 0.8f);
		Assert.True(rock.position.y < 200);
		Restart();
		Assert.Equal(new Vector3(5050, 240, 0), rock.position);
		Assert.Equal(Color.white, sprite.color);
		Engine.RunSeconds(0.5f);
		Assert.Equal(240, rock.position.y);
		AssertNoErrors();
	}

	[Fact]
	public void Stone_FallsIntoViewBouncesAndShakesTheCamera_AndResetsOnRestart()
	{
		Play();
		GameObject stone = Find("Stone");
		Assert.False(stone.active);
		// In the stone enabler it appears over the view's top, falls, rolls left and bounces, shaking the camera.
		Engine.RunSeconds(0.2f);
		Put(5350, -152, 1 / 60f);
		Assert.True(stone.active);
		Assert.InRange(stone.transform.position.y, 398, 400);
		Assert.InRange(stone.transform.position.x, 5595, 5600);
		float minY = 400, shake = 0;
		for (int i = 0; i < 180; i++)
		{
			Engine.Step();
			minY = Mathf.Min(minY, stone.transform.position.y);
			shake = Mathf.Max(shake, Mathf.Abs(Camera.main.transform.position.y));
		}
		Assert.InRange(minY, -125, -115);
		Assert.True(stone.transform.position.y > minY && stone.transform.position.x < 5160);
		Assert.True(shake > 1);
		// Restarted it is hidden, and its enabler fires again.
		Restart();
		Assert.False(stone.active);
		Put(5350, -152, 1 / 60f);
		Assert.True(stone.active);
		Assert.InRange(stone.transform.position.y, 398, 400);
		AssertNoErrors();
	}

	[Fact]
	public void DragonFireBall_BouncesAndFadesThenFreesItself_AndIsFreedOnRestart()
	{
		Play();
		// Nothing in the layout throws one: it is readied from its pool as its caller would.
		var pool = GameSceneManager.Instance.DragonFireBallCavePool;
		Transform ball = pool.Ready(new Vector3(1300, 0, 0), true).transform;
		var particle = ball.GetComponent<ParticleSystem>();
		Assert.True(particle.isPlaying && Sounding(41));
		float minY = 0, y = 0;
		bool fell = false, bounced = false;
		for (int i = 0; i < 90; i++)
		{
			Engine.Step();
			fell |= ball.position.y < y;
			bounced |= fell && ball.position.y > y;
			y = ball.position.y;
			minY = Mathf.Min(minY, y);
		}
		// It bounced on the ground (top -200, half height 40) and went right at its Speed.
		Assert.InRange(minY, -160, -150);
		Assert.True(bounced);
		Assert.Equal(1600, ball.position.x, 0);
		Assert.Equal(0.25f, particle.startColor.a, 2);
		RunUntil(() => !ball.gameObject.active, 1.5f);
		Assert.False(Sounding(41));
		// One in flight is freed on a restart, its sound stopped.
		Assert.Same(ball, pool.Ready(new Vector3(1300, 0, 0), false).transform);
		Restart();
		Assert.False(ball.gameObject.active || Sounding(41));
		AssertNoErrors();
	}

	[Fact]
	public void ObstacleHitObject_HurtsFromAboveToo_AndNeverDies()
	{
		Play();
		// Dropped onto the spikes: no stomp, a hurt.
		Put(5900, -100, 0.2f);
		Assert.Equal(2, Hearts);
		Assert.True(Hero.IsHurtJump);
		Assert.Equal(0, Hero.KillJumpCount);
		Assert.Equal(0, Score);
		Assert.True(Find("Spikes").active);
		AssertNoErrors();
	}

	[Fact]
	public void Job19_TutorialEnabler_BoardGrowsInWhileTheHeroIsInside_ShrinksOut_AndResetsOnRestart()
	{
		Play();
		Transform board = T("TutorialBoard"), colored = T("TutorialBoardColored");
		Assert.Equal(Vector3.zero, board.localScale);
		Assert.Equal(new Vector3(0, 0, -1), board.localPosition);
		Put(1450, -152, 0.25f);
		Assert.InRange(board.localScale.x, 0.3f, 0.7f);
		Assert.InRange(board.localPosition.y, 50, 130);
		Engine.RunSeconds(0.3f);
		Assert.Equal(Vector3.one, board.localScale);
		Assert.Equal(Vector3.one, colored.localScale);
		Assert.Equal(new Vector3(0, 180, -1), board.localPosition);
		Put(1200, -152, 0.6f);
		Assert.Equal(Vector3.zero, board.localScale);
		Assert.Equal(Vector3.zero, colored.localScale);
		Assert.Equal(new Vector3(0, 0, -1), board.localPosition);
		// A restart hides it at once.
		Put(1450, -152, 0.6f);
		Restart();
		Assert.Equal(Vector3.zero, board.localScale);
		Assert.Equal(new Vector3(0, 0, -1), board.localPosition);
		AssertNoErrors();
	}

	[Fact]
	public void Job20_SFX_Enabler_PlaysOnEnter_StopsOnlyTheDynamicSoundOnExit()
	{
		Play();
		var sfx = Find("SFX_Enabler").GetComponent<SFX_Enabler>();
		SoundManager.Instance.SFXClipsArr[24] = new AudioClip("sfx24", 1);	// longer than the walk
		// Static stereo, before the first exit: panned from the trigger's x once, left playing on exit.
		sfx.StaticStereo = true;
		Put(1640, -152, 1 / 60f);
		float pan = Source(24).pan;
		Assert.True(pan > 0.05f);
		Put(1500, -152, 0.2f);
		Assert.Equal(pan, Source(24).pan);
		Engine.RunSeconds(1);
		// Dynamic stereo (the layout's): it follows the trigger and stops when the hero leaves.
		sfx.StaticStereo = false;
		Put(1640, -152, 1 / 60f);
		Assert.True(Sounding(24));
		Put(1500, -152, 1 / 60f);
		Assert.False(Sounding(24));
		// Mono: not panned.
		sfx.DynamicStereo = false;
		sfx.Mono = true;
		Put(1640, -152, 1 / 60f);
		Assert.Equal(0, Source(24).pan);
		AssertNoErrors();
	}

	[Fact]
	public void Job21_FishPlaceHolder_TakesAFishWhenTheCloseAreaOrViewReachesIt_FreesItOutOfView()
	{
		Play();
		Assert.False(Active("JungleFish0(Clone)") || Active("SharedFish0(Clone)"));
		// The hero's close area reaches the back scene's spot (6050), not yet the shared one (6150).
		Put(5250, -152, 0.1f);
		Assert.Equal(new Vector3(6050, 100, 5), Engine.AllObjects.Single(g => g.name == "JungleFish0(Clone)" && g.active).transform.position);
		Assert.False(Active("SharedFish0(Clone)"));
		// The view reaches both; ShareScene's pool gives the shared one.
		Put(5900, -152, 0.1f);
		Assert.Equal(new Vector3(6150, 100, 5), Engine.AllObjects.Single(g => g.name == "SharedFish0(Clone)" && g.active).transform.position);
		Assert.Single(Engine.AllObjects, g => g.name == "JungleFish0(Clone)" && g.active);
		Put(4000, -152, 0.1f);
		Assert.False(Active("JungleFish0(Clone)") || Active("SharedFish0(Clone)"));
		AssertNoErrors();
	}
}
