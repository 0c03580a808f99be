/*
 * Keeps one background object alive across scene loads, exposes it statically and hands its
 * GameObject to MainManager at start.
 */
using UnityEngine;

public class BackgroundScene : MonoBehaviour {
	private static BackgroundScene _reference = null;

	public static BackgroundScene Instance {
		get { return _reference; }
	}
		
	void Awake () {
		_reference = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		MainManager.Instance.BackgroundObject = gameObject;
	}

	public ElementsPool MyElementsPool;
}
