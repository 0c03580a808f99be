/*
 * InputManager reuses one instance, filling type and world pos before each event.
 */
using UnityEngine;

public class MouseOrTouchEvent
{
	public MouseOrTouchType type;
	public Vector3 pos;
	public int mouseOrTouchIndex;
}
