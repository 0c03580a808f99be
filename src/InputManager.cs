using UnityEngine;

/// <summary>
/// Sends the mouse / touch to the collider under the pointer, seen through InputCamera:
/// down on press, drag each frame while held, up on release; pos is in world space. The ray
/// goes from the camera's plane into the view, so the nearest collider the camera sees answers.
/// </summary>
public class InputManager : MonoBehaviour
{
	public Camera InputCamera;
	
	public delegate void MouseOrTouchDelegate(Collider collider, MouseOrTouchEvent mouseOrTouchEvent);
	public event MouseOrTouchDelegate OnMouseOrTouchEvent;
	
	private MouseOrTouchEvent _mouseOrTouchEvent = new MouseOrTouchEvent();
	private RaycastHit _hitInfo;
	private Camera _layoutInputCamera;
	
	#region - Singleton -
	private static InputManager _reference = null;
	public static InputManager Instance { get { return _reference; } }
	
	void Awake()
	{
		_reference = this;
		_layoutInputCamera = InputCamera;
	}
	#endregion
	
	// MainManager switches input off while a scene loads; it comes back once the new scene has
	// loaded, through the layout's camera again (the menus and story scenes set their own in Start).
	void OnLevelWasLoaded(int level)
	{
		InputCamera = _layoutInputCamera;
		enabled = true;
	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
			_mouseOrTouchEvent.type = MouseOrTouchType.down;
		else if (Input.GetMouseButton(0))
			_mouseOrTouchEvent.type = MouseOrTouchType.drag;
		else if (Input.GetMouseButtonUp(0))
			_mouseOrTouchEvent.type = MouseOrTouchType.up;
		else
			return;
		
		Vector3 worldPoint = InputCamera.ScreenToWorldPoint(Input.mousePosition);
		_mouseOrTouchEvent.pos = worldPoint;
		
		if (OnMouseOrTouchEvent != null && Physics.Raycast(worldPoint, Vector3.forward, out _hitInfo, Mathf.Infinity, InputCamera.cullingMask))
			OnMouseOrTouchEvent(_hitInfo.collider, _mouseOrTouchEvent);
	}
}
