/*
 * An enemy that leaps up from below, then falls back while turning over. When it reaches the
 * Reseter on the way down, it hides and schedules its next leap through WaitManager. SetEnable
 * switches this cycle on or off. _waitCount and _fireCount match only for the newest scheduled
 * launch, so older callbacks do nothing. It moves only vertically and turns to face the player at
 * each launch.
 */
using UnityEngine;

public class FishEnemy : Enemy , IEnableObject  {
	 
	public float RotateSpeed;
	public float Delay;
	public float FirstDelay;
	public float G_ForFish;
	public Transform Reseter , ParentTransform;
	
	private bool _isInArea , _firstFire;
	private int _waitCount , _fireCount;
	private Collider _collider;
	private float _rot;
	
	void IEnableObject.SetEnable (bool isEnable)
	{
		SetEnable (isEnable);
	}
	private void SetEnable(bool isEnable){
		_collider.enabled =_isInArea = _firstFire = isEnable;
		setActiveAll(isEnable);
		setDir(_mainCharacterTransform.position.x > _transform.position.x);
	}
	
	protected override void Start()
	{
		base.Start();
		_collider = collider;
		_speed.x = 0f;
		// 0.5·Speed²/G_ForFish is the peak height of a leap at Speed. For example, Speed 10 and
		// G_ForFish 20 give 2.5 above DownRestrictValue, minus the collider height.
		ParentTransform.position = new Vector3(ParentTransform.position.x , 0.5f *Speed*Speed / G_ForFish + GameSceneManager.Instance.DownRestrictValue - _collider.bounds.size.y , ParentTransform.position.z);
		_resetPosition = _transform.position;
		Reseter.position = new Vector3(Reseter.position.x, GameSceneManager.Instance.DownRestrictValue - Reseter.GetComponent<BoxCollider>().size.y / 2f - _collider.bounds.size.y, Reseter.position.z);
	}
	protected override void ResetMe ()
	{
		base.ResetMe ();
		_isInArea = _firstFire = false;
		_waitCount = _fireCount = 0;
		_collider.enabled = true; //for refiring
		_rot = _speed.x = 0f;
		_transform.rotation = Quaternion.identity;
		_transform.position = _resetPosition;
		ParentTransform.gameObject.SetActiveRecursively (false);
		ParentTransform.gameObject.SetActiveRecursively (true);
	}

	protected override void Update () {
		if (!_dead) {
			_speed.y -= G_ForFish * Time.deltaTime;
			// The fish turns over only while it descends, stopping once _rot reaches 180 degrees,
			// and it rotates in the direction it faces.
			if (_speed.y < 0f && _rot < 180f) {
				_spr.DoAnim("fall");
				_rot += RotateSpeed * Time.deltaTime;
				_transform.rotation = Quaternion.Euler(0f , 0f , (_right ? -_rot : _rot));
			}
		}
		// The base Update adds its own gravity only after death, then moves the fish.
		base.Update ();
	}
	
	protected override void OnTriggerEnter(Collider c)
	{
		if (!_dead && enabled) {
			if (c.CompareTag(GameSceneManager.Instance.ObstacleTag)) {
				Die(false , c.transform.position);
			} else if (c.CompareTag(GameSceneManager.Instance.ReseterTag)) {
				// Only a descending fish fires, so a launch passing the Reseter on the way up does
				// nothing.
				if(_speed.y < 0f){
					Firing();
				}
			}
		}
	}
	private void Firing(){
		// The fish stays hidden, with its collider off, until fire switches both back on.
		_collider.enabled = false;
		_spr.PlayAnim("bite");
		setActiveAll(false);
		_rot = 0f;
		_transform.rotation = Quaternion.identity;
		waitThenFire();
	}
	
	protected override void OnTriggerExit(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.ViewAreaTag) && _dead) {
			_gameObject.SetActiveRecursively(false);
		} 
	}
	private void waitThenFire(){
		// The launch speed is set here but takes effect only when fire re-enables Update.
		_speed.y = Speed;
		++_waitCount;
		if (_firstFire) {
			_firstFire = false;
			WaitManager.Instance.Wait(FirstDelay , fire);
		} else {
			WaitManager.Instance.Wait(Delay, fire);
		}
	}
	
	private void fire(int count){
		++_fireCount;
		// Only the callback for the newest wait fires, and only while the fish is in its area.
		if (_fireCount == _waitCount && _isInArea) {
			WaitManager.Instance.Wait (0.25f, playAudio);//delayed sound
			_collider.enabled = true;
			setActiveAll(true);
			setDir(_mainCharacterTransform.position.x > _transform.position.x);
		}
	}

	private void playAudio(int count){
		SoundManager.Instance.PlaySFX (25, 1f, _transform);
	}
	
	public override void Die(bool jumpDie , Vector3 otherPos){
		_transform.rotation = Quaternion.identity;
		base.Die(jumpDie, otherPos);
	}

	public override bool OnUpHit (Vector3 characterPos)
	{
		if (_speed.y < 0f) {
			// A falling fish dies from a stomp and returns false; a rising fish returns true.
			Die(true , characterPos);
			return false;
		}
		return true;
	}
}
