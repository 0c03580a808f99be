using UnityEngine;

/// <summary>
/// Timed changes of a panel, board or icon: a fade of its PackedSprite's alpha, a move and a shake
/// of its local position, and a size rate that multiplies the scale it woke with. Each runs from
/// its start call for its duration (a duration of 0 ends it on the next frame).
/// </summary>
public class Effect : MonoBehaviour
{
	private Transform _transform;
	private PackedSprite _sprite;
	private Vector3 _scale;
	
	private bool _isFading, _isMoving, _isShaking, _isSizeChanging;
	private float _fadeFrom, _fadeTo, _fadeStartTime, _fadeDuration;
	private Vector3 _moveFrom, _moveTo, _shakeOffset;
	private float _moveStartTime, _moveDuration;
	private float _shakeAmount, _shakeStartTime, _shakeDuration;
	private float _sizeFrom, _sizeTo, _sizeStartTime, _sizeDuration, _sizeCurRate = 1;
	
	/// <summary> The size rate now: 1 is the size the object woke with </summary>
	public float SizeCurRate { get { return _sizeCurRate; } }
	
	#region - Awake -
	void Awake()
	{
		_transform = transform;
		_sprite = GetComponent<PackedSprite>();
		_scale = _transform.localScale;
	}
	#endregion
	
	#region - Fade -
	/// <summary> Fades the sprite's alpha from where it is to 1 (in) or 0 (out) </summary>
	public void StartFade(bool fadeIn, float duration)
	{
		_fadeFrom = _sprite.color.a;
		_fadeTo = fadeIn ? 1 : 0;
		_fadeStartTime = Time.time;
		_fadeDuration = duration;
		_isFading = true;
	}
	
	/// <summary> Stops a fade and shows (alpha 1) or hides (alpha 0) the sprite at once </summary>
	public void StopFade(bool isVisible)
	{
		_isFading = false;
		setAlpha(isVisible ? 1 : 0);
	}
	
	private void setAlpha(float alpha)
	{
		Color color = _sprite.color;
		color.a = alpha;
		_sprite.SetColor(color);
	}
	#endregion
	
	#region - Move -
	public void StartMove(Vector3 from, Vector3 to, float duration)
	{
		_transform.localPosition = from + _shakeOffset;
		StartMoveTo(to, duration);
	}
	
	public void StartMoveTo(Vector3 to, float duration)
	{
		_moveFrom = _transform.localPosition - _shakeOffset;
		_moveTo = to;
		_moveStartTime = Time.time;
		_moveDuration = duration;
		_isMoving = true;
	}
	
	/// <summary> Stops a move and puts the object at position at once </summary>
	public void StopMove(Vector3 position)
	{
		_isMoving = false;
		_transform.localPosition = position;
	}
	#endregion
	
	#region - Shake -
	/// <summary> Shakes around the place by up to amount, less and less until duration ends </summary>
	public void StartShake(float amount, float duration)
	{
		_shakeAmount = amount;
		_shakeStartTime = Time.time;
		_shakeDuration = duration;
		_isShaking = true;
	}
	#endregion
	
	#region - Size Change -
	public void StartSizeChange(float fromRate, float toRate, float duration)
	{
		setSize(fromRate);
		StartSizeChangeTo(toRate, duration);
	}
	
	public void StartSizeChangeTo(float toRate, float duration)
	{
		_sizeFrom = _sizeCurRate;
		_sizeTo = toRate;
		_sizeStartTime = Time.time;
		_sizeDuration = duration;
		_isSizeChanging = true;
	}
	
	/// <summary> Stops a size change and sets the rate at once </summary>
	public void StopSizeChange(float rate)
	{
		_isSizeChanging = false;
		setSize(rate);
	}
	
	private void setSize(float rate)
	{
		_sizeCurRate = rate;
		_transform.localScale = _scale * rate;
	}
	#endregion
	
	#region - Update -
	void Update()
	{
		float t;
		
		if (_isFading)
		{
			t = progress(_fadeStartTime, _fadeDuration);
			setAlpha(_fadeFrom + (_fadeTo - _fadeFrom) * t);
			_isFading = t < 1;
		}
		
		if (_isMoving)
		{
			t = progress(_moveStartTime, _moveDuration);
			_transform.localPosition = _moveFrom + (_moveTo - _moveFrom) * t + _shakeOffset;
			_isMoving = t < 1;
		}
		
		if (_isShaking)
		{
			// Only the change of offset is added, so a move or another script can move it meanwhile;
			// the offset is 0 at the end.
			t = progress(_shakeStartTime, _shakeDuration);
			float amount = _shakeAmount * (1 - t);
			Vector3 offset = new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
			_transform.localPosition += offset - _shakeOffset;
			_shakeOffset = offset;
			_isShaking = t < 1;
		}
		
		if (_isSizeChanging)
		{
			t = progress(_sizeStartTime, _sizeDuration);
			setSize(_sizeFrom + (_sizeTo - _sizeFrom) * t);
			_isSizeChanging = t < 1;
		}
	}
	
	/// <summary> Part done of a timed change: 0 at its start, 1 at its end </summary>
	private float progress(float startTime, float duration)
	{
		return duration > 0 ? Mathf.Min(1, (Time.time - startTime) / duration) : 1;
	}
	#endregion
}
