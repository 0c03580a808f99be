using UnityEngine;

/// <summary>
/// A slider: dragging moves the Knob (a child without collider) along the slider's collider, and
/// the knob's place there is SliderValue, 0 at the left end and 1 at the right end.
/// </summary>
public class UI_Slider : UI_BaseClass
{
	public Transform Knob;
	
	public float SliderValue
	{
		get
		{
			return (Knob.position.x - collider.bounds.min.x) / collider.bounds.size.x;
		}
		set
		{
			Vector3 pos = Knob.position;
			pos.x = collider.bounds.min.x + value * collider.bounds.size.x;
			Knob.position = pos;
		}
	}
	
	#region - OnMouse / Touch Simple Event -
	protected override void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent)
	{
		// The knob moves before UI_Manager reads the value
		if (mouseOrTouchEvent.type == MouseOrTouchType.drag)
			SliderValue = Mathf.Max(0, Mathf.Min(1, (mouseOrTouchEvent.pos.x - collider.bounds.min.x) / collider.bounds.size.x));
		
		UI_Manager.Instance.ReceiveMouseTouchEvent(this, mouseOrTouchEvent);
	}
	#endregion
}
