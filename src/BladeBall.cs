/*
 * Moves the object up and down its local y axis between 0 and EndTransform's local y at Speed,
 * reflecting any overshoot at either end, and runs only while it overlaps the far area trigger.
 * With Sync set, entering the area rebuilds the position from the game time, so all synced balls
 * share one cycle.
 */
using UnityEngine;

public class BladeBall : PauseableObject
{
	public float Speed;
	
	public Transform EndTransform;
	
	public bool Sync;
	
	private bool _forward = true;
	
	private Transform _transform;
	private GameObject _gameObject;
	
	private Vector3 _lPos;
	private Vector3 _startPos;
	
	private float _phaseDelta;
	
	private float _fullTime;
	
	private float _cycleTime;
	private float _fullTimeHalf;
	
	protected override void Start()
	{
		base.Start();
		
		_transform = transform;
		_gameObject = gameObject;
		
		_startPos = _transform.localPosition;
		_lPos.y = _startPos.y;
		
		_phaseDelta =_lPos.y/Speed;
		
		// Time for a full round trip from 0 to the end and back; e.g. end y 4 and Speed 2 give 4
		// s, turning at 2 s.
		_fullTime = EndTransform.localPosition.y*2/Speed;
		
		_fullTimeHalf = _fullTime/2f;
		
		enabled = false;
	}
	
	public override void onGameState (GameState state)
	{
		base.onGameState (state);
		
		if(state == GameState.Reset)
		{
			if(enabled || !Sync)
				resetMe();
		}
	}
	
	private void resetMe()
	{
		enabled = false;
		
		_transform.localPosition = _startPos;
		_lPos.y = _startPos.y;
		
		_forward = true;
		
		_gameObject.active = false;
		_gameObject.active = true;
	}
	
	void Update ()
	{	
		if(_forward)
		{
			_lPos.y+=Speed*Time.deltaTime;
			
			if(_lPos.y > EndTransform.localPosition.y)
			{
				_forward = false;
				
				// Reflect the overshoot off the end: end 4 and y 4.3 give 3.7.
				_lPos.y+=2*(EndTransform.localPosition.y - _lPos.y);
			}
		}
		else
		{
			_lPos.y-=Speed*Time.deltaTime;
			
			if(_lPos.y < 0)
			{
				_forward = true;
				_lPos.y+=-2*_lPos.y;
			}
		}
		
		_transform.localPosition = _lPos;
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag(GameSceneManager.Instance.FarAreaTag))
		{
			enabled = true;
         	
  			if(Sync)
			{
				_cycleTime = (GameSceneManager.Instance.GameTime%_fullTime + _phaseDelta)%_fullTime;
	
				if(_cycleTime < _fullTimeHalf)
				{
					_forward = true;
					
					_lPos.y = Speed*_cycleTime;
				}
				else
				{
					_forward = false;
					
					// Past the half cycle it is on the way back: with the 4 s cycle above, a cycle
					// time of 3 gives y = 2 * (4 - 3) = 2.
					_lPos.y = Speed*(_fullTime - _cycleTime);
				}
	
				_transform.localPosition = _lPos;
			}
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if(c.CompareTag(GameSceneManager.Instance.FarAreaTag))
		{
			enabled = false;
		}
	}
}
