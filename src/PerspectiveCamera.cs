/*
 * Makes its camera sort transparent objects by depth along the view direction rather than by
 * distance from the camera.
 */
using UnityEngine;

public class PerspectiveCamera : MonoBehaviour {
	void Awake () {
		GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
	}
}
