/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class Scene : MonoBehaviour {
	void Start () {
	}
		
	void Update () {
	}
}
