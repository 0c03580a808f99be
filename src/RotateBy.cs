/*
 * Spins its transform about local Z at Speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateBy : MonoBehaviour {
	public float Speed;
	private Transform _transform;

	private void Start () {
		_transform = transform;
	}
	
	private void Update () {
		_transform.Rotate(0, 0, Speed * Time.deltaTime);
	}
}
