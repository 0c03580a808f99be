/*
 * Homing projectile. Fire places and enables it and starts its particles. Update slerps its
 * heading toward the main character and moves at constant speed. After the duration the collider
 * and particles stop, and one particle lifetime later movement stops. Reset disables it and zeroes
 * the counters.
 */
using UnityEngine;

public class WitchMagic : PauseableObject {
	public float Speed;
	public float RotateSpeed;
	public ParticleSystem MyParticle;
	private Transform _transform;
	private Transform _characterTr;
	private Collider _collider;

	private Vector3 _dir;
	private int _stopParticleCount;
	private int _stopFollowingCount;
	
	protected override void Start () {
		base.Start();
		_transform = transform;
		_collider = collider;
		_characterTr = MainCharacter.Instance.transform;
		// It stays inert with no collision until Fire is called.
		collider.enabled = enabled = false;
	}

	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		if (state == GameState.Reset) {
			resetMe();
		}
	}

	private void resetMe()
	{
		enabled = _collider.enabled = false;
		_stopParticleCount = _stopFollowingCount = 0;
		MyParticle.Stop();
	}

	void Update () {
		Vector3 tDir = _characterTr.position - _transform.position;
		// Zeroing z keeps steering in the 2D plane.
		tDir.z = 0;
		// RotateSpeed times frame time is the slerp fraction, so a larger value turns faster
		// toward the character.
		_dir = Vector3.Slerp(_dir, tDir, RotateSpeed * Time.deltaTime);
		// Normalizing makes speed independent of the heading's length.
		_transform.Translate(Vector3.Normalize(_dir) * Speed * Time.deltaTime);
	}

	public void Fire(Vector3 pos, Vector3 dir, float duration) {
		_collider.enabled = enabled = true;
		_transform.position = pos;
		_dir = dir;
		MyParticle.Play();
		// The counters tag each timer so stale timers from an earlier Fire do nothing.
		++_stopFollowingCount;
		WaitManager.Instance.Wait(duration, stop, ++_stopParticleCount);
	}

	private void stop(int c)
	{
		if (c == _stopParticleCount) {
			_collider.enabled = false;
			MyParticle.Stop();
			// Movement continues for one particle lifetime so the particles already emitted still
			// trail the projectile.
			WaitManager.Instance.Wait(MyParticle.startLifetime, waitThenStopFollowing, ++_stopFollowingCount);
		}
	}
	private void waitThenStopFollowing (int c) {
		if (c == _stopFollowingCount)
			enabled = false;

	}
}
