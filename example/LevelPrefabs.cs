/*
 * Builds the parts the level layouts place: the level's GameSceneManager with its LevelData and
 * bounds, ground platforms, walls, enabler trigger areas, enemies, hurting obstacles and the reset
 * points below holders. The prefabs those parts point at are built on demand through one
 * name-keyed cache, so levels built one after another share them. Each prefab builder ends by
 * passing its root to Engine.MakePrefab and returns the component the caller stores.
 */
using System.Collections.Generic;
using UnityEngine;
using static Build;

// The level scenes' parts: GameSceneManager with its prefabs, platforms, blocks, enablers, enemies and obstacles.
public static partial class LevelScenes
{
	#region Level parts

	// GameSceneManager with its LevelData and the prefabs it instantiates; the hero starts 200 from the left end,
	// the camera prefab at the left end's view.
	static GameSceneManager Game(BackScnenNames back, float right, int music, int storyLevelId, int trophyTime, int maxTime)
	{
		// With LevelLeft 1000 and GroundTop -200, the start sits at (1200, -100), the left bound
		// at x 1000 and the lower bound at y -320. The right bound comes from the layout, for
		// example 6400 for a plain level.
		var go = Obj("GameSceneManager");
		var data = Comp<LevelData>(go);
		data.StoryLevelId = storyLevelId;
		data.LevelTrophyTime = trophyTime;
		data.LevelMaxTime = maxTime;
		data.MusicId = music;
		data.BackScene = back;
		data.StartPositionTr = Obj("StartPosition", null, new Vector3(LevelLeft + 200, GroundTop + 100, 0)).transform;
		data.RestrictLeft = Obj("RestrictLeft", null, new Vector3(LevelLeft, 0, 0)).transform;
		data.RestrictRight = Obj("RestrictRight", null, new Vector3(right, 0, 0)).transform;
		data.RestrictDown = Obj("RestrictDown", null, new Vector3(LevelLeft, DownRestrict, 0)).transform;

		var game = Comp<GameSceneManager>(go);
		game.LevelDataObject = data;
		game.TimeScore = 10;
		game.G = 2400;
		game.Enemy_DieVerticalSpeed = 600;
		game.Enemy_DieMaxHorizontalSpeed = 200;
		game.ParticleLayerBack = 1;
		game.ParticleLayerMid = 0;
		game.ParticleLayerFront = -1;
		// These are masks built from the layer ids: 1 << 8 is 256, 1 << 9 is 512 and 1 << 10 is
		// 1024, the layers Box gives platforms, blocks and enemies.
		game.PlatformLayer = 1 << PlatformLayerId;
		game.BlockLayer = 1 << BlockLayerId;
		game.EnemyLayer = 1 << EnemyLayerId;
		game.JungleParticleY = game.IceParticleY = game.CaveParticleY = 250;
		game.JungleParticlePrefab = Particle("JungleWind").transform;
		game.IceParticlePrefab = Particle("IceSnow").transform;
		game.CaveParticlePrefab = Particle("CaveDust").transform;
		game.CannonballPoolPrefab = PoolOf("CannonballPool", Prefab("Cannonball", () => Element<Cannonball>("Cannonball", 32, true)));
		game.DragonFireBallPoolCavePrefab = PoolOf("DragonFireBallCavePool", Prefab("DragonFireBallCave", () => FireBall("DragonFireBallCave")));
		game.DragonFireBallPoolIcePrefab = PoolOf("DragonFireBallIcePool", Prefab("DragonFireBallIce", () => FireBall("DragonFireBallIce")));
		game.ScorePopUpPoolPrefab = PoolOf("ScorePopUpPool", Prefab("ScorePopUp", ScorePopUpPrefab));
		game.HitParticlePrefabA = Particle("HitParticleA");
		game.HitParticlePrefabB = Particle("HitParticleB");
		game.HitParticlePrefabC = Particle("HitParticleC");
		game.BombExplosionParticlePrefab = Particle("BombExplosion");
		game.StoneDustParticlePrefab = Particle("StoneDust");
		game.PickUpParticlePrefab = Particle("PickUp");
		game.FallingRockParticleJunglePrefab = Particle("FallingRockJungle");
		game.FallingRockParticleIcePrefab = Particle("FallingRockIce");
		game.FallingRockParticleCavePrefab = Particle("FallingRockCave");
		game.CannonFireParticlePrefab = Particle("CannonFire");
		game.PortParticlePrefab = Particle("Port");
		game.MainCharacterPrefab = Prefab("MainCharacter", HeroPrefab);
		game.CameraControllerPrefab = Prefab("CameraController", CameraPrefab);
		// The prefab may come from the cache, so its position is set on every call: x = 1000 +
		// 1136 / 2 = 1568, the middle of the first screen.
		game.CameraControllerPrefab.transform.position = new Vector3(LevelLeft + ArenaWidth / 2, 0, -10);
		game.JungleDustColor = new Color(0.6f, 0.5f, 0.3f, 1);
		game.IceDustColor = new Color(0.9f, 0.95f, 1, 1);
		game.CaveDustColor = new Color(0.4f, 0.4f, 0.4f, 1);
		return game;
	}

	static GameObject Platform(string name, float left, float right, float top)
	{
		// The box is 64 high and centred 32 below top, so its upper face lies exactly at top:
		// GroundTop -200 gives a box from -264 to -200.
		var go = Obj(name, null, new Vector3((left + right) / 2, top - 32, 0));
		Box(go, new Vector3(right - left, 64, 10), "Platform", PlatformLayerId);
		Sprite(go, right - left, 64);
		return go;
	}

	// A wall the hero and the walkers stop at, with a platform on its top, a unit above the wall: the hero's feet ray
	// (at his feet, to the side) then passes over the wall while he stands there.
	static void Block(string name, float x, float bottom, float width, float height)
	{
		var go = Obj(name, null, new Vector3(x, bottom + height / 2, 0));
		Box(go, new Vector3(width, height, 10), "Block", BlockLayerId);
		Sprite(go, width, height);
		// The strip is 16 high and centred height / 2 - 7 above the wall's centre. For height 96
		// it spans 33 to 49, against a wall top of 48.
		Box(Obj(name + "Top", go.transform, new Vector3(0, height / 2 - 7, 0)), new Vector3(width, 16, 10), "Platform", PlatformLayerId);
	}

	static Enabler EnablerAt(string name, float left, float right, params GameObject[] targets)
	{
		// The trigger covers y -320 to 320 between left and right, untagged on layer 0: an enabler
		// from 1900 to 2650 is 750 wide and centred at 2275.
		var go = Obj(name, null, new Vector3((left + right) / 2, 0, 0));
		Box(go, new Vector3(right - left, 640, 10));
		var enabler = Comp<Enabler>(go);
		enabler.TargetsArr = targets;
		return enabler;
	}

	static T EnemyAt<T>(string name, Transform parent, Vector3 pos, float width, float height, float speed, params SpriteAnimDef[] anims) where T : Enemy
	{
		var go = Obj(name, parent, pos);
		Box(go, new Vector3(width, height, 10), "Enemy", EnemyLayerId);
		Sprite(go, width, height, anims);
		// EnemyHitObject goes on before the enemy component, and every enemy built here gets Score
		// 100 and LowScore 50 whatever its kind.
		Comp<EnemyHitObject>(go);
		var enemy = Comp<T>(go);
		enemy.Speed = speed;
		enemy.Score = 100;
		enemy.LowScore = 50;
		return enemy;
	}

	static GameObject Obstacle(string name, Transform parent, Vector3 pos, float width, float height, bool sprite = true)
	{
		var go = Obj(name, parent, pos);
		// Obstacles stay on layer 0; sprite is false where the art lives on another object, as for
		// the gas hit area and the stone.
		Box(go, new Vector3(width, height, 10), "Obstacle");
		if (sprite)
			Sprite(go, width, height);
		Comp<ObstacleHitObject>(go);
		return go;
	}

	static Transform Reseter(string name, Transform parent)
	{
		// It sits 400 below its holder, so a holder at y 0 puts it at -400, under the lower bound
		// of -320.
		var go = Obj(name, parent, new Vector3(0, -400, 0));
		Box(go, new Vector3(200, 32, 10), "Reseter");
		return go.transform;
	}


	#endregion

	#region Prefabs

	// Each prefab is made once, by the first layout that needs it, and again after Engine.Reset destroyed it.
	static readonly Dictionary<string, UnityEngine.Object> _prefabs = new Dictionary<string, UnityEngine.Object>();

	static T Prefab<T>(string name, System.Func<T> make) where T : UnityEngine.Object
	{
		UnityEngine.Object prefab;
		// The negation uses Unity's object test, which is also true for a destroyed object, so a
		// destroyed entry is rebuilt. A name has to keep mapping to one type, or the cast below
		// throws.
		if (!_prefabs.TryGetValue(name, out prefab) || !prefab)
			_prefabs[name] = prefab = make();
		return (T)prefab;
	}

	static ParticleSystem Particle(string name)
	{
		return Prefab(name, () =>
		{
			// The lambda runs only on a cache miss, and the captured name serves as both the cache
			// key and the GameObject's name.
			var go = Obj(name);
			var particle = Comp<ParticleSystem>(go);
			Engine.MakePrefab(go);
			return particle;
		});
	}

	static Pool PoolOf(string name, Fish element)
	{
		return Prefab(name, () =>
		{
			var go = Obj(name);
			var pool = Comp<Pool>(go);
			// The caller fetches the element before the pool, so a pool found in the cache keeps
			// the element it was first made with.
			pool.ElementPrefab = element;
			Engine.MakePrefab(go);
			return pool;
		});
	}

	// A pooled element; an obstacle one hurts the hero.
	static T Element<T>(string name, float size, bool obstacle) where T : Fish
	{
		// An obstacle element gets its box and sprite from Obstacle, and any other gets an
		// untagged layer-0 box and a sprite below; both end with a box of size by size.
		var go = obstacle ? Obstacle(name, null, Vector3.zero, size, size) : Obj(name);
		if (!obstacle)
		{
			Box(go, new Vector3(size, size, 10));
			Sprite(go, size, size);
		}
		if (typeof(T) == typeof(Cannonball))
			Comp<MeshFilter>(go);
		var element = Comp<T>(go);
		Engine.MakePrefab(go);
		return element;
	}

	static DragonFireBall FireBall(string name)
	{
		var go = Obstacle(name, null, Vector3.zero, 80, 80);
		Comp<ParticleSystem>(go);
		var ball = Comp<DragonFireBall>(go);
		ball.BounceSpeed = 500;
		ball.MaxFallSpeed = -200;
		ball.FadeOutSpeed = 0.5f;
		ball.Speed = new Vector2(200, 300);
		Engine.MakePrefab(go);
		return ball;
	}

	static ScorePopUp ScorePopUpPrefab()
	{
		var go = Obj("ScorePopUp");
		Text(go, "");
		var popUp = Comp<ScorePopUp>(go);
		popUp.RiseSpeed = 80;
		popUp.Duration = 1;
		Engine.MakePrefab(go);
		return popUp;
	}

	// The hero: collider 48 x 96, a gun, his run dust and the close area that readies background fish near him.
	static GameObject HeroPrefab()
	{
		var go = Obj("MainCharacter");
		// The collider is 48 by 96 while the sprite is 64 by 96, and the animation names are
		// CharacterAnimController's own fields.
		Box(go, new Vector3(48, 96, 10), "MainCharacter", HeroLayerId);
		Sprite(go, 64, 96, Anim(CharacterAnimController.IdleAnim, 4, 8, true), Anim(CharacterAnimController.RunAnim, 8, 16, true),
			Anim(CharacterAnimController.BrakeAnim, 2, 12, false), Anim(CharacterAnimController.JumpAnim, 2, 12, false),
			Anim(CharacterAnimController.DoubleJumpAnim, 6, 18, false), Anim(CharacterAnimController.FallAnim, 2, 12, true),
			Anim(CharacterAnimController.HurtAnim, 2, 12, true));
		var hero = Comp<MainCharacter>(go);
		var anim = Comp<CharacterAnimController>(go);
		// The gun is a child 36 to the right of the hero and one unit nearer the camera.
		anim.Gun = Sprite(Obj("Gun", go.transform, new Vector3(36, 0, -1)), 32, 16);
		anim.GunShowDuration = 0.3f;
		anim.HurtBlinkValue = 0.3f;
		anim.BlinkDuration = 0.1f;
		anim.GodModeColor = new Color(1, 0.9f, 0.3f, 1);
		// The dust sits at y -48, half the 96 height below the centre, that is at the feet.
		hero.RunDustParticle = Comp<ParticleSystem>(Obj("RunDust", go.transform, new Vector3(0, -48, 0)));
		var closeArea = Obj("CloseArea", go.transform);
		Box(closeArea, new Vector3(1600, 900, 10), "CloseArea");
		hero.CloseAreaTr = closeArea.transform;
		hero.JumpFallParticlePrefab = Particle("JumpFallParticle");
		hero.WallnutPoolPrefab = PoolOf("WallnutPool", Prefab("Wallnut", () =>
		{
			// Speed is set only when the wallnut prefab is first built; a cached one keeps the
			// value it had.
			var wallnut = Element<Wallnut>("Wallnut", 24, false);
			wallnut.Speed = 800;
			return wallnut;
		}));
		hero.JumpDecreaseRate = 2;
		hero.Acc = 1500;
		hero.Friction = 2000;
		hero.BrakeAcc = 3000;
		hero.MaxHorizontalSpeed = 400;
		hero.JumpSpeed = 900;
		hero.MaxFallSpeed = -1200;
		hero.OverAllSmoothnessRate = 0.9f;
		hero.GodModeAudioDecreaseDuration = 2;
		hero.HurtDuration = 1.5f;
		hero.MinHorizontalOverlapToHit = 8;
		hero.GunHorizontalOffset = 40;
		hero.NonWalkGunVerticalOffset = 10;
		hero.GodModeDuration = 10;
		hero.MinSpeedToPlayFallParicle = -600;
		hero.MinSpeedToPlayRunDustParicle = 100;
		hero.MaxPlatformToCheck = 8;
		hero.HurtJumpSpeed = new Vector2(300, 600);
		Engine.MakePrefab(go);
		return go;
	}

	// The main camera with the ViewArea (what it shows) and FarArea triggers.
	static GameObject CameraPrefab()
	{
		var go = Obj("CameraController", null, new Vector3(0, 0, -10));
		go.tag = "MainCamera";
		var cam = Comp<Camera>(go);
		cam.orthographic = true;
		cam.orthographicSize = 320;
		// The mask drops only the UI layer, 5, which the GUI camera draws.
		cam.cullingMask = ~(1 << LogoScene.UILayer);
		// At orthographic size 320 the view is 640 high, and with 1136 width this box matches one
		// screen; FarArea is a larger box around it.
		Box(Obj("ViewArea", go.transform), new Vector3(1136, 640, 10), "ViewArea");
		Box(Obj("FarArea", go.transform), new Vector3(2000, 1100, 10), "FarArea");
		Comp<CameraController>(go);
		Engine.MakePrefab(go);
		return go;
	}

	#endregion
}
