using UnityEngine;

public class MouseOrTouchEvent
{
	public MouseOrTouchType type;
	public Vector2 pos;
	public int mouseOrTouchIndex;
}
