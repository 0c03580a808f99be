/*
 * Plays the chapter-one story in three pages of panels, using the same entry and exit patterns as
 * the opening story. Before the third page it fades in a second background layer. Panels enter
 * every two seconds by sliding, a plain fade or a shake, and each page leaves in a staggered fade
 * and shrink. At the end, the first viewing moves on to scene "13" and later viewings go to the
 * main menu.
 */
using System.Collections;
using UnityEngine;

public class StorySceneChapter1 : StorySceneBase
{
    /// <summary>
    /// Background effects that Start hides and that are faded in over two seconds before the third
    /// page.
    /// </summary>
    public Effect[] Back2EffectsArr;

    public override void Start()
    {
        base.Start();

        // base.Start has already started iShowStory, but the coroutine's first wait is two
        // seconds, so these effects are hidden before any panel appears.
        foreach (Effect ef in Back2EffectsArr)
            ef.StopFade(false);
    }

    public override IEnumerator iShowStory()
    {
        // No level is unlocked here, unlike the opening story.
        yield return new WaitForSeconds(_longDelay);

        _curPannel = 0;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 1;
        // Panel 1 appears at once and shakes with strength 16 instead of sliding in.
        PannelsArr[_curPannel].StopFade(true);
        PannelsArr[_curPannel].StartShake(16, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 2;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 3;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 4;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        // Page one (panels 0–4) leaves with each panel fading and shrinking to 0.9 scale, 0.5 s
        // after the one before.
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

        // Page two uses panels 5–9 and enters the same way.
        _curPannel = 5;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 6;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        // The start is 32 units below the placed position, so panel 6 rises into place.
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _downOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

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
        // Panel 9 only fades in, with no slide.
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        // Panels 5–8 fade and shrink with the same 0.5 s stagger.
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
        yield return new WaitForSeconds(_longDelay);

        // The background layer fades in over _longDelay, which is 2 s.
        foreach (Effect ef in Back2EffectsArr)
            ef.StartFade(true, _longDelay);

        // These two waits add up to 2.5 s, so the next panel appears half a second after the
        // background has finished fading in.
        yield return new WaitForSeconds(_shortDelay);

        yield return new WaitForSeconds(_longDelay);

        // Page three uses panels 10–15 with the same slide-in pattern; panel 15 only fades in.
        _curPannel = 10;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 11;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _upOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 12;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _rightOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 13;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _leftOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 14;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);
        PannelsArr[_curPannel].StartMove(_pannelsTrArr[_curPannel].position + _downOffset, _pannelsTrArr[_curPannel].position, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        _curPannel = 15;
        PannelsArr[_curPannel].StartFade(true, _fadeDuration);

        yield return new WaitForSeconds(_longDelay);

        // Page three leaves the same way, with panel 15 starting 2.5 s after panel 10.
        _curPannel = 10;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 11;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 12;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 13;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 14;
        PannelsArr[_curPannel].StartFade(false, _fadeDuration);
        PannelsArr[_curPannel].StartSizeChange(1, 0.9f, _fadeDuration);
        yield return new WaitForSeconds(_shortDelay);
        _curPannel = 15;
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

        // A value below 10 means this story has not been seen yet: the marker is raised to 10 and
        // scene "13" loads. Otherwise the main menu loads.
        if (MainManager.Instance.LastSeenStoryLevel < 10)
        {
            MainManager.Instance.LastSeenStoryLevel = 10;
            MainManager.Instance.LoadScene("13");
        }
        else
            MainManager.Instance.LoadScene("MainMenu");
    }
}
