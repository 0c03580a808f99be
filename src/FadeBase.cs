/*
 * Plays a component's timed effect when FadeManager raises a fade event for one of its groups.
 * Start subscribes and disables the component. A matching event first widens the shared group
 * duration. A coroutine then waits Delay, enables the component so the subclass Update runs, and
 * calls StartFadeSimpleEvent. After Duration it calls OnFadeFinished, which disables the component
 * again.
 */
using UnityEngine;
using System.Collections;

public class FadeData
{
	public FadeGroups MyFadeGroup;
	public float Duration;
	public float Delay;
}

public abstract class FadeBase : MonoBehaviour
{
	protected float _finishTime;
	
	private bool _isEnable = true;
	
	public virtual void Start()
	{
		FadeManager.Instance.OnFadeEvent += OnFadeEvent;
		enabled = false;
	}

	private void OnDestroy()
	{
		FadeManager.Instance.OnFadeEvent -= OnFadeEvent;
	}

	private void OnFadeEvent(FadeGroups fadeGroup, ref float fadeGruoupDuration)
	{
		FadeData fadeData = SearchDataGroups(fadeGroup);

		if (fadeData != null)
		{
			// The ref value ends as the longest delay plus duration among all listeners: a running
			// total of 1.0 and an entry of 0.5 + 0.8 raise it to 1.3.
			if (fadeGruoupDuration < fadeData.Duration + fadeData.Delay)
			{
				fadeGruoupDuration = fadeData.Duration + fadeData.Delay;
			}
			
			StartCoroutine(iStartFade(fadeData));
		}
	}

	private IEnumerator iStartFade(FadeData fadeData)
	{
		// The flag is read only here, before the delay, so a fade already waiting out its Delay
		// still runs after SetEnable(false).
		if (_isEnable)
		{
			if (fadeData.Delay > 0.0f)
			{
				yield return new WaitForSeconds(fadeData.Delay);
			}
			
			enabled = true;
			
			_finishTime = Time.time + fadeData.Duration;
			
			StartFadeSimpleEvent(fadeData);
			
			StartCoroutine(iOnFadeFinished(fadeData));
		}
		else
		{
			yield break;
		}
	}

	public virtual void OnFadeFinished()
	{
		enabled = false;
	}

	private IEnumerator iOnFadeFinished(FadeData fadeData)
	{
		if (fadeData.Duration > 0.0f)
		{
			yield return new WaitForSeconds(fadeData.Duration);
		}

		OnFadeFinished();
	}

	public void SetEnable(bool e)
	{
		_isEnable = e;
	}

	protected abstract FadeData SearchDataGroups(FadeGroups fadeGroup);

	protected abstract void StartFadeSimpleEvent(FadeData fadeData);
}
