/*
 * Drops a rock when the character stands under it: SetEnable(true) starts a shake, after
 * ShakeDuration fall snaps it back to its start and lets it fall under gravity, and hitting a
 * platform plays a particle and sound, then appear returns it to the start fully transparent and
 * fades it in over AppearDuration. After the fade it shakes again if the character is still under
 * it, otherwise it stops updating. Leaving the far area, or the view area while idle or fading,
 * also sends it through appear.
 */
using UnityEngine;

public class FallingObject : PauseableObject, IEnableObject
{
	public float ShakeDuration;
	
	public float MaxShakeDelta;
	public float ShakeSpeed;
	
	public float AppearDuration;
	
	public BackScnenNames Back;
	
	private bool _appearing;
	private bool _shaking;
	private bool _falling;
	private bool _right;
	
	private bool _isCharacterUnderMe;
	private bool _activatedOnce;
	
	private float _fallSpeed;
	private float _appearSpeed;
	
	private PackedSprite _spr;
	Color _fadingColor = Color.white;
	
	private Transform _transform;
	
	private Vector3 _platformHitParticlePos;
	
	private Vector3 _startPos;
	
	private int _hitGoundAudioIndex;

	protected override void Start ()
	{
		base.Start();
		
		_transform = transform;
		_spr = GetComponent (typeof(PackedSprite)) as PackedSprite;
		
		// Alpha rate per second; AppearDuration 0.5 gives 2, a full fade in half a second.
		_appearSpeed = 1/AppearDuration;
		
		_platformHitParticlePos = _transform.position;
		
		_startPos = _transform.localPosition;
		
		_hitGoundAudioIndex = GameSceneManager.Instance.LevelDataObject.BackScene == BackScnenNames.Ice ? 4 : 60;
		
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
		 _falling = _shaking = _appearing = _activatedOnce = enabled = false;
		
		_fallSpeed = 0;
		
		_spr.SetColor(CoreManager.ColorWhite);
		
		_transform.localPosition = _startPos;
	}
	
	private void Update ()
	{
		// The branches are exclusive with shaking first, so fall must clear _shaking before
		// falling takes effect.
		if(_shaking)
		{
			if(_right)
			{
				_transform.Translate(ShakeSpeed*Time.deltaTime,0,0);
			
				// The limits are absolute local x, so the shake swings about local x 0 rather than
				// about _startPos.x.
				if(_transform.localPosition.x > MaxShakeDelta)
				{
					_right = false;
				}
			}
			else
			{
				_transform.Translate(-ShakeSpeed*Time.deltaTime,0,0);
				
				if(_transform.localPosition.x < -MaxShakeDelta)
				{
					_right = true;
				}
			}
		}
		else if(_falling)
		{
			_fallSpeed-=GameSceneManager.Instance.G*Time.deltaTime;
			_transform.Translate(0,_fallSpeed*Time.deltaTime, 0);
		}
		else if(_appearing)
		{
			_fadingColor.a+=_appearSpeed*Time.deltaTime;
			
			if(_fadingColor.a >= 1)
			{
				_fadingColor.a = 1;
				
				_appearing = false;
				
				if(_isCharacterUnderMe)
					startShake();
				else
					enabled = false;
			}
			
			_spr.SetColor(_fadingColor);
				
		}
		
	}
	
	private void fall(int count)
	{	
		_transform.localPosition = _startPos;
		
		_shaking = false;
		
		_falling = true;
	}
	
	private void appear(int count)
	{
		_fallSpeed = 0;
		
		_fadingColor.a = 0;
		
		_spr.SetColor(_fadingColor);
		
		_transform.localPosition = _startPos;
		
		_appearing = true;
		
		_falling = false;
	}
	
	
	void OnTriggerEnter(Collider c)
	{
		// Only a falling rock reacts to platforms.
		if(c.CompareTag(GameSceneManager.Instance.PlatformTag) && enabled && _falling)
		{	
			_platformHitParticlePos.y = c.bounds.max.y;
			GameSceneManager.Instance.PlayFallingRockParticle(_platformHitParticlePos, Back);
			SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(_hitGoundAudioIndex,1, _transform.position.x), Random.Range(0.9f, 1.1f));
			appear(0);
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if(!enabled)
			return;
		
		if(c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
		{
			// Leaving the view area mid shake or mid fall lets that run on.
			if(!(_shaking || _falling))
			{
				appear(0);
			}
		}
		else if(c.CompareTag(GameSceneManager.Instance.FarAreaTag))
		{
			appear(0);
		}
	}
	
	private void startShake()
	{			
		SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(57,Random.Range(0.1f, 0.4f), _platformHitParticlePos.x), Random.Range(0.7f, 1.3f));
		
		_shaking = true;
		
		WaitManager.Instance.Wait(ShakeDuration, new WaitManager.waitDelegate(fall));
	}

	public void SetEnable (bool isEnable)
	{
		_isCharacterUnderMe = isEnable;
		
		// While already enabled only the flag updates, so a shake or fall in progress is not
		// restarted.
		if(isEnable && !enabled)
		{
			enabled = _activatedOnce = true;
			startShake();
		}
	}
}
