using UnityEngine;

/// <summary>
/// Worm boss arena: gives the worm's parts their boss.
/// </summary>
public class WormScene : MonoBehaviour {
	private static WormScene _reference = null;

	public static WormScene Instance {
		get { return _reference; }
	}

	void Awake () {
		_reference = this;
	}

	public WormBoss MyWormBoss;
}
