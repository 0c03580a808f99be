using UnityEngine;
using System.Collections;

/// <summary>
/// Starts fade groups on every listener; each listener raises the duration to its own end.
/// </summary>
public class FadeManager : MonoBehaviour
{
	public delegate void FadeDelegate(FadeGroups fadeGroup, ref float duration);
	public event FadeDelegate OnFadeEvent;
	
	#region - Singleton -
	private static FadeManager _reference = null;
	public static FadeManager Instance { get { return _reference; } }
	
	void Awake()
	{
		_reference = this;
	}
	#endregion
	
	public void Fade(params FadeGroups[] fadeGroups)
	{
		fade(fadeGroups);
	}
	
	/// <summary> Fades the groups and waits until the longest of them has ended. </summary>
	public IEnumerator IFade(params FadeGroups[] fadeGroups)
	{
		yield return new WaitForSeconds(fade(fadeGroups));
	}
	
	private float fade(FadeGroups[] fadeGroups)
	{
		float duration = 0;
		if (OnFadeEvent != null)
			foreach (FadeGroups fadeGroup in fadeGroups)
				OnFadeEvent(fadeGroup, ref duration);
		return duration;
	}
}
