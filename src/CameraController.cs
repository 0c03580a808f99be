using UnityEngine;

/// <summary>
/// The level camera: its object holds the main camera and the ViewArea and FarArea triggers. It
/// centres on the hero inside GameSceneManager's left, right and down restrict values; an axis
/// can be frozen at a value instead, and a shake adds a random offset that shrinks to nothing.
/// </summary>
public class CameraController : PauseableObject
{
	private Transform _transform, _characterTr;
	private Vector3 _position;
	private bool _isFreezeX, _isFreezeY;
	private float _freezeX, _freezeY;
	private float _shakeAmount, _shakeDuration, _shakeTimeLeft;
	
	#region - Singleton -
	private static CameraController _reference = null;
	public static CameraController Instance { get { return _reference; } }
	#endregion
	
	/// <summary> Where the camera is, without its shake </summary>
	public Vector3 CameraPosition { get { return _position; } }
	
	#region - Awake -
	void Awake()
	{
		_reference = this;
		_transform = transform;
		_characterTr = MainCharacter.Instance.transform;
		_position = _transform.position;
	}
	#endregion
	
	#region - Update -
	void Update()
	{
		follow();
	}
	
	private void follow()
	{
		Vector2 halfView = CoreManager.Instance.WorldResolution / 2;
		Vector3 characterPos = _characterTr.position;
		
		// The left restrict wins over the right one when the level is narrower than the view
		_position.x = _isFreezeX ? _freezeX : Mathf.Max(GameSceneManager.Instance.LeftRestrictValue + halfView.x,
			Mathf.Min(GameSceneManager.Instance.RightRestrictValue - halfView.x, characterPos.x));
		_position.y = _isFreezeY ? _freezeY : Mathf.Max(GameSceneManager.Instance.DownRestrictValue + halfView.y, characterPos.y);
		
		Vector3 shakeOffset = CoreManager.Vector3Zero;
		if (_shakeTimeLeft > 0)
		{
			_shakeTimeLeft -= Time.deltaTime;
			float amount = _shakeAmount * Mathf.Max(0, _shakeTimeLeft) / _shakeDuration;
			shakeOffset = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
		}
		
		_transform.position = _position + shakeOffset;
	}
	#endregion
	
	#region - Freeze -
	/// <summary> Keeps x where it is; nothing frees it in the level </summary>
	public void FreezeX()
	{
		FreezeAtX(_position.x);
	}
	
	public void FreezeAtX(float x)
	{
		_isFreezeX = true;
		_freezeX = x;
	}
	
	/// <summary> Keeps y where it is, so the hero can fall out of view </summary>
	public void FreezeY()
	{
		FreezeAtY(_position.y);
	}
	
	public void FreezeAtY(float y)
	{
		_isFreezeY = true;
		_freezeY = y;
	}
	
	public void StopFreezeY()
	{
		_isFreezeY = false;
	}
	#endregion
	
	#region - Shake -
	/// <summary> Shakes by up to amount, less and less until duration ends; a new shake replaces the old one </summary>
	public void Shake(float amount, float duration)
	{
		_shakeAmount = amount;
		_shakeDuration = _shakeTimeLeft = duration;
	}
	#endregion
	
	#region - Reset -
	/// <summary> Ends the y freeze and the shake and goes to the hero at once; an x freeze stays </summary>
	public void ResetMe()
	{
		_isFreezeY = false;
		_shakeTimeLeft = 0;
		follow();
	}
	#endregion
}
