/*
 * Pooled projectile that falls under gravity G from the position and velocity Ready receives, and
 * frees itself on leaving the far area or on reset.
 */
using UnityEngine;

public class Cannonball : Fish
{
	private Vector2 _speed;
	
	private Transform _transform;
	
	private float _g;
	
	private Collider _collider;
	
	protected override void Awake ()
	{
		base.Awake();
		_transform = transform;
		_collider = collider;
	}
	
	protected override void Start ()
	{
		base.Start();
		
		_g = GameSceneManager.Instance.G;
		
		GetComponent<MeshFilter>().sharedMesh = ShareScene.Instance.FishMeshesArr[1].sharedMesh;
	}
	
	public override void onGameState (GameState state)
	{
		base.onGameState (state);
		
		if(state == GameState.Reset && !Free)
		{
			resetMe();
		}
	}
	
	private void resetMe()
	{
		Free = true;
	}
	
	private void Update ()
	{
		_speed.y-=_g*Time.deltaTime;
		_transform.Translate(_speed*Time.deltaTime);
	}
	
	private void OnTriggerExit(Collider c)
	{
		if(c.CompareTag(GameSceneManager.Instance.FarAreaTag))
		{
			Free = true;
		}
	}
	
	/// <summary>
	/// Arguments must be position, x speed and y speed, as a Vector3 and two floats, in the order
	/// Cannon passes them; the collider is returned to the caller.
	/// </summary>
	public override Collider Ready (params object [] arg)
	{
		_transform.position = (Vector3)arg[0];
		_speed.x = (float)arg[1];
		_speed.y = (float)arg[2];
		
		return _collider;
	}	
}
