using UnityEngine;
using System.Collections;

/// <summary> Must have collider to work with the UI_Manager script </summary>
[RequireComponent(typeof(Collider))]
public abstract class UI_BaseClass : MonoBehaviour
{
    public int Id, SecondId;
	
	private Collider _collider;
	private bool _cancel = false;
	private MouseOrTouchEvent _cancelEvent = new MouseOrTouchEvent();
    public bool Enable = true;
	
    #region - Abstract Functions / Because Child Must Have This Function -
    /// <summary> Event that received only in case of this object and when it on the screen </summary>
    protected abstract void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent);
    #endregion
    
    #region - Start / OnDestroy -
    protected virtual void Start()
	{
		// Cached so each broadcast event is matched by reference against the hit collider.
		_collider = collider;
		
		InputManager.Instance.OnMouseOrTouchEvent += OnMouseOrTouchEvent;
	}
	
	private void OnDestroy()
	{
		InputManager.Instance.OnMouseOrTouchEvent -= OnMouseOrTouchEvent;
	}
	#endregion
	
	#region - On Mouse / Touch Event -
	private void OnMouseOrTouchEvent(Collider hitCollider, MouseOrTouchEvent mouseOrTouchEvent)
	{
		if (Enable && hitCollider == _collider)
		{
			// General event of Child class
			OnMouseOrTouchSimpleEvent(mouseOrTouchEvent);
			
			// _cancel flips once per hit and again in the check one frame later. The check sees
			// true only if no newer hit flipped it back in between. So a down or drag that is not
			// followed by another hit on this collider gets a synthesized remove.
			_cancel = !_cancel;
			_cancelEvent.type = mouseOrTouchEvent.type;
			_cancelEvent.pos = mouseOrTouchEvent.pos;
			_cancelEvent.mouseOrTouchIndex = mouseOrTouchEvent.mouseOrTouchIndex;
			StartCoroutine(checkCancel());
		}
	}
	#endregion
	
	#region - Check Cancel -
	private IEnumerator checkCancel()
	{
		// Wait one frame so a following hit on this collider can cancel the pending remove.
		yield return null;
		
		if (_cancel)	// Cancel event if move pointer from button
		{
			if (_cancelEvent.type == MouseOrTouchType.down || _cancelEvent.type == MouseOrTouchType.drag)
			{
				_cancelEvent.type = MouseOrTouchType.remove;
				OnMouseOrTouchSimpleEvent(_cancelEvent);
			}
		}
		
		_cancel = !_cancel;
	}
    #endregion
}
