using UnityEngine;

/// <summary>
/// Moving platform tagged Elevator: goes at MoveSpeed from where it is placed to EndPoint, then to
/// StartPoint and back, turning at each. The hero lands on it through LastTrMaxY and rides it as a
/// child of PublicTransform.
/// </summary>
public class Elevator : PauseableObject
{
	public Vector3 StartPoint, EndPoint;
	public float MoveSpeed;

	private Transform _transform;
	private Collider _collider;
	private Vector3 _speed;
	private float _lastTrMaxY;
	private bool _toEnd = true;

	public Vector3 Speed
	{
		get { return _speed; }
	}

	/// <summary>
	/// The collider's top before this frame's move.
	/// </summary>
	public float LastTrMaxY
	{
		get { return _lastTrMaxY; }
	}

	public Transform PublicTransform
	{
		get { return _transform; }
	}

	void Awake()
	{
		_transform = transform;
		_collider = collider;
		_lastTrMaxY = _collider.bounds.max.y;
	}

	void Update()
	{
		_lastTrMaxY = _collider.bounds.max.y;
		Vector3 tDelta = (_toEnd ? EndPoint : StartPoint) - _transform.position;
		_speed = tDelta.normalized * MoveSpeed;
		if (tDelta.magnitude <= MoveSpeed * Time.deltaTime)
		{
			_transform.Translate(tDelta, Space.World);
			_toEnd = !_toEnd;
		}
		else
		{
			_transform.Translate(_speed * Time.deltaTime, Space.World);
		}
	}
}
