using UnityEngine;

/// <summary>
/// A pooled element: setting Free to true hides it and hands it back to its pool; Ready puts it to
/// use again.
/// </summary>
public class Fish : PauseableObject
{
	private bool _free;
	private GameObject _gameObject;
	private Transform _transform;
	private Collider _collider;

	public bool Free
	{
		get { return _free; }
		set
		{
			_free = value;
			_gameObject.SetActiveRecursively(!value);
		}
	}

	protected virtual void Awake()
	{
		_gameObject = gameObject;
		_transform = transform;
		_collider = collider;
	}

	/// <summary>
	/// Places the element at the position arg[0] with the rotation arg[1]; elements that move
	/// override it with their own arguments.
	/// </summary>
	public virtual Collider Ready(params object[] arg)
	{
		_transform.position = (Vector3)arg[0];
		_transform.rotation = (Quaternion)arg[1];
		return _collider;
	}
}
