using UnityEngine;

/// <summary>
/// Witch boss arena: gives the witch's hit zones and magic their boss.
/// </summary>
public class WitchScene : MonoBehaviour {
	private static WitchScene _reference = null;

	public static WitchScene Instance {
		get { return _reference; }
	}

	void Awake () {
		_reference = this;
	}

	public WitchBoss MyWitchBoss;
}
