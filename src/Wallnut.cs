using UnityEngine;

/// <summary>
/// Element of the hero's walnut pool: flies straight at Speed and hits the first active enemy it
/// touches; a block, leaving the far area or a restart frees it.
/// </summary>
public class Wallnut : Fish
{
	public float Speed;

	private Transform _transform;
	private Collider _collider;
	private Vector3 _speed;

	protected override void Awake()
	{
		base.Awake();
		_transform = transform;
		_collider = collider;
	}

	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		if (state == GameState.Reset && !Free)
		{
			Free = true;
		}
	}

	void Update()
	{
		_transform.Translate(_speed * Time.deltaTime, Space.World);
	}

	void OnTriggerEnter(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.EnemyTag))
		{
			//We should not use c.GetComponent<IHitObject>() in .Net 2.0
			IHitObject tHitObject = c.GetComponent(typeof(IHitObject)) as IHitObject;
			if (tHitObject.IsActive)
			{
				tHitObject.OnBulletHit(_transform.position);
				Free = true;
			}
		}
		else if (c.CompareTag(GameSceneManager.Instance.BlockTag))
		{
			Free = true;
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.FarAreaTag))
		{
			Free = true;
		}
	}

	/// <summary>
	/// Expects the start position (Vector3) and true to fly right (bool), in that order.
	/// </summary>
	public override Collider Ready(params object[] arg)
	{
		_transform.position = (Vector3)arg[0];
		_speed.x = (bool)arg[1] ? Speed : -Speed;
		return _collider;
	}
}
