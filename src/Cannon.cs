/*
 * Turns a cannon barrel toward the main character unless Fixed and, while inside the view area,
 * fires pooled cannonballs every Delay seconds. Entering the view area bumps _enableCount and
 * schedules fire through WaitManager; each fire reschedules itself with the same count, so
 * re-entering starts a new chain and older chains stop at the count check. Each shot plays a kick
 * animation that moves the barrel for KickDuration and then returns it.
 */
using UnityEngine;
using System.Collections;

public class Cannon : PauseableObject
{
	public float BulletSpeed;
	public float Delay;
	public float KickSpeed;
	public float KickBackSpeed;
	public float KickDuration;
	
	public Vector2 RotRatio;
	public Vector3 FireParticleOffset;
	
	public bool Fixed;
	
	public Transform CylinderPivot;
	public Transform Cylinder;
	public Transform  CannonBallPosTr;
	
	private Transform _mainCharacterTransform;
	private GameObject _gameObject;
	
	private float _rot;
	
	private Vector2 _pos;
	
	private bool _showKickAnimation;
	private bool _kick;
	private bool _activatedOnce;
	private Vector3 _cylinderPos;
	
	private int _enableCount;
	
	protected override void Start ()
	{
		base.Start();
		
		_mainCharacterTransform = MainCharacter.Instance.transform;
		_gameObject = gameObject;
		
		_pos = CylinderPivot.position;
		
		_cylinderPos = Cylinder.localPosition;
		
		_rot = CylinderPivot.rotation.eulerAngles.z;
		
		enabled = false;
	}
	
	public override void onGameState (GameState state)
	{
		base.onGameState (state);
		if(state == GameState.Reset && _activatedOnce)
		{
			reset();
		}
	}
	
	private void reset()
	{
		_showKickAnimation = _kick = enabled = _activatedOnce= false; 
		
		_enableCount = 0;
		
		_gameObject.active = false;
		_gameObject.active = true;
	}
	
	private void Update ()
	{
		if(!Fixed)
		{
			// The angle grows with horizontal distance, scaled more with height: RotRatio (2,
			// 0.1), with the pivot 3 units right of and 10 below the character, gives 3 * (2 + 10
			// * 0.1) = 9 degrees.
			_rot = (_pos.x - _mainCharacterTransform.position.x)*(RotRatio.x  + (_mainCharacterTransform.position.y -_pos.y)*RotRatio.y);
			
			CylinderPivot.rotation = Quaternion.Euler(0,0,_rot);
		}
		
		if(_showKickAnimation)
		{
			if(_kick)
			{
				Cylinder.Translate(0, KickSpeed*Time.deltaTime, 0);
			}
			else
			{
				Cylinder.Translate(0, KickBackSpeed*Time.deltaTime, 0);
				
				// The return ends only once local y passes the rest y, so KickBackSpeed has to
				// move the barrel toward +y.
				if(Cylinder.localPosition.y > _cylinderPos.y)
				{
					_showKickAnimation = false;
				}
			}
		}
	}
	
	private void fire(int count)
	{
		//delay adds fire commands, so check if these were current ones
		if(enabled && count == _enableCount)
		{
			// The integer Range excludes 15, so this is 13 or 14; a negative id retries the other
			// clip.
			int audioIndex = Random.Range(13,15);
			
			int id = SoundManager.Instance.PlaySFX(audioIndex,1, _pos.x);
			
			if(id < 0)
				id = SoundManager.Instance.PlaySFX(audioIndex == 13 ? 14 : 13,1, _pos.x);
			
			SoundManager.Instance.SetSFXPitch(id, Random.Range(0.8f, 1.2f));
			
			GameSceneManager.Instance.PlayCannonFireParticle(CylinderPivot.TransformPoint(FireParticleOffset));
			
			// Velocity points 90 degrees past the barrel angle, so rotation 0 fires straight up.
			GameSceneManager.Instance.CannonballPool.Ready(new  object[]{CannonBallPosTr.position, Mathf.Cos((90+_rot)*Mathf.Deg2Rad)*BulletSpeed, Mathf.Sin((90+_rot)*Mathf.Deg2Rad)*BulletSpeed});
			
			_showKickAnimation = _kick = true;
			
			StartCoroutine(kickBack());
			
			WaitManager.Instance.Wait(Delay, new WaitManager.waitDelegate(fire), _enableCount);
		}
	}
	
	private IEnumerator kickBack()
	{
		if(KickDuration > 0)
			yield return new WaitForSeconds(KickDuration);
		
		_kick = false;
	}
	
	private void OnTriggerEnter(Collider c)
	{
		if(c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
		{	
			_activatedOnce = enabled = true;
			
			Cylinder.localPosition = _cylinderPos;
			_showKickAnimation = false;
			
			++_enableCount;
			
			WaitManager.Instance.Wait(Delay, new WaitManager.waitDelegate(fire), _enableCount);
		}
	}
	
	private void OnTriggerExit(Collider c)
	{
		if(c.CompareTag(GameSceneManager.Instance.ViewAreaTag))
		{
			enabled = false;
		}
	}
}
