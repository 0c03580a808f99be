/*
 * Launches a burning stone straight up at Speed, slows and drops it under GameSceneManager's
 * gravity G and, when it falls into the reseter trigger, hides its collider and schedules the next
 * launch through WaitManager. IEnableObject.SetEnable starts or stops the cycle and its particles;
 * the first launch after enabling uses FirstDelay, later ones Delay. A per-launch counter lets
 * only the latest scheduled fire act, and only while still in the area.
 */
using UnityEngine;

public class BurningStone : PauseableObject, IEnableObject
{
	public float Speed;
	public float RotateSpeed;
	public float Delay;
	public float FirstDelay;
	
	public ParticleSystem MyParticle;
	
	public Transform Reseter;
	public Transform ParentTransform;
	
	private bool _isInArea;
	private bool _activatedOnce;
	private bool _firstFire;
	
	private float _g;
	private float _speed;
	
	private Transform _transform;
	
	private int _fireCount;
	
	private Collider _collider;
	Vector3 _resetPosition;
	
	void IEnableObject.SetEnable (bool isEnable)
	{
		// Enabling starts Update with _speed 0, so the stone first drops from rest to the reseter
		// before its first launch.
		_collider.enabled = enabled = _isInArea = _firstFire = isEnable;
		if(isEnable)
		{
			_activatedOnce = true;
			MyParticle.Play();
		}
		else
		{
			MyParticle.Stop();
			MyParticle.Clear();
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		_speed  = 0;
		_g = GameSceneManager.Instance.G;
		
		_transform = transform;
		_collider = collider;
		
		// The apex rise of a launch is Speed²/(2G); e.g. Speed 10 and G 20 give 2.5, so the parent
		// sits that far above DownRestrictValue, lowered by the stone's collider height.
		ParentTransform.position = new Vector3(ParentTransform.position.x, 0.5f*Speed*Speed/_g + GameSceneManager.Instance.DownRestrictValue - _collider.bounds.size.y, ParentTransform.position.z);
		_resetPosition = _transform.position;
		
		Reseter.position = new Vector3(Reseter.position.x, GameSceneManager.Instance.DownRestrictValue - Reseter.GetComponent<BoxCollider>().size.y/2 - _collider.bounds.size.y - 32, Reseter.position.z);
		
		MyParticle.transform.position = new Vector3(MyParticle.transform.position.x, MyParticle.transform.position.y, GameSceneManager.Instance.ParticleLayerFront);
		
		enabled = false;
	}
	
	public override void onGameState (GameState state)
	{
		base.onGameState (state);
		
		if(state == GameState.Reset && _activatedOnce)
		{
			resetMe();
		}
	}
	
	private void resetMe()
	{	
		enabled = _isInArea = _activatedOnce = _firstFire = false;
		_fireCount = 0;
		
		_collider.enabled = true;
		_speed  = 0;
		
		_transform.position = _resetPosition;
		
		MyParticle.Stop();
		MyParticle.Clear();
		
		ParentTransform.gameObject.SetActiveRecursively(false);
		ParentTransform.gameObject.SetActiveRecursively(true);
	}
	
	void Update ()
	{
		_speed-=_g*Time.deltaTime;
		
		_transform.Translate(0, _speed*Time.deltaTime, 0, Space.World);
		_transform.Rotate(0, 0, RotateSpeed*Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider c)
	{
		// _speed < 0 limits this to a falling stone.
		if(c.CompareTag(GameSceneManager.Instance.ReseterTag) && _speed<0)
		{
			enabled = _collider.enabled = false;
			
			waitThenFire();
		}
	}
	
	private void waitThenFire()
	{
		_speed = Speed;
		
		if(_firstFire)
		{
			_firstFire = false;
			
			WaitManager.Instance.Wait(FirstDelay,fire, ++_fireCount);
		}
		else
		{
			WaitManager.Instance.Wait(Delay,fire, ++_fireCount);
		}
			
	}
	
	private void fire(int count)
	{
		// A stale wait, or one finishing after SetEnable(false) or reset, is ignored.
		if(count == _fireCount && _isInArea)
		{
			SoundManager.Instance.PlaySFX(17,1,_transform.position.x);
			enabled = _collider.enabled = true;
		}
	}
	
	public override void OnPauseResume (bool e)
	{
		base.OnPauseResume (e);
		
		if(e)
			MyParticle.Play();
		else
			MyParticle.Pause();
	}
}
