/*
 * Plays the opening story. It unlocks level 1, then shows two pages of panels, bringing one in
 * every two seconds and then fading each page out in a staggered shrink. At the end, a first
 * viewing goes to scene "1" and later viewings go to the main menu.
 */
using System.Collections;
using UnityEngine;

public class StorySceneBegining : StorySceneBase
{
    public override IEnumerator iShowStory()
    {
        // This runs as soon as the coroutine starts, before any wait, so the unlock happens even
        // if the story is skipped later.
        MainManager.Instance.UnlockLevel(1);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 0;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        // The panel slides from 32 units left of its placed position to that position while fading
        // in over 0.5 s. The placed position is read at this moment, so the panel must be at rest
        // when this runs.
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 1;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _upOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 2;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 3;
        // Panel 3 only fades in, with no slide.
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 4;
        // Panel 4 appears at once through StopFade(true) and shakes with strength 16 instead of
        // sliding.
        PannelsArr[_curPannel].StopFade(true);
        PannelsArr[_curPannel].StartShake(16, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        // The first page (panels 0–4) fades out and shrinks from scale 1 to 0.9. Each panel starts
        // 0.5 s after the previous one, so panel 4 starts 2 s after panel 0.
        _curPannel = 0;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 1;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 2;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 3;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 4;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        // The second page uses panels 5–11 with the same entry pattern; panel 10 only fades in.
        _curPannel = 5;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 6;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _upOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 7;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 8;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 9;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _downOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 10;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 11;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        // Panels 5–11 leave in the same staggered way, so panel 11 starts fading 3 s after panel
        // 5.
        _curPannel = 5;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 6;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 7;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 8;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 9;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 10;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 11;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        // Reached only after the full sequence; if the story was skipped, OnEnd returns at once.
        OnEnd();
    }

    protected override void OnEnd()
    {
        if (_skipped)
            return;

        // A negative LastSeenStoryLevel marks the first viewing: it is set to 0 and scene "1"
        // loads. Later viewings return to MainMenu.
        if (MainManager.Instance.LastSeenStoryLevel < 0)
        {
            MainManager.Instance.LastSeenStoryLevel = 0;
            MainManager.Instance.LoadScene("1");
        }
        else
            MainManager.Instance.LoadScene("MainMenu");
    }
}
