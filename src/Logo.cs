/*
 * Runs the startup splash: fades the logo in, loads the main menu additively behind it, keeps it
 * shown at least MinimumLogoDuration, then authenticates and fades to the menu.
 */
using UnityEngine;
using System.Collections;

public class Logo : MonoBehaviour
{
	public float MinimumLogoDuration;
	float _logoEndTime;

	void Start()
	{
		StartCoroutine (loadMainMenu ());
	}

    IEnumerator loadMainMenu()
    {   
        yield return StartCoroutine (FadeManager.Instance.IFade (FadeGroups.logoIn));
        // The minimum starts after the fade-in, so loading time counts toward it and only any
        // remainder is waited.
        _logoEndTime = Time.time + MinimumLogoDuration;
		yield return Application.LoadLevelAdditiveAsync ("MainMenu");
        if (_logoEndTime - Time.time > 0) yield return new WaitForSeconds (_logoEndTime - Time.time);
		SocialManager.Instance.AuthenticateLocalUser();
        yield return StartCoroutine (FadeManager.Instance.IFade (FadeGroups.logoOut));
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine (FadeManager.Instance.IFade (FadeGroups.logoSplashOut, FadeGroups.mainMenuIn));
    }
}
