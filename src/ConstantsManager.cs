/*
 * Holds one constant, the size of one degree in radians.
 */
using UnityEngine;

public static class ConstantsManager
{
	public const float ONE_DEGREE_IN_RADIAN = Mathf.PI / 180f;
}
