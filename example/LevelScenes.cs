/*
 * Registers each level-related scene name with Engine, each paired with a builder that lays the
 * scene out in code when it loads. Level takes the chapter's background from the number and picks
 * a boss layout or the plain one. Every level layout starts with Game and then places platforms,
 * enemies and obstacles with the LevelPrefabs helpers. The back scenes and ShareScene each hold a
 * pool of background fish, and the story scenes build a camera, panels and the skip button that
 * carries the story component.
 */
using System.Collections.Generic;
using UnityEngine;
using static Build;

// The level scenes: the three back scenes, ShareScene, the two story scenes, the three boss levels and the plain
// level that every other number shares. World units are screen pixels (a camera of orthographic size 320 shows
// 1136 x 640); levels start at x 1000, away from the GUI camera at the origin.
public static partial class LevelScenes
{
	/// <summary>
	/// These are the layer ids Box gives to platforms, blocks, enemies and the hero; Game turns the
	/// first three into masks.
	/// </summary>
	public const int PlatformLayerId = 8, BlockLayerId = 9, EnemyLayerId = 10, HeroLayerId = 11;
	// The last plain level of each chapter fights its chapter's boss: jungle, ice, cave.
	public const int WitchLevel = 10, EmperorLevel = 22, WormLevel = 34;
	public const float GroundTop = -200, DownRestrict = -320, LevelLeft = 1000, ArenaWidth = 1136;
	/// <summary>
	/// Story scenes are laid out 3000 below the origin, far from the GUI camera there.
	/// </summary>
	static readonly Vector3 StoryOrigin = new Vector3(0, -3000, 0);
	static readonly string[] BackNames = { "Jungle-Back", "Ice-Back", "Cave-Back" };

	public static void Register()
	{
		for (int i = 0; i < BackNames.Length; i++)
		{
			int back = i;
			// The copy gives each lambda its own index; capturing i would leave every back scene
			// with the loop's final value 3, past the end of BackNames.
			Engine.RegisterScene(BackNames[back], () => BackScene(back));
		}
		Engine.RegisterScene("ShareScene", ShareSceneLayout);
		Engine.RegisterScene("0", () => Story<StorySceneBegining>(1, 5, 7));
		Engine.RegisterScene("12", () => Story<StorySceneChapter1>(2, 5, 5, 6));
		// With 3 chapters of 12 this registers "1" to "35". "12" is skipped because it is the
		// chapter-one story registered above.
		for (int i = 1; i < LogoScene.Chapters * LogoScene.LevelsInChapter; i++)
		{
			int id = i;
			if (id != 12)
				Engine.RegisterScene(id.ToString(), () => Level(id));
		}
	}

	static void Level(int id)
	{
		// The chapter is id / 12: 10 gives 0, 22 gives 1, and 34 and 35 give 2.
		var back = (BackScnenNames)(id / LogoScene.LevelsInChapter);
		switch (id)
		{
			case WitchLevel: WitchLevelLayout(back); break;
			case EmperorLevel: EmperorLevelLayout(back); break;
			case WormLevel: WormLevelLayout(back); break;
			default: PlainLevel(back); break;
		}
	}

	#region Plain level

	// Left to right: tutorial, sound trigger, enemies, block, the pit (elevator, fish, burning stone), cannon, gas
	// leak, blade ball, falling rock, stone, spikes, background fish.
	static void PlainLevel(BackScnenNames back)
	{
		// The right bound is 6400 and the music is 3, 4 or 5 by chapter, with story level id -2,
		// trophy time 40 and maximum time 120.
		Game(back, 6400, 3 + (int)back, -2, 40, 120);
		Platform("Ground1", 900, 3000, GroundTop);
		// The ground stops at 3000 and starts again at 3600, leaving a pit 600 wide.
		Platform("Ground2", 3600, 6500, GroundTop);

		// Decorations behind the start: a pumpkin that fades in and out, a sun that spins.
		Comp<Pumpkin>(Sprite(Obj("Pumpkin", null, new Vector3(1100, -160, 5)), 48, 48).gameObject).FadeDuration = 1;
		// Sprite returns the PackedSprite, so .gameObject leads back to the object for the next
		// component.
		Comp<RotateBy>(Sprite(Obj("Sun", null, new Vector3(1300, 200, 5)), 96, 96).gameObject).Speed = 45;

		var tutorial = Obj("Tutorial", null, new Vector3(1450, -100, 0));
		var tutorialEnabler = Obj("TutorialEnabler", tutorial.transform);
		Box(tutorialEnabler, new Vector3(200, 400, 10));
		// The board hangs 180 above the tutorial, at world y 80, and the coloured copy sits one
		// more unit in front of it.
		var board = Obj("TutorialBoard", tutorial.transform, new Vector3(0, 180, -1));
		Sprite(board, 320, 120);
		Text(board, "Arrows run, Z jumps, X throws");
		var colored = Obj("TutorialBoardColored", board.transform, new Vector3(0, 0, -1));
		Sprite(colored, 320, 120);
		var tutorialComp = Comp<TutorialEnabler>(tutorialEnabler);
		tutorialComp.TutorailTextMeshEffect = Comp<Effect>(board);
		tutorialComp.ColoredTextMeshEffect = Comp<Effect>(colored);
		tutorialComp.FadeDuration = 0.5f;

		var sfxGo = Obj("SFX_Enabler", null, new Vector3(1700, -100, 0));
		Box(sfxGo, new Vector3(100, 400, 10));
		var sfx = Comp<SFX_Enabler>(sfxGo);
		sfx.SFX_Id = 24;
		sfx.StaticStereo = false;
		sfx.DynamicStereo = true;
		// Through chained assignment, the one hero tag serves as both the enable and the disable
		// tag.
		sfx.EnableTag = sfx.DisableTag = Tags.MainCharacter;

		var walker = EnemyAt<WalkingEnemy>("WalkingEnemy", null, new Vector3(2350, -100, 0), 48, 64, 100, Anim("walk", 4, 8, true), Anim("die", 1, 1, false));
		var flyer = EnemyAt<FlyingEnemy>("FlyingEnemy", null, new Vector3(2550, -60, 0), 64, 48, 120, Anim("fly", 4, 10, true), Anim("die", 1, 1, false));
		EnablerAt("EnemyEnabler", 1900, 2650, walker.gameObject, flyer.gameObject);
		Block("Block", 2800, GroundTop, 64, 96);

		// The pit: 3000 to 3600, crossed on the elevator. No script calls MainCharacter.OnHoleEnter: Hole only marks the
		// pit and HoleSafePoint is the safe point to pass it.
		Obj("HoleSafePoint", null, new Vector3(2920, GroundTop + 60, 0));
		Obj("Hole", null, new Vector3(3300, DownRestrict, 0));
		// Centred 16 below the ground top with a 32 high box, the elevator's top is flush with the
		// ground at -200. It runs from x 3080 to 3520 inside the pit, tagged Elevator but on the
		// platform layer.
		var elevatorGo = Obj("Elevator", null, new Vector3(3080, GroundTop - 16, 0));
		Box(elevatorGo, new Vector3(160, 32, 10), "Elevator", PlatformLayerId);
		Sprite(elevatorGo, 160, 32);
		var elevator = Comp<Elevator>(elevatorGo);
		elevator.StartPoint = elevatorGo.transform.position;
		elevator.EndPoint = new Vector3(3520, GroundTop - 16, 0);
		elevator.MoveSpeed = 120;

		var fishHolder = Obj("FishHolder", null, new Vector3(3200, 0, 0));
		// The fish is a child at the holder's origin and keeps the holder as ParentTransform, with
		// its reseter at world y -400.
		var fish = EnemyAt<FishEnemy>("FishEnemy", fishHolder.transform, Vector3.zero, 48, 64, 1400,
			Anim("jump", 2, 8, true), Anim("fall", 2, 8, true), Anim("bite", 3, 12, false), Anim("die", 1, 1, false));
		fish.RotateSpeed = 360;
		fish.Delay = 2;
		fish.FirstDelay = 0.5f;
		fish.G_ForFish = 2400;
		fish.ParentTransform = fishHolder.transform;
		fish.Reseter = Reseter("FishReseter", fishHolder.transform);

		var burningHolder = Obj("BurningStoneHolder", null, new Vector3(3450, 0, 0));
		var burning = Comp<BurningStone>(Obstacle("BurningStone", burningHolder.transform, Vector3.zero, 48, 48));
		burning.Speed = 1400;
		burning.RotateSpeed = 360;
		burning.Delay = 1.5f;
		burning.FirstDelay = 0.8f;
		// The fire particles are a child of the stone itself, not of the holder.
		burning.MyParticle = Comp<ParticleSystem>(Obj("BurningStoneFire", burning.transform));
		burning.ParentTransform = burningHolder.transform;
		burning.Reseter = Reseter("BurningStoneReseter", burningHolder.transform);
		EnablerAt("PitEnabler", 3000, 3600, fish.gameObject, burning.gameObject);

		var cannonGo = Obj("Cannon", null, new Vector3(3900, GroundTop + 32, 0));
		Box(cannonGo, new Vector3(64, 64, 10));
		Sprite(cannonGo, 64, 64);
		var cannon = Comp<Cannon>(cannonGo);
		// The base sits at -168 with its 64 high box resting on the ground. The pivot is 16 up,
		// the cylinder 24 above the pivot and the ball point 32 above that, at world y -96.
		cannon.CylinderPivot = Obj("CannonPivot", cannonGo.transform, new Vector3(0, 16, 0)).transform;
		var cylinder = Obj("CannonCylinder", cannon.CylinderPivot, new Vector3(0, 24, 0));
		Sprite(cylinder, 24, 48);
		cannon.Cylinder = cylinder.transform;
		cannon.CannonBallPosTr = Obj("CannonBallPos", cylinder.transform, new Vector3(0, 32, 0)).transform;
		cannon.BulletSpeed = 1000;
		cannon.Delay = 2;
		cannon.KickSpeed = -150;
		cannon.KickBackSpeed = 60;
		cannon.KickDuration = 0.1f;
		cannon.RotRatio = new Vector2(0.04f, 0);
		cannon.FireParticleOffset = new Vector3(0, 60, 0);

		var gasGo = Obj("GasLeak", null, new Vector3(4300, GroundTop + 16, 0));
		Box(gasGo, new Vector3(64, 32, 10));
		Sprite(gasGo, 64, 32);
		var gas = Comp<GasLeak>(gasGo);
		// The hit box is centred 116 above the leak and is 200 high, so it spans 16 to 216 above
		// the leak's centre, starting at the top of the 32 high leak.
		gas.HitCollider = Obstacle("GasLeakHit", gasGo.transform, new Vector3(0, 116, 0), 48, 200, false).GetComponent<Collider>();
		gas.MyParticle = Comp<ParticleSystem>(Obj("GasLeakParticle", gasGo.transform, new Vector3(0, 100, 0)));
		gas.ReadyDuration = 0.5f;
		gas.WaitAfterReady = 0.5f;
		gas.LeakDuration = 1.5f;
		gas.WaitAfterLeak = 1.5f;
		gas.ColliderActiveDelay = 0.2f;

		var bladeHolder = Obj("BladeBallHolder", null, new Vector3(4700, GroundTop + 24, 0));
		var blade = Comp<BladeBall>(Obstacle("BladeBall", bladeHolder.transform, Vector3.zero, 48, 48));
		// The end point is 220 above the holder, at world y 44.
		blade.EndTransform = Obj("BladeBallEnd", bladeHolder.transform, new Vector3(0, 220, 0)).transform;
		blade.Speed = 160;

		var rockHolder = Obj("FallingRockHolder", null, new Vector3(5050, 240, 0));
		var rock = Comp<FallingObject>(Obstacle("FallingRock", rockHolder.transform, Vector3.zero, 48, 64));
		rock.ShakeDuration = 0.6f;
		rock.MaxShakeDelta = 4;
		rock.ShakeSpeed = 200;
		rock.AppearDuration = 0.5f;
		rock.Back = back;
		// The enabler is 160 wide and centred at 5050, right below the rock.
		EnablerAt("FallingRockEnabler", 4970, 5130, rock.gameObject);

		// Half its height over its fastest fall stays above Time.maximumDeltaTime, so the stone warns of nothing.
		var stoneGo = Obstacle("Stone", null, new Vector3(5600, 0, 0), 160, 160, false);
		var stoneSprite = Obj("StoneSprite", stoneGo.transform);
		Sprite(stoneSprite, 160, 160);
		var stone = Comp<Stone>(stoneGo);
		stone.HorizontalSpeed = -150;
		stone.MinBounceSpeed = 300;
		stone.BounceRatio = -0.5f;
		stone.RotateSpeed = 180;
		stone.ShakeRatio = 0.05f;
		stone.ShakeDuration = 0.4f;
		stone.MaxFallSpeed = -235;
		stone.BigStoneMaxDistance = 700;
		stone.BigStoneHorizontalRatio = 0.5f;
		stone.SpriteTransform = stoneSprite.transform;
		// The stone is given its own enabler's GameObject; that enabler spans 5300 to 5400, before
		// the stone at 5600.
		stone.EnablerGameObject = EnablerAt("StoneEnabler", 5300, 5400, stoneGo).gameObject;

		// Centred 16 above the ground and 32 high, the spikes rest on it.
		Obstacle("Spikes", null, new Vector3(5900, GroundTop + 16, 0), 96, 32);
		FishSpot("FishPlaceHolder", 6050, false);
		FishSpot("SharedFishPlaceHolder", 6150, true);
	}

	static void FishSpot(string name, float x, bool isShare)
	{
		var go = Obj(name, null, new Vector3(x, 100, 5));
		// The spot's box starts disabled, and at z 5 the spot is behind the level like the
		// decorations.
		Box(go, new Vector3(64, 64, 10)).enabled = false;
		var spot = Comp<FishPlaceHolder>(go);
		spot.ItemId = 0;
		spot.IsShare = isShare;
	}

	#endregion

	#region Boss levels

	// One screen between two walls; the camera cannot move along x.
	static void Arena(BackScnenNames back, int storyLevelId)
	{
		// The right bound is 1000 + 1136 = 2136, with music 6, trophy time 90 and maximum time
		// 180. The ground runs 100 past each end, from 900 to 2236.
		Game(back, LevelLeft + ArenaWidth, 6, storyLevelId, 90, 180);
		Platform("Ground", LevelLeft - 100, LevelLeft + ArenaWidth + 100, GroundTop);
		// The walls are 32 wide and centred 16 inside each end, leaving 1032 to 2104 between them.
		// At 640 high they reach from -200 to 440.
		Block("WallLeft", LevelLeft + 16, GroundTop, 32, 640);
		Block("WallRight", LevelLeft + ArenaWidth - 16, GroundTop, 32, 640);
	}

	static void WitchLevelLayout(BackScnenNames back)
	{
		// This is the only boss level that passes a story level id, 12; the other two pass -2 like
		// the plain levels.
		Arena(back, 12);
		float a = LevelLeft;
		// The witch starts at a + 850, the same point as the last entry of MovePosArr.
		var witchGo = Obj("WitchBoss", null, new Vector3(a + 850, -40, 0));
		Box(witchGo, new Vector3(96, 96, 10), "Enemy", EnemyLayerId);
		Sprite(witchGo, 96, 96, Anim("fly", 4, 8, true));
		Comp<WitchHitObject>(witchGo);
		var witch = Comp<WitchBoss>(witchGo);
		// Touching her broom hurts the hero; her own magic coming back into it hurts her.
		var zone = Obj("WitchBroom", witchGo.transform, new Vector3(0, -30, 0));
		Box(zone, new Vector3(110, 60, 10), "Enemy", EnemyLayerId);
		Comp<WitchHitObject2>(zone);
		// The magic starts mid-screen at x 1568, y 200, as a separate obstacle rather than a child
		// of the witch.
		var magicGo = Obstacle("WitchMagic", null, new Vector3(a + 568, 200, 0), 32, 32);
		var magic = Comp<WitchMagic>(magicGo);
		magic.MyParticle = Comp<ParticleSystem>(magicGo);
		// The magic keeps following for one particle lifetime after it ends.
		magic.MyParticle.startLifetime = 0.3f;
		magic.Speed = 220;
		magic.RotateSpeed = 2;
		witch.MyWitchMagic = magic;
		// These are the left, top-middle and right points, at x 1300, 1568 and 1850.
		witch.MovePosArr = new[] { new Vector3(a + 300, -40, 0), new Vector3(a + 568, 40, 0), new Vector3(a + 850, -40, 0) };
		witch.FlySpeed = 200;
		witch.StartWaitDuration = 2;
		witch.DelayBetweenAttacks = 2;
		witch.MagicDuration = 3;
		witch.MagicStartDistance = 120;
		witch.MaxLife = 3;
		witch.HurtBlinkValue = 0.3f;
		witch.BlinkDuration = 0.1f;
		Comp<WitchScene>(Obj("WitchScene")).MyWitchBoss = witch;
	}

	static void EmperorLevelLayout(BackScnenNames back)
	{
		Arena(back, -2);
		float a = LevelLeft;
		var bossGo = Obj("EmperorBoss", null, new Vector3(a + 900, -100, 0));
		Box(bossGo, new Vector3(128, 128, 10), "Enemy", EnemyLayerId);
		Sprite(bossGo, 160, 160, Anim("idle", 4, 6, false), Anim("run", 6, 12, true), Anim("readyToJump", 4, 8, false), Anim("jump", 2, 8, false),
			Anim("finishJump", 4, 8, false), Anim("hammer", 2, 8, true), Anim("slide", 2, 8, true), Anim("brake", 2, 8, true));
		var boss = Comp<EmperorBoss>(bossGo);
		Comp<EmperorHitObject>(bossGo);
		boss.RunSpeed = 300;
		boss.JumpSpeed = 900;
		boss.SlideSpeed = 500;
		boss.SlideJumpSpeed = 400;
		boss.BrakeAcc = -600;
		boss.HurtBlinkValue = 0.3f;
		boss.BlinkDuration = 0.1f;
		boss.MaxHammerAnim = 2;
		boss.MaxIdleAnim = 2;
		boss.MaxLife = 3;
		boss.IdleAnimIndex = 0;
		boss.RunAnimIndex = 1;
		boss.ReadyToJumpAnimIndex = 2;
		boss.FinishJumpAnimIndex = 4;
		// The triggers mirror around the centre at 1568: runs stop 368 from it, at 1200 and 1936,
		// and slides stop 148 from it, at 1420 and 1716.
		boss.LeftRunStopTrigger = StopTrigger("LeftRunStop", a + 200);
		boss.LeftSlideStopTrigger = StopTrigger("LeftSlideStop", a + 420);
		boss.RightSlideStopTrigger = StopTrigger("RightSlideStop", a + 716);
		boss.RightRunStopTrigger = StopTrigger("RightRunStop", a + 936);

		var sceneGo = Obj("EmperorScene", null, new Vector3(a + 568, 0, 0));
		var scene = Comp<EmperorScene>(sceneGo);
		// The camera keeps orthographic size 320 at the 1136 wide world.
		scene.CameraSize = 320 + 0.2f * (ArenaWidth - 928);
		scene.CameraPosTr = Obj("EmperorCameraPos", null, new Vector3(a + 568, 0, 0)).transform;
		scene.MyEmperorBoss = boss;
		// The left icicles at 1100, 1250 and 1400 mirror the right ones at 2036, 1886 and 1736
		// about 1568.
		scene.LeftIciclesArr = Icicles("LeftIcicle", back, a + 100, a + 250, a + 400);
		scene.RightIciclesArr = Icicles("RightIcicle", back, a + 736, a + 886, a + 1036);
		EnablerAt("EmperorEnabler", a + 250, a + 850, sceneGo);
		// The obstacle that first hurts him: the icicle over the middle shakes and falls while the hero is under it.
		EnablerAt("MiddleIcicleEnabler", a + 518, a + 618, Icicles("MiddleIcicle", back, a + 568)[0].gameObject);
	}

	static Collider StopTrigger(string name, float x)
	{
		var go = Obj(name, null, new Vector3(x, -100, 0));
		// This is an untagged trigger 20 wide and 300 high, from y -250 to 50.
		return Box(go, new Vector3(20, 300, 10));
	}

	static FallingObject[] Icicles(string name, BackScnenNames back, params float[] xs)
	{
		var icicles = new FallingObject[xs.Length];
		for (int i = 0; i < xs.Length; i++)
		{
			// Each icicle hangs from its own holder at y 280, named for example LeftIcicle0Holder,
			// and the array keeps the order of xs.
			var holder = Obj(name + i + "Holder", null, new Vector3(xs[i], 280, 0));
			icicles[i] = Comp<FallingObject>(Obstacle(name + i, holder.transform, Vector3.zero, 32, 64));
			icicles[i].ShakeDuration = 0.4f;
			icicles[i].MaxShakeDelta = 3;
			icicles[i].ShakeSpeed = 150;
			icicles[i].AppearDuration = 1;
			icicles[i].Back = back;
		}
		return icicles;
	}

	/// <summary>
	/// Each worm part gets one animation clip per letter, named WormMove_ plus the letter.
	/// </summary>
	static readonly string[] WormMoves = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n" };

	// The parts trail the head leftwards, 120 apart; only the last one (the tail) takes stomps.
	static void WormLevelLayout(BackScnenNames back)
	{
		Arena(back, -2);
		float a = LevelLeft;
		var bossGo = Obj("WormBoss");
		var worm = Comp<WormBoss>(bossGo);
		const int parts = 4;
		worm.PartsArr = new WormPartHitObject[parts];
		worm.AllSprArr = new PackedSprite[parts];
		for (int i = 0; i < parts; i++)
		{
			// Each part sits under its own parent, 1000 left of the boss object, and the parts are
			// spaced 120 further left by index.
			var parent = Obj("WormPart" + i, bossGo.transform, new Vector3(-1000, 0, 0));
			// Part 0 is named WormHead, part 3 WormTail, and parts 1 and 2 WormBody1 and
			// WormBody2.
			var partGo = Obj(i == 0 ? "WormHead" : i == parts - 1 ? "WormTail" : "WormBody" + i, parent.transform, new Vector3(-120 * i, 0, 0));
			Box(partGo, new Vector3(56, 56, 10), "Enemy", EnemyLayerId);
			// Only the head has bite and hurt animations and a 72 sprite; the others are 56 with
			// idle only, and all share the 56 box.
			worm.AllSprArr[i] = i == 0 ? Sprite(partGo, 72, 72, Anim("idle", 2, 4, true), Anim("bite", 4, 8, false), Anim("hurt", 2, 8, false))
				: Sprite(partGo, 56, 56, Anim("idle", 2, 4, true));
			var animation = Comp<Animation>(partGo);
			foreach (string move in WormMoves)
				animation.AddClip(new AnimationClip("WormMove_" + move, 2), "WormMove_" + move);
			var part = Comp<WormPartHitObject>(partGo);
			part.MyAnimation = animation;
			part.ParentTr = parent.transform;
			worm.PartsArr[i] = part;
		}
		// One start place per move id (up to 23): odd ids on the right, even on the left; the head stands on the ground.
		worm.WormStartPosArr = new Vector3[24];
		for (int i = 0; i < worm.WormStartPosArr.Length; i++)
			worm.WormStartPosArr[i] = new Vector3(i % 2 == 1 ? a + 950 : a + 650, GroundTop + 28, 0);
		worm.MaxLife = 3;
		worm.PartsTimeOffset = 0.2f;
		worm.StartWaitDuration = 2;
		// 1000 + 1136 / 2 = 1568, the middle of the arena.
		worm.HorinoztalCenter = a + ArenaWidth / 2;
		worm.DelayBetweenAttacks = 1.5f;
		worm.ShakeAmount = 6;
		worm.HurtBlinkValue = 0.3f;
		worm.BlinkDuration = 0.1f;
		Comp<WormScene>(Obj("WormScene")).MyWormBoss = worm;
	}

	#endregion

	#region Back scenes and ShareScene

	static void BackScene(int back)
	{
		var root = Obj(BackNames[back]);
		// Jungle-Back gets the name JungleFish, so its prefabs are JungleFish0 and JungleFish1,
		// and each back scene has its own cache entries.
		Comp<BackgroundScene>(root).MyElementsPool = FishPool(root.transform, BackNames[back].Replace("-Back", "") + "Fish");
	}

	static void ShareSceneLayout()
	{
		var root = Obj("ShareScene");
		var share = Comp<ShareScene>(root);
		share.MyElementsPool = FishPool(root.transform, "SharedFish");
		// Cannonball takes its mesh from slot 1.
		share.FishMeshesArr = new MeshFilter[2];
		for (int i = 0; i < share.FishMeshesArr.Length; i++)
		{
			share.FishMeshesArr[i] = Comp<MeshFilter>(Obj("FishMesh" + i, root.transform));
			// Each slot gets its own empty Mesh on a separate child of the root.
			share.FishMeshesArr[i].mesh = new Mesh();
		}
	}

	// Two kinds of fish, two of each.
	static ElementsPool FishPool(Transform parent, string fishName)
	{
		var pool = Comp<ElementsPool>(Obj("ElementsPool", parent));
		pool.CountPerItem = 2;
		pool.ElementPrefabsArr = new Fish[2];
		for (int i = 0; i < pool.ElementPrefabsArr.Length; i++)
		{
			string name = fishName + i;
			// The name is copied on each pass so each lambda builds its own fish; while these
			// prefabs exist, a later load of the same scene reuses them.
			pool.ElementPrefabsArr[i] = Prefab(name, () =>
			{
				var go = Obj(name);
				Sprite(go, 64, 32, Anim("swim", 4, 8, true));
				var fish = Comp<Fish>(go);
				Engine.MakePrefab(go);
				return fish;
			});
		}
		return pool;
	}

	#endregion

	#region Story scenes

	// The story camera and its pages of panels; the skip button (26) holds the story, as UI_Manager looks for it there.
	static void Story<T>(int music, params int[] pages) where T : StorySceneBase
	{
		var root = Obj("Story", null, StoryOrigin);
		var camGo = Obj("Main Camera", root.transform, new Vector3(0, 0, -10));
		camGo.tag = "MainCamera";
		var cam = Comp<Camera>(camGo);
		cam.orthographic = true;
		cam.orthographicSize = 320;
		cam.cullingMask = ~(1 << LogoScene.UILayer);

		var panels = new List<Effect>();
		foreach (int count in pages)
		{
			// Panels fill at most two rows: columns is count / 2 rounded up, and the 1000 width is
			// split across them. With 5 panels there are 3 columns 333.3 wide. Panels 0 to 2 go on
			// the row at y 150 and 3 and 4 on the row at -150. Panel 0's centre x is -500 + 0.5 *
			// 333.3 = -333.3 from the story origin.
			int columns = (count + 1) / 2;
			for (int i = 0; i < count; i++)
			{
				int row = i / columns, column = i % columns;
				float width = 1000f / columns;
				// No parent: the story moves its panels from their world positions with Effect's local ones.
				var panel = Obj("Panel" + panels.Count, null, StoryOrigin + new Vector3(-500 + (column + 0.5f) * width, row == 0 ? 150 : -150, 0));
				// Each sprite is 20 narrower than its column, leaving gaps between panels.
				Sprite(panel, width - 20, 260);
				// Panels are numbered across all pages, so story 0 with pages 5 and 7 makes Panel0
				// to Panel11.
				Text(panel, "Panel " + panels.Count);
				panels.Add(Comp<Effect>(panel));
			}
		}

		// The button sits at the bottom right of the story camera's view, 480 right of and 270
		// below the root.
		var skip = Obj("SkipButton", root.transform, new Vector3(480, -270, -1));
		Box(skip, new Vector3(120, 60, 10));
		Sprite(skip, 120, 60);
		Text(skip, "Skip");
		Comp<UI_Button>(skip).Id = 26;
		var story = Comp<T>(skip);
		story.MusicId = music;
		story.PannelsArr = panels.ToArray();

		// Only the chapter 1 story gets a full-screen Back2 at z 5, behind the panels.
		var chapter1 = story as StorySceneChapter1;
		if (chapter1 != null)
		{
			var back2 = Obj("Back2", null, StoryOrigin + new Vector3(0, 0, 5));
			Sprite(back2, 1136, 640);
			chapter1.Back2EffectsArr = new[] { Comp<Effect>(back2) };
		}
	}

	#endregion
}
