/*
 * Runs a gas vent through four repeating phases: a leak for ReadyDuration, a pause for
 * WaitAfterReady, a leak for LeakDuration whose hit collider turns on after ColliderActiveDelay,
 * and a pause for WaitAfterLeak. Entering the far area finds the current phase from the game time
 * so vents keep a shared clock, and changeMode then steps the phases through WaitManager
 * callbacks. changeMode and the collider callback act only while enabled and only for the count
 * they were scheduled with.
 */
using UnityEngine;

public class GasLeak : PauseableObject
{
	public float ReadyDuration;
	public float WaitAfterReady;
	
	public float LeakDuration;
	public float WaitAfterLeak;
	
	public float PhaseDelta;
	
	public ParticleSystem MyParticle;
	public Collider HitCollider;
	
	public float ColliderActiveDelay;
	
	
	private bool _leaking;
	
	private float _t1, _t2, _t3, _totalTime;
	
	private int _changeModeCount;
	
	private int _modeId;
	
	private int _hitColliderEnableCount;
	
	private Transform _transform;
	private GameObject _gameObject;
	
	protected override void Start ()
	{
		base.Start();
		
		MyParticle.transform.position = new Vector3(MyParticle.transform.position.x,MyParticle.transform.position.y,GameSceneManager.Instance.ParticleLayerFront);
		
		_gameObject = gameObject;
		
		_t1 = ReadyDuration;
		// Phase end times; e.g. durations 1, 2, 3 and 4 give t1 1, t2 3, t3 6 and a 10 s cycle.
		_t2 = _t1 + WaitAfterReady;
		_t3 = _t2 + LeakDuration;
		
		_totalTime = _t3 + WaitAfterLeak;
		
		enabled = HitCollider.enabled = false;
		
		_transform = transform;
	}
	
	public override void onGameState (GameState state)
	{
		if(state == GameState.Reset && enabled)
		{
			resetMe();
		}
	}
	
	private void resetMe()
	{
		_changeModeCount = _hitColliderEnableCount = 0;
		MyParticle.Stop();
		MyParticle.Clear();
		
		enabled = HitCollider.enabled = _leaking = false;
		
		_gameObject.active = false;
		_gameObject.active = true;
	}
	
	private void changeMode(int count)
	{
		if(enabled && count == _changeModeCount)
		{
			// Bumping the count before scheduling makes any older pending call with the previous
			// count a no-op.
			++_changeModeCount;
			
			++_modeId;
			// _modeId names the phase just ending; the increment picks the phase to start,
			// wrapping 3 to 0.
			if(_modeId > 3) _modeId = 0;
			
			switch(_modeId)
			{
			case 0:
				
				SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(20,1, _transform.position.x), Random.Range(0.9f, 1.1f));
				
				WaitManager.Instance.Wait(ReadyDuration, new WaitManager.waitDelegate(changeMode), _changeModeCount);
				MyParticle.Play();
				_leaking = true;
				break;
				
			case 1:
				WaitManager.Instance.Wait(WaitAfterReady, new WaitManager.waitDelegate(changeMode), _changeModeCount);
				MyParticle.Stop();
				_leaking = false;
				break;
				
			case 2:
				SoundManager.Instance.SetSFXPitch(SoundManager.Instance.PlaySFX(21,1, _transform), Random.Range(0.9f, 1.1f));
				WaitManager.Instance.Wait(LeakDuration, new WaitManager.waitDelegate(changeMode), _changeModeCount);
				MyParticle.Play();
				_leaking = true;
				
				WaitManager.Instance.Wait(ColliderActiveDelay, new WaitManager.waitDelegate(enablHitCollider), ++_hitColliderEnableCount);
				
				break;
				
			case 3:
				WaitManager.Instance.Wait(WaitAfterLeak, new WaitManager.waitDelegate(changeMode), _changeModeCount);
				MyParticle.Stop();
				_leaking = HitCollider.enabled = false;
				break;
				
			}
		}
	}
	
	private void enablHitCollider(int count)
	{
		if(enabled && count == _hitColliderEnableCount) HitCollider.enabled = true;
	}
	
	public override void OnPauseResume (bool e)
	{
		base.OnPauseResume (e);
		
		if(e)
		{
			// Particles are only resumed or paused during a leak phase, so stopped particles stay
			// stopped.
			if(_leaking) MyParticle.Play();
		}
		else
		{
			if(_leaking) MyParticle.Pause();
		}
	}
	
	
	private void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag(GameSceneManager.Instance.FarAreaTag))
		{
			enabled = true;
			
			// With the cycle above, game time 27 and PhaseDelta 0 give 7, past t3, so mode 3 is
			// set and changeMode runs in 3 s to start phase 0.
			float timeToUse = (GameSceneManager.Instance.GameTime + PhaseDelta)%_totalTime;
			
			// The phase already in progress plays no effects; they begin with the next phase.
			if(timeToUse > _t3)
			{
				_modeId = 3;
				WaitManager.Instance.Wait(_totalTime-timeToUse, new WaitManager.waitDelegate(changeMode), _changeModeCount);
			}
			else if(timeToUse > _t2)
			{
				_modeId = 2;
				WaitManager.Instance.Wait(_t3 - timeToUse, new WaitManager.waitDelegate(changeMode), _changeModeCount);
			}
			else if(timeToUse > _t1)
			{
				_modeId = 1;
				WaitManager.Instance.Wait(_t2 - timeToUse, new WaitManager.waitDelegate(changeMode), _changeModeCount);
			}
			else
			{
				_modeId = 0;
				WaitManager.Instance.Wait(_t1 - timeToUse, new WaitManager.waitDelegate(changeMode), _changeModeCount);
			}
		}
	}
	
	private void OnTriggerExit(Collider c)
	{
		if(c.CompareTag(GameSceneManager.Instance.FarAreaTag))
		{
			enabled = HitCollider.enabled = _leaking = false;
			MyParticle.Stop();
		}
	}
}
