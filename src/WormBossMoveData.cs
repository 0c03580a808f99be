/*
 * Pairs an animation name with a start position, copied by value.
 */
using UnityEngine;

public struct WormBossMoveData
{
	public string MoveAnimName;
	public Vector3 StartPos;
}
