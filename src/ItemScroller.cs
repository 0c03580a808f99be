/*
 * Scrolls ScrollObject along the path through the ItemsArr positions, working on one segment
 * between two neighbouring items at a time. Input arrives through OnMouseOrTouchSimpleEvent: a
 * down halts motion, a drag moves the object along the current segment, and an up sets _moveSpeed
 * and enables the component. Update then carries the momentum each frame and calls stopMove once
 * it snaps onto an item. Drag and Update share the same segment-crossing test, the prev/next
 * indices and the direction vector.
 */
using UnityEngine;

public class ItemScroller : UI_BaseClass
{
	public float MoveSpeedDecAcc;

	public float MinSpeed;

	public Transform ScrollObject;

	public Transform[] ItemsArr;

	/// <summary>
	/// Compared against a squared distance: 1000/20 = 50, so a press that strays more than about
	/// 7.07 units from its start stops counting as a tap.
	/// </summary>
	public float ItemSelectSensitive = (1000f / 20f);

	/// <summary>
	/// _prevItemIndex and _nextItemIndex bracket the current segment and always differ by one.
	/// </summary>
	private int _prevItemIndex;

	private int _nextItemIndex;

	private int _lastNextItemIndex;

	private int _currentItem;

	private bool _canItemSelected = true;

	private Transform _transform;

	/// <summary>
	/// Direction from the prev item to the next item in world space, with z zeroed after
	/// normalising.
	/// </summary>
	private Vector3 _normalizedMoveDirVector;

	private Vector3 _lastTouchPosition;

	private Vector3 _secondLastTouchPosition;

	private Vector3 _tVector3;

	private Vector3 _nextFrameDelta;

	private Vector3 _firstTouchPosition;

	/// <summary>
	/// Signed speed along the segment: positive carries the content back toward earlier items,
	/// negative toward later ones.
	/// </summary>
	private float _moveSpeed;

	private float _tFloat;

	private bool _touched;

	public int CurrentItem
	{
		get
		{
			return this._currentItem;
		}
		set
		{
			this._currentItem = value;
			// Index 0 has no earlier neighbour, so it gets segment (0, 1); any later item becomes
			// the far end of (current-1, current).
			if (this._currentItem > 0)
			{
				this._prevItemIndex = this._currentItem - 1;
				this._nextItemIndex = this._currentItem;
			}
			else
			{
				this._prevItemIndex = this._currentItem;
				this._nextItemIndex = this._currentItem + 1;
			}
			this._normalizedMoveDirVector = (this.ItemsArr[this._nextItemIndex].position - this.ItemsArr[this._prevItemIndex].position).normalized;
			this._normalizedMoveDirVector.z = 0f;
			// An item at local (300, 0) puts the object at (-300, 0), and the object keeps its own
			// z.
			this._tVector3 = -this.ItemsArr[this._currentItem].localPosition;
			this._tVector3.z = this.ScrollObject.localPosition.z;
			this.ScrollObject.localPosition = this._tVector3;
		}
	}

	private void Awake()
	{
		this._transform = base.transform;
		this._currentItem = 0;
		this._prevItemIndex = this._currentItem;
		this._nextItemIndex = this._currentItem + 1;
		// Index 1 is read below, so ItemsArr needs at least two entries.
		this._lastNextItemIndex = this.ItemsArr.Length - 1;
		this._normalizedMoveDirVector = (this.ItemsArr[this._nextItemIndex].position - this.ItemsArr[this._prevItemIndex].position).normalized;
		this._normalizedMoveDirVector.z = 0f;
	}

	protected override void Start()
	{
		base.Start();
		// Update runs only after a release has set a speed.
		base.enabled = false;
	}

	private void Update()
	{
		// Speed decays but is held at MinSpeed in size, so motion never dies out between items and
		// ends only on reaching one.
		if (this._moveSpeed > 0f)
		{
			this._moveSpeed -= this.MoveSpeedDecAcc * Time.deltaTime;
			if (this._moveSpeed < this.MinSpeed)
			{
				this._moveSpeed = this.MinSpeed;
			}
		}
		else if (this._moveSpeed < 0f)
		{
			this._moveSpeed += this.MoveSpeedDecAcc * Time.deltaTime;
			if (this._moveSpeed > -this.MinSpeed)
			{
				this._moveSpeed = -this.MinSpeed;
			}
		}
		this._nextFrameDelta = this._normalizedMoveDirVector * this._moveSpeed * Time.deltaTime;
		// A negative projection means this frame's step would carry the next item behind this
		// transform, so the segment has been crossed.
		if (Vector2.Dot(this.ItemsArr[this._nextItemIndex].position - this._transform.position + this._nextFrameDelta, this._normalizedMoveDirVector) < 0f)
		{
			if (this._nextItemIndex < this._lastNextItemIndex)
			{
				this._prevItemIndex = this._nextItemIndex++;
				this._normalizedMoveDirVector = (this.ItemsArr[this._nextItemIndex].position - this.ItemsArr[this._prevItemIndex].position).normalized;
				this._normalizedMoveDirVector.z = 0f;
				this._tVector3 = -this.ItemsArr[this._prevItemIndex].localPosition;
				// Once speed has decayed to the floor, the scroller stops on the item just
				// reached; a faster fling carries on into the new segment.
				if (this._moveSpeed >= -this.MinSpeed)
				{
					this.stopMove();
					this._currentItem = this._prevItemIndex;
				}
			}
			else
			{
				// At the last item the object clamps and stops.
				this._tVector3 = -this.ItemsArr[this._nextItemIndex].localPosition;
				this.stopMove();
				this._currentItem = this._nextItemIndex;
			}
			this._tVector3.z = this.ScrollObject.localPosition.z;
			this.ScrollObject.localPosition = this._tVector3;
		}
		else if (Vector2.Dot(this.ItemsArr[this._prevItemIndex].position - this._transform.position + this._nextFrameDelta, this._normalizedMoveDirVector) > 0f)
		{
			// Mirror case for crossing back over the prev item; at index 0 the object clamps to
			// the first item and stops.
			if (this._prevItemIndex > 0)
			{
				this._nextItemIndex = this._prevItemIndex--;
				this._normalizedMoveDirVector = (this.ItemsArr[this._nextItemIndex].position - this.ItemsArr[this._prevItemIndex].position).normalized;
				this._normalizedMoveDirVector.z = 0f;
				this._tVector3 = -this.ItemsArr[this._nextItemIndex].localPosition;
				if (this._moveSpeed <= this.MinSpeed)
				{
					this.stopMove();
					this._currentItem = this._nextItemIndex;
				}
			}
			else
			{
				this._tVector3 = -this.ItemsArr[this._prevItemIndex].localPosition;
				this.stopMove();
				this._currentItem = this._prevItemIndex;
			}
			this._tVector3.z = this.ScrollObject.localPosition.z;
			this.ScrollObject.localPosition = this._tVector3;
		}
		else
		{
			this.ScrollObject.Translate(this._nextFrameDelta);
		}
	}

	protected override void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent)
	{
		switch (mouseOrTouchEvent.type)
		{
		case MouseOrTouchType.down:
			this._touched = true;
			// A press that catches the scroller moving only halts it and cannot count as a tap.
			this._canItemSelected = (this._moveSpeed == 0f);
			this.stopMove();
			this._firstTouchPosition = (this._lastTouchPosition = (this._secondLastTouchPosition = mouseOrTouchEvent.pos));
			break;
		case MouseOrTouchType.drag:
			if (this._touched)
			{
				// Only the part of the finger movement along the segment is used.
				this._nextFrameDelta = this._normalizedMoveDirVector * Vector2.Dot(this._normalizedMoveDirVector, mouseOrTouchEvent.pos - this._lastTouchPosition);
				if (Vector2.Dot(this.ItemsArr[this._nextItemIndex].position - this._transform.position + this._nextFrameDelta, this._normalizedMoveDirVector) < 0f)
				{
					// A drag uses the same crossing checks as Update, but it never stops on an
					// item; it only moves to the next segment or clamps at either end.
					if (this._nextItemIndex < this._lastNextItemIndex)
					{
						this._prevItemIndex = this._nextItemIndex++;
						this._normalizedMoveDirVector = (this.ItemsArr[this._nextItemIndex].position - this.ItemsArr[this._prevItemIndex].position).normalized;
						this._normalizedMoveDirVector.z = 0f;
						this._tVector3 = -this.ItemsArr[this._prevItemIndex].localPosition;
					}
					else
					{
						this._tVector3 = -this.ItemsArr[this._nextItemIndex].localPosition;
					}
					this._tVector3.z = this.ScrollObject.localPosition.z;
					this.ScrollObject.localPosition = this._tVector3;
				}
				else if (Vector2.Dot(this.ItemsArr[this._prevItemIndex].position - this._transform.position + this._nextFrameDelta, this._normalizedMoveDirVector) > 0f)
				{
					if (this._prevItemIndex > 0)
					{
						this._nextItemIndex = this._prevItemIndex--;
						this._normalizedMoveDirVector = (this.ItemsArr[this._nextItemIndex].position - this.ItemsArr[this._prevItemIndex].position).normalized;
						this._normalizedMoveDirVector.z = 0f;
						this._tVector3 = -this.ItemsArr[this._nextItemIndex].localPosition;
					}
					else
					{
						this._tVector3 = -this.ItemsArr[this._prevItemIndex].localPosition;
					}
					this._tVector3.z = this.ScrollObject.localPosition.z;
					this.ScrollObject.localPosition = this._tVector3;
				}
				else
				{
					this.ScrollObject.Translate(this._nextFrameDelta);
				}
			}
			else
			{
				// A drag with no preceding down starts a press here.
				this._touched = true;
				this._firstTouchPosition = mouseOrTouchEvent.pos;
				this._canItemSelected = true;
			}
			// The release measures the fling over the last two events.
			this._secondLastTouchPosition = this._lastTouchPosition;
			this._lastTouchPosition = mouseOrTouchEvent.pos;
			if (this._canItemSelected && (this._firstTouchPosition - mouseOrTouchEvent.pos).sqrMagnitude > this.ItemSelectSensitive)
			{
				this._canItemSelected = false;
			}
			break;
		case MouseOrTouchType.up:
		case MouseOrTouchType.remove:
			this._tFloat = Vector2.Dot(this._normalizedMoveDirVector, mouseOrTouchEvent.pos - this._secondLastTouchPosition);
			if (this._tFloat != 0f && !this._canItemSelected)
			{
				// For a segment in the XY plane this equals _tFloat / deltaTime; for example, 12
				// units over a 0.016 s frame gives 750.
				this._moveSpeed = (this._normalizedMoveDirVector * this._tFloat).magnitude / Time.deltaTime * Mathf.Sign(this._tFloat);
			}
			else
			{
				// After a tap or with no movement, the content drifts at MinSpeed toward the
				// nearer of prev or next, so Update snaps onto it.
				this._moveSpeed = (((this._transform.position - this.ItemsArr[this._prevItemIndex].position).sqrMagnitude < (this._transform.position - this.ItemsArr[this._nextItemIndex].position).sqrMagnitude) ? this.MinSpeed : (-this.MinSpeed));
			}
			if (this._canItemSelected)
			{
				UI_Manager.Instance.ReceiveMouseTouchEvent(this, mouseOrTouchEvent);
			}
			base.enabled = true;
			this._touched = false;
			break;
		}
	}

	/// <summary>
	/// Ends momentum and switches off Update until the next release.
	/// </summary>
	private void stopMove()
	{
		this._moveSpeed = 0f;
		base.enabled = false;
	}
}
