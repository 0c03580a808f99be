/*
 * Runs the main menu scene. On Start it hides the purchase, sound and chapter-lock widgets
 * according to saved state, points the chapter scrollers at the focused level and loads the
 * matching background scene. One frame later it picks which menu group to fade in from
 * MainManager's message state. While the menu is up, Update sweeps a perspective camera back and
 * forth and Escape quits. Other menu code drives the control editor: UpdateControlsAlpha and
 * UpdateControlsVisibilitySlider preview opacity, SendControlValuesToMainManager stores the edited
 * layout, and PutControlsDefaultsValuse restores the defaults.
 */
using System.Collections;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Seconds that each intro coroutine waits before fading its group in; zero or a negative value
    /// skips the wait.
    /// </summary>
    public float SplashScreenOutWaitDuration;

    public float PerspectiveCameraSpeed;
    /// <summary>
    /// World x at which the perspective camera turns back; the lower turning point is x = 0.
    /// </summary>
    public float BackgroundEnd;

    public GameObject MainMenuCamera;
    public GameObject EffectsCross;
    public GameObject MusicCross;
    public GameObject ChapterTwoLock;
    public GameObject ChapterThreeLock;
    public GameObject ChapterTwoTitle;
    public GameObject ChapterThreeTitle;

    public Transform PerspectiveCamera;

    public FadeBase AppStoreBtn;
    public FadeBase GunMenuBtn;

    public UI_Slider ControlsVisibilitySlider;

    public string BonusUnlockStr;
    public string GunUnlockStr;
    public string BonusAndGunUnlockStr;
    public TextMesh UnlockText;
    public TextMesh ShadowUnlockText;

    public ItemScroller ChaptersItemScroller;
    public ItemScroller[] ChapterItemsArr;

    public MoveToFade[] ControlButtonsArr;
    public PackedSprite[] ControlButtonsSprArr;

    public Effect[] ChaptersEffectArr;

    /// <summary>
    /// Set in Awake, so Instance is null until a MainMenu has woken and then refers to the most
    /// recently woken one.
    /// </summary>
    private static MainMenu _reference = null;

    public static MainMenu Instance { get { return _reference; } }

    private Transform[] _controlButtonsTrArr;
    /// <summary>
    /// Scratch buffer shared by SendControlValuesToMainManager and PutControlsDefaultsValuse; it
    /// has the same length as ControlButtonsArr and is filled only by those two methods.
    /// </summary>
    private Vector3[] _controlButtonsPosArr;

    private PackedSprite _gunAdDragonSpr;

    /// <summary>
    /// Direction flag for the back-and-forth camera sweep in Update.
    /// </summary>
    private bool _isPerspectiveCameraGoingRight = true;

    void Awake()
    {
        _reference = this;

        // Both arrays match ControlButtonsArr in length, and index i means the same button in
        // them, in MainManager.ButtonPositionsArr and in ButtonsPositionDefaultsArr.
        _controlButtonsTrArr = new Transform[ControlButtonsArr.Length];
        _controlButtonsPosArr = new Vector3[ControlButtonsArr.Length];
        for (int i = 0; i < _controlButtonsTrArr.Length; i++)
            _controlButtonsTrArr[i] = ControlButtonsArr[i].transform;
    }

    void Start()
    {
        // The full version hides the store button, and also hides the gun menu button once the gun
        // is unlocked; without the full version the gun menu button is always hidden.
        if (PurchaseManager.Instance.IsFullVersion)
        {
            AppStoreBtn.SetEnable(false);
            if (PurchaseManager.Instance.GunUnlocked)
                GunMenuBtn.SetEnable(false);
        }
        else
            GunMenuBtn.SetEnable(false);

        // The chapter scrollers are set from the same MainMenuFocusLevel that chooses the
        // background scene below.
        updateItemScrollers();

        // Focus levels 0–11 load the jungle scene, 12–23 ice and 24–35 cave, so focus level 17
        // loads Ice. A focus level of 36 or more loads nothing here and leaves LoadedBackSceneId
        // as it was.
        if (MainManager.Instance.MainMenuFocusLevel < 12)
            MainManager.Instance.LoadBackScene(BackScnenNames.Jungle);
        else if (MainManager.Instance.MainMenuFocusLevel < 24)
            MainManager.Instance.LoadBackScene(BackScnenNames.Ice);
        else if (MainManager.Instance.MainMenuFocusLevel < 36)
            MainManager.Instance.LoadBackScene(BackScnenNames.Cave);

        SoundManager.Instance.PlayMusic(0);
        // A cross marks a muted channel, so it is hidden when that channel's volume is above zero.
        if (SoundManager.Instance.SFX_SENVolume > 0)
            EffectsCross.SetActiveRecursively(false);

        // With music muted, PlaySEN is given LoadedBackSceneId, which LoadBackScene has just set
        // above, so this step has to stay after that call.
        if (SoundManager.Instance.MusicVolume > 0)
            MusicCross.SetActiveRecursively(false);
        else
            SoundManager.Instance.PlaySEN(MainManager.Instance.LoadedBackSceneId);

        // When the menu runs inside the Logo scene, this scene's own camera is switched off.
        if (Application.loadedLevelName == "Logo")
            MainMenuCamera.SetActiveRecursively(false);

        InputManager.Instance.InputCamera = Camera.mainCamera;

        // The menu-message handling is deferred by one frame, so it runs after this Start has
        // finished.
        StartCoroutine(WaitOneFrame());

        // If level 25 is unlocked, both locks are hidden. If only level 13 is unlocked, chapter
        // two's lock is hidden, while chapter three keeps its lock and loses its title. Otherwise
        // both later titles are hidden and both locks stay.
        if (MainManager.Instance.IsLevelUnlocked(25))
        {
            ChapterTwoLock.SetActiveRecursively(false);
            ChapterThreeLock.SetActiveRecursively(false);
        }
        else if (MainManager.Instance.IsLevelUnlocked(13))
        {
            ChapterTwoLock.SetActiveRecursively(false);
            ChapterThreeTitle.SetActiveRecursively(false);
        }
        else
        {
            ChapterTwoTitle.SetActiveRecursively(false);
            ChapterThreeTitle.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Resumes one frame later and hides LevelGUI. Outside the Logo scene it then fades in either
    /// the main menu or, after a game scene, the group that MainManager's message state asks for.
    /// </summary>
    private IEnumerator WaitOneFrame()
    {
        yield return null;

        LevelGUI.Instance.SetActive(false);

        if (Application.loadedLevelName != "Logo")
        {
            if (MainManager.Instance.IsComeFromGameScene)
            {
                // States 1–3 set both unlock text meshes and clear the matching unlock flags so
                // the notice is not shown again. States 4, 5 and 0 clear IsComeFromGameScene,
                // while 1–3 and 6 leave it set. Any other value starts no fade.
                switch (MainManager.Instance.GetMainMenuMessageState())
                {
                    case 1:
                        UnlockText.text = ShadowUnlockText.text = BonusAndGunUnlockStr;
                        StartCoroutine(iItemUnlockedIn());
                        MainManager.Instance.IsBonusUnlocked = MainManager.Instance.IsGunUnlockedByPuzzles = false;
                        break;
                    case 2:
                        UnlockText.text = ShadowUnlockText.text = BonusUnlockStr;
                        StartCoroutine(iItemUnlockedIn());
                        MainManager.Instance.IsBonusUnlocked = false;
                        break;
                    case 3:
                        UnlockText.text = ShadowUnlockText.text = GunUnlockStr;
                        StartCoroutine(iItemUnlockedIn());
                        MainManager.Instance.IsGunUnlockedByPuzzles = false;
                        break;
                    case 4:
                        StartCoroutine(iRateMenuIn());
                        MainManager.Instance.IsComeFromGameScene = false;
                        break;
                    case 5:
                        StartCoroutine(iPurchaseMenuIn());
                        MainManager.Instance.IsComeFromGameScene = false;
                        break;
                    case 6:
                        StartCoroutine(iGunMenuIn());
                        break;
                    case 0:
                        // Reopens the chapter that updateItemScrollers selected during Start.
                        StartCoroutine(iChapterIn(ChaptersItemScroller.CurrentItem));
                        MainManager.Instance.IsComeFromGameScene = false;
                        break;
                }
            }
            else
                StartCoroutine(iMainMenuIn());
        }
    }

    /// <summary>
    /// All the intro coroutines follow this shape: an optional wait, then a single Fade call with
    /// one group.
    /// </summary>
    private IEnumerator iMainMenuIn()
    {
        if (SplashScreenOutWaitDuration > 0)
            yield return new WaitForSeconds(SplashScreenOutWaitDuration);

        FadeManager.Instance.Fade(new FadeGroups[] { FadeGroups.mainMenuIn });
    }

    private IEnumerator iChapterIn(int chapterId)
    {
        if (SplashScreenOutWaitDuration > 0)
            yield return new WaitForSeconds(SplashScreenOutWaitDuration);

        // Only chapter indexes 0–2 have a fade group; any other index waits and then does nothing.
        switch (chapterId)
        {
            case 0:
                FadeManager.Instance.Fade(new FadeGroups[] { FadeGroups.chapter1In });
                break;
            case 1:
                FadeManager.Instance.Fade(new FadeGroups[] { FadeGroups.chapter2In });
                break;
            case 2:
                FadeManager.Instance.Fade(new FadeGroups[] { FadeGroups.chapter3In });
                break;
        }
    }

    private IEnumerator iRateMenuIn()
    {
        if (SplashScreenOutWaitDuration > 0)
            yield return new WaitForSeconds(SplashScreenOutWaitDuration);

        FadeManager.Instance.Fade(new FadeGroups[] { FadeGroups.rateMenuIn });
    }

    private IEnumerator iPurchaseMenuIn()
    {
        if (SplashScreenOutWaitDuration > 0)
            yield return new WaitForSeconds(SplashScreenOutWaitDuration);

        FadeManager.Instance.Fade(new FadeGroups[] { FadeGroups.purchaseMenuIn });
    }

    private IEnumerator iGunMenuIn()
    {
        if (SplashScreenOutWaitDuration > 0)
            yield return new WaitForSeconds(SplashScreenOutWaitDuration);
        FadeManager.Instance.Fade(new FadeGroups[] { FadeGroups.gunMenuIn });
    }

    private IEnumerator iItemUnlockedIn()
    {
        if (SplashScreenOutWaitDuration > 0)
            yield return new WaitForSeconds(SplashScreenOutWaitDuration);

        FadeManager.Instance.Fade(new FadeGroups[] { FadeGroups.itemUnlockedIn });
    }

    /// <summary>
    /// Only buttons whose first move entry belongs to controlEditorIn get a new end position.
    /// Button i takes MainManager.ButtonPositionsArr[i], so that array must be at least as long as
    /// ControlButtonsArr.
    /// </summary>
    public void UpdateControlInPos()
    {
        for (int i = 0; i < ControlButtonsArr.Length; i++)
        {
            if (ControlButtonsArr[i].MoveToDataArr[0].MyFadeGroup == FadeGroups.controlEditorIn)
                ControlButtonsArr[i].MoveToDataArr[0].EndPosition = MainManager.Instance.ButtonPositionsArr[i];
        }
    }

    public void UpdateControlsAlpha(float alpha)
    {
        // Only alpha varies; every control sprite gets the same white tint, so alpha 0.4 gives (1,
        // 1, 1, 0.4).
        Color tmpColor = CoreManager.ColorWhite;
        tmpColor.a = alpha;

        for (int i = 0; i < ControlButtonsSprArr.Length; i++)
            ControlButtonsSprArr[i].SetColor(tmpColor);
    }

    /// <summary>
    /// Sets the slider only; UpdateControlsAlpha has to be called separately to change the sprites.
    /// </summary>
    public void UpdateControlsVisibilitySlider(float alpha)
    {
        ControlsVisibilitySlider.SliderValue = alpha;
    }

    /// <summary>
    /// Copies each button's current world position into the scratch array, then hands that array
    /// and the slider value to MainManager.
    /// </summary>
    public void SendControlValuesToMainManager()
    {
        for (int i = 0; i < ControlButtonsArr.Length; i++)
            _controlButtonsPosArr[i] = _controlButtonsTrArr[i].position;

        MainManager.Instance.ButtonPositionsArr = _controlButtonsPosArr;
        MainManager.Instance.ControlsAlpha = ControlsVisibilitySlider.SliderValue;
    }

    /// <summary>
    /// Resets the slider and the sprite alpha to ControlDefaultAlpha and moves each button to its
    /// default x and y.
    /// </summary>
    public void PutControlsDefaultsValuse()
    {
        ControlsVisibilitySlider.SliderValue = MainManager.Instance.ControlDefaultAlpha;
        UpdateControlsAlpha(MainManager.Instance.ControlDefaultAlpha);

        for (int i = 0; i < _controlButtonsTrArr.Length; i++)
        {
            _controlButtonsPosArr[i] = MainManager.Instance.ButtonsPositionDefaultsArr[i];
            // Keeps the button's current depth, so default (100, 50, 0) with a current z of 5
            // becomes (100, 50, 5).
            _controlButtonsPosArr[i].z = _controlButtonsTrArr[i].position.z;
            _controlButtonsTrArr[i].position = _controlButtonsPosArr[i];
        }
    }

    /// <summary>
    /// Finds the chapter i and item j whose LevelIcon has MainMenuFocusLevel as its LevelId and
    /// selects both. If no icon matches, both scrollers keep their current items. Every item must
    /// carry a LevelIcon component.
    /// </summary>
    private void updateItemScrollers()
    {
        for (int i = 0; i < ChapterItemsArr.Length; i++)
        {
            for (int j = 0; j < ChapterItemsArr[i].ItemsArr.Length; j++)
            {
                if (ChapterItemsArr[i].ItemsArr[j].GetComponent<LevelIcon>().LevelId == MainManager.Instance.MainMenuFocusLevel)
                {
                    ChaptersItemScroller.CurrentItem = i;
                    ChapterItemsArr[i].CurrentItem = j;
                    // Pushing i past the end and then breaking leaves both loops at the first
                    // match.
                    i = ChapterItemsArr.Length;
                    break;
                }
            }
        }
    }

    void Update()
    {
        if (_isPerspectiveCameraGoingRight)
        {
            // Translate moves along the camera's own x axis, while the turn checks read world x.
            // The camera can pass a bound by up to one frame's step before it reverses.
            PerspectiveCamera.Translate(PerspectiveCameraSpeed * Time.deltaTime, 0, 0);
            if (PerspectiveCamera.position.x > BackgroundEnd)
                _isPerspectiveCameraGoingRight = false;
        }
        else
        {
            PerspectiveCamera.Translate(-PerspectiveCameraSpeed * Time.deltaTime, 0, 0);
            if (PerspectiveCamera.position.x < 0)
                _isPerspectiveCameraGoingRight = true;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }
}
