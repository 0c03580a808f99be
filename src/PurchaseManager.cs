using UnityEngine;

// An Instance of this class must be created in the first scene of game
public class PurchaseManager : MonoBehaviour {
	
	// Singleton Instance
	private static PurchaseManager _reference = null;
	
	/// <summary>
	/// Null until the object wakes, so it must exist in the first scene.
	/// </summary>
	public static PurchaseManager Instance
	{
		get
		{
			return _reference;
		}
	}
	
	// Editor
	public bool IsFullVersion;
	private string _isGunUnlockedString = "isGunUnlocked";
	
	public bool GunUnlocked
	{
		get
		{
			// Any nonzero stored value counts as unlocked.
			return PlayerPrefs.GetInt(_isGunUnlockedString,0)==0? false : true;
		}
		set
		{
			PlayerPrefs.SetInt(_isGunUnlockedString, value? 1 : 0);
		}
	}
	
	
	// set singleton and check purchase state
	void Awake () 
	{	
		_reference = this;
		// Outside the full version the saved gun unlock is cleared on every start.
		if(!IsFullVersion)
			GunUnlocked = false;
	}
}
