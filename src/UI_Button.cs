/*
 * Forwards every mouse or touch event this button receives to UI_Manager, which acts on its Id and
 * SecondId.
 */
using UnityEngine;

public class UI_Button : UI_BaseClass
{
	public GameObject RelatedObject;
	
    #region - OnMouse / Touch Simple Event -
    protected override void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent)
    {
        UI_Manager.Instance.ReceiveMouseTouchEvent(this, mouseOrTouchEvent);
    }
	#endregion
}
