/*
 * Moves the object to EndPosition with an overshoot-and-settle bounce over the fade's Duration.
 * StartFadeSimpleEvent derives two accelerations from the offset. Update integrates speed each
 * frame, using the first acceleration until 80% of Duration and the second after it.
 * OnFadeFinished then snaps the object to the exact end position.
 */
using UnityEngine;

[System.Serializable]
public class MoveToData : FadeData
{
    public Vector2 EndPosition;
}

public class MoveToFade : FadeBase
{
	public MoveToData[] MoveToDataArr;

	#region internal transform

	private Transform _transform;
	
	public override void Start()
	{
		base.Start();
		
		_transform = transform;
	}

	#endregion
	
	private MoveToData _moveToData;
	
	private float _bounceTime;
	
	private Vector2 _acc;
	private Vector2 _bounceAcc;
	private Vector2 _speed;
	
	private Vector2 _tVector2;
	private Vector3 _endPosition;
	
	private bool _firstBounce;
	
	private float _bounceTimeRatio = 0.8f;
	private float _bounceDistanceRatio = 0.9f;

	protected override void StartFadeSimpleEvent(FadeData fadeData)
	{
		_moveToData = (MoveToData)fadeData;
		_endPosition = _moveToData.EndPosition;
		_endPosition.z = _transform.localPosition.z;
	
		_tVector2.x = _moveToData.EndPosition.x - _transform.localPosition.x;
		_tVector2.y = _moveToData.EndPosition.y - _transform.localPosition.y;
		
		// Covers 90% of the offset from rest in 80% of Duration. With an offset of 10 and a
		// Duration of 1, acc is 28.125, and the object reaches 9 units at speed 22.5.
		_acc = 2.0f * _bounceDistanceRatio * _tVector2 / (_moveToData.Duration * _moveToData.Duration * _bounceTimeRatio * _bounceTimeRatio);
		// Chosen so the last 20% of the time covers the last 10% of the distance. Here it is -175,
		// so speed 22.5 falls to -12.5, peaking near 10.45 before coming back to 10.
		_bounceAcc = 2.0f * _acc * _bounceTimeRatio *
						((1.0f - _bounceDistanceRatio) / _bounceDistanceRatio * (0.5f * _bounceTimeRatio) + (_bounceTimeRatio - 1.0f)) /
						((1.0f - _bounceTimeRatio) * (1.0f - _bounceTimeRatio));
		_speed = CoreManager.Vector2Zero;
		
		_bounceTime = Time.time + _bounceTimeRatio * _moveToData.Duration;
		_firstBounce = true;
	}
	
	private void Update()
	{
		_transform.Translate(_speed.x * Time.deltaTime, _speed.y * Time.deltaTime, 0.0f);
		
		if (Time.time > _bounceTime)
		{
			if (_firstBounce)
			{
				_firstBounce = false;
			}
			else
			{
				_speed += _bounceAcc * Time.deltaTime;
			}
		}
		else
		{
			_speed += _acc * Time.deltaTime;
		}
	}

	public override void OnFadeFinished()
	{
		base.OnFadeFinished();
		
		_transform.localPosition = _endPosition;
	}

	protected override FadeData SearchDataGroups(FadeGroups fadeGroup)
	{
        foreach (MoveToData moveToData in MoveToDataArr)
		{
			if (fadeGroup == moveToData.MyFadeGroup)
			{
				return moveToData;
			}
		}

		return null;
	}
}
