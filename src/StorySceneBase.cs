/*
 * Base for timed panel stories. Start prepares music, camera and panels, then runs the subclass's
 * iShowStory, which calls OnEnd when it finishes; SkipStory calls OnEnd early.
 */
using System.Collections;
using UnityEngine;

public abstract class StorySceneBase : MonoBehaviour
{
    public int MusicId;
    public Effect[] PannelsArr;

    protected float _fadeDuration = 0.5f;
    protected float _shortDelay = 0.5f;
    protected float _longDelay = 2;

    /// <summary>
    /// Stays -1 until iShowStory selects a panel.
    /// </summary>
    protected int _curPannel = -1;

    protected Vector3 _leftOffset = new Vector3(-32, 0, 0);
    protected Vector3 _rightOffset = new Vector3(32, 0, 0);
    protected Vector3 _upOffset = new Vector3(0, 32, 0);
    protected Vector3 _downOffset = new Vector3(0, -32, 0);

    protected bool _skipped;

    protected Transform[] _pannelsTrArr;

    public virtual void Start()
    {
        MainManager.Instance.IsComeFromGameScene = true;

        SoundManager.Instance.PlayMusic(MusicId);

        InputManager.Instance.InputCamera = Camera.mainCamera;
        // Scales the orthographic size so the visible width becomes 1136 world units; a visible
        // width of 568 doubles the size.
        Camera.main.orthographicSize *= (1136f / (Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)) - Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0))).x);

        if (MainManager.Instance.LoadedBackSceneId < 0)
            MainManager.Instance.LoadBackScene(BackScnenNames.Ice);

        _pannelsTrArr = new Transform[PannelsArr.Length];
        for (int i = 0; i < PannelsArr.Length; i++)
        {
            PannelsArr[i].StopFade(false);
            _pannelsTrArr[i] = PannelsArr[i].transform;
        }
        StartCoroutine(iShowStory());
    }

    public abstract IEnumerator iShowStory();
    protected abstract void OnEnd();

    /// <summary>
    /// OnEnd runs before _skipped is set, so its guard does not block it. The coroutine keeps
    /// running, and its final OnEnd returns early.
    /// </summary>
    public void SkipStory()
    {
        OnEnd();
        _skipped = true;
    }
}
