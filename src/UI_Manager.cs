/*
 * Singleton that turns player input into game actions. While the key state is playing, Update
 * reads the arrow, jump, shoot and escape keys into MainCharacter flags. ReceiveMouseTouchEvent,
 * called by UI buttons, dispatches on the button's Id and often its SecondId to move the
 * character, toggle sound, open or close menus through FadeManager, edit the on-screen controls or
 * load a level. SetKeyState switches Update on and off, and pauseGame pairs with the resume
 * coroutine. Menu-open flags and the held control, slider and locked-tap fields carry state from
 * one event to the next.
 */
using UnityEngine;
using System.Collections;

public class UI_Manager : MonoBehaviour
{
    /// <summary>
    /// Update and cancelKeys act only on playing; SetKeyState is the only place this changes.
    /// </summary>
    private KeyStates _keyState = KeyStates.none;
    /// <summary>
    /// Set by the toggle buttons of cases 13 and 15 and cleared by closeOptionsAndSocialMenus;
    /// cases 14 and 16 ignore taps while the matching flag is false.
    /// </summary>
    private bool _isOptionsMenuOpen = false;
	private bool _isSocialMenuOpen = false;
    /// <summary>
    /// Set on the down of a case 19 button and cleared on its release; while it is set, further
    /// downs are ignored, so only one control moves at a time.
    /// </summary>
    private UI_Button _movingControlButton;
	/// <summary>
	/// Held the same way for the case 22 slider, between its down and its release.
	/// </summary>
	private UI_Slider _movingSlider;
	private Transform _tTr;
	private Transform _movingControlButtonTr;
	/// <summary>
	/// Scratch vector reused by the case 19 handler to build positions.
	/// </summary>
	private Vector3 _tVector3;
	/// <summary>
	/// Level id and chapter index last tapped while locked; a second tap on the same locked item
	/// passes the unlock check. Neither is reset after it passes.
	/// </summary>
	private int _prevLevel = -1, _prevChapter = -1;
	
	#region - Singleton -
	/// <summary>
	/// Assigned in Awake without a duplicate check, so Instance returns whichever UI_Manager woke
	/// last.
	/// </summary>
	private static UI_Manager _reference = null;
	/// <summary> Get instance of UI_Manager </summary>
	public static UI_Manager Instance { get { return _reference; } }
	#endregion
	
	#region - Awake / Start -
	void Awake()
	{
		// Save reference of singleton
		_reference = this;		
	}
	
	void Start()
	{
		// Update stays off until SetKeyState moves the key state away from none.
		enabled = false;    // Disable this update function
	}
	#endregion
	
	#region - Update -
	void Update()
	{
		// Only the playing state reads keys; any other non-none state leaves Update with nothing
		// to do.
		switch (_keyState)
		{
			case KeyStates.playing:
			// Key left is pressed
			if (Input.GetKey(KeyCode.LeftArrow))
			{
				// Any movement, jump or shoot input, from keys or buttons, first marks the player
				// as started, which pauseGame and closePauseMenuAndResume check before changing
				// game state.
				if (!GameSceneManager.Instance.PlayerStart)
					GameSceneManager.Instance.PlayerStart = true;
				MainCharacter.Instance.Left = true;
			}
			// Key left is not pressed
			else if (Input.GetKeyUp(KeyCode.LeftArrow))
			{
				// Left is set on each held frame and cleared only on the release frame.
				MainCharacter.Instance.Left = false;
			}
			
			// Key right is pressed
			if (Input.GetKey(KeyCode.RightArrow))
			{
				if (!GameSceneManager.Instance.PlayerStart)
					GameSceneManager.Instance.PlayerStart = true;
				MainCharacter.Instance.Right = true;
			}
			// Key right is not pressed
			else if (Input.GetKeyUp(KeyCode.RightArrow))
			{
				MainCharacter.Instance.Right = false;
			}
			
			// Key jump is pressed
			if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Space))
			{
				if (!GameSceneManager.Instance.PlayerStart)
					GameSceneManager.Instance.PlayerStart = true;
				// On the press frame Jump is set; on every later held frame the next branch clears
				// it and sets JumpHold, so Jump lasts one frame.
				MainCharacter.Instance.Jump = true;
			}
			// Key jump is holding
			else if (Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.Space))
			{
				if (!GameSceneManager.Instance.PlayerStart)
					GameSceneManager.Instance.PlayerStart = true;
				MainCharacter.Instance.JumpHold = true;
				MainCharacter.Instance.Jump = false;
			}
			// Key jump is not pressed
			else if (Input.GetKeyUp(KeyCode.Z) || Input.GetKeyUp(KeyCode.Space))
			{
				MainCharacter.Instance.Jump = MainCharacter.Instance.JumpHold = false;
			}
			// Key escape is pressed
			else if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape sits at the end of the jump chain, so it is read only on frames when
				// neither jump key is pressed, held or released.
				pauseGame();
			}
			
			// Shooting is read only after the gun is unlocked, which case 25 sets. As with Jump,
			// Shoot is true only on the press frame; holding or releasing X clears it.
			if (PurchaseManager.Instance.GunUnlocked)
			{
				// Key shoot is pressed
				if (Input.GetKeyDown(KeyCode.X))
				{
					if (!GameSceneManager.Instance.PlayerStart) GameSceneManager.Instance.PlayerStart = true;
					MainCharacter.Instance.Shoot = true;
				}
				// Key shoot is holding / not pressed
				else if (Input.GetKey(KeyCode.X) || Input.GetKeyUp(KeyCode.X))
				{
					MainCharacter.Instance.Shoot = false;
				}
			}
			break;
		}
	}
	#endregion
	
	#region - Cancel Keys -
	private void cancelKeys()
	{
		switch (_keyState)
		{
		case KeyStates.playing:
			// Clears every movement flag so the character does not keep acting on a key still held
			// when input is switched off. It must run before _keyState becomes none, since the
			// switch reads the current state.
			MainCharacter.Instance.Left = MainCharacter.Instance.Right = MainCharacter.Instance.Jump =
				MainCharacter.Instance.JumpHold = MainCharacter.Instance.Shoot = false;
			break;
		}
	}
	#endregion
	
	#region - Set Key State -
	/// <summary> Set key state </summary>
	public void SetKeyState(KeyStates state)
	{
		// Only none to non-none and non-none to none change anything; a call from one non-none
		// state to another, or from none to none, is ignored.
		if (_keyState == KeyStates.none)
		{
			if (state != KeyStates.none)
			{
				enabled = true;
				_keyState = state;
			}
		}
		else if (state == KeyStates.none)
		{
			// Flags are cleared while the old state is still set, because cancelKeys switches on
			// it.
			cancelKeys();
			_keyState = state;
			enabled = false;
		}
	}
	#endregion
	
	#region - Pause Game -
	private void pauseGame()
	{
		// Key input stops and the movement flags clear before the pause menu fades in.
		Instance.SetKeyState(KeyStates.none);
		LevelGUI.Instance.SetPlayButtonsState(false);
		
		// Game state becomes pause only once the player has started; before that it is left as it
		// was.
		if (GameSceneManager.Instance.PlayerStart)
			CoreManager.Instance.SetState(GameState.pause);
		FadeManager.Instance.Fade(new FadeGroups[]{ FadeGroups.pauseMenuIn });
	}
	#endregion
	
	#region - Close Options And Social Menus -
	private IEnumerator closeOptionsAndSocialMenus()
	{
		// Each open menu fades out in turn and is waited for, so callers that chain after this see
		// both closed before their own fade starts.
		if (_isOptionsMenuOpen)
			yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{ FadeGroups.optionsMenuOut }));
		if (_isSocialMenuOpen)
			yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{ FadeGroups.socialMenuOut }));
		
		_isOptionsMenuOpen = _isSocialMenuOpen = false;
	}
	#endregion
	
	#region - Open Chapter Select Menu -
	private IEnumerator openChapterSelectMenu()
	{
		// Options and social menus finish fading out before the main menu fades out and the
		// chapter menu fades in.
		yield return StartCoroutine(closeOptionsAndSocialMenus());
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{
			FadeGroups.mainMenuOut, FadeGroups.chapterMenuIn
		}));
	}
	#endregion
	
	#region - Open Control Editor -
	private IEnumerator openControlEditor()
	{
		// Same order as openChapterSelectMenu, ending in the control editor.
		yield return StartCoroutine(closeOptionsAndSocialMenus());
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{
			FadeGroups.mainMenuOut, FadeGroups.controlEditorIn
		}));
	}
	#endregion
	
	#region - Open Gun Menu -
	private IEnumerator openGunMenu()
	{
		// Same order again, ending in the gun menu.
		yield return StartCoroutine(closeOptionsAndSocialMenus());
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{
			FadeGroups.mainMenuOut, FadeGroups.gunMenuIn
		}));
	}
	#endregion
	
	#region - Close GameOver Menu And Reset -
	private IEnumerator closeGameOverMenuAndReset()
	{
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{ FadeGroups.gameOverMenuOut }));
		// The reset waits until the game over menu has fully faded out.
		GameSceneManager.Instance.ResetGame();
	}
	#endregion
	
	#region - Close Win Menu And Reset -
	private IEnumerator closeWinMenuAndReset()
	{
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{ FadeGroups.winMenuOut }));
		// Game state is set back to playing before the reset, once the win menu has faded out.
		CoreManager.Instance.SetState(GameState.playing);
		GameSceneManager.Instance.ResetGame();
	}
	#endregion
	
	#region - Close Pause Menu And Resume Game -
	private IEnumerator closePauseMenuAndResume()
	{
		yield return StartCoroutine(FadeManager.Instance.IFade(new FadeGroups[]{ FadeGroups.pauseMenuOut}));
		// Play buttons and key input come back only after the fade, mirroring pauseGame. Game
		// state returns to playing only if the player had started, the same condition pauseGame
		// used to pause.
		LevelGUI.Instance.SetPlayButtonsState(true);
		Instance.SetKeyState(KeyStates.playing);
		
		if (GameSceneManager.Instance.PlayerStart)
			CoreManager.Instance.SetState(GameState.playing);
	}
	#endregion

	#region - OnChange Volume SFX_SEN -
	/// <summary>
	/// Toggles source sounds between volume 0 and 1, treating any positive volume as on.
	/// RelatedObject is active while sound is off, so uObject must carry a UI_Button with
	/// RelatedObject set.
	/// </summary>
	private void onChangeVolumeSFX_SEN(UI_BaseClass uObject)
	{
		// Turn off SFX
		if (SoundManager.Instance.SFX_SENVolume > 0)
		{
			SoundManager.Instance.SFX_SENVolume = 0;
			SoundManager.Instance.StopSEN();
			
			// Turn On OFF-default texture
			uObject.GetComponent<UI_Button>().RelatedObject.SetActiveRecursively(true);
		}
		else	// Turn on SFX
		{
			SoundManager.Instance.SFX_SENVolume = 1;
			
			// Source sounds and music are kept apart: the music handler plays them when music goes
			// off and stops them when it comes on, so here they restart only while music is off.
			if (SoundManager.Instance.MusicVolume == 0)
				SoundManager.Instance.PlaySEN(MainManager.Instance.LoadedBackSceneId);
			
			SoundManager.Instance.PlaySFX(58, 1);
			
			// Turn On ON-default texture
			uObject.GetComponent<UI_Button>().RelatedObject.SetActiveRecursively(false);
		}
	}
	#endregion
	
	#region - OnChange Volume Music -
	/// <summary>
	/// Toggles music between volume 0 and 1 and swaps source sounds in its place. Turning music off
	/// starts them for the loaded background scene; turning it on stops them and plays musicId.
	/// RelatedObject shows the off state as in onChangeVolumeSFX_SEN.
	/// </summary>
	private void onChangeVolumeMusic(int musicId, UI_BaseClass uObject)
	{
		// Turn off music
		if (SoundManager.Instance.MusicVolume > 0)
		{
			SoundManager.Instance.MusicVolume = 0;
			SoundManager.Instance.StopMusic();
			SoundManager.Instance.PlaySEN(MainManager.Instance.LoadedBackSceneId);
			SoundManager.Instance.PlaySFX(59, 1);
			
			// Turn On OFF-default texture
			uObject.GetComponent<UI_Button>().RelatedObject.SetActiveRecursively(true);
		}
		else	// Turn on music
		{
			SoundManager.Instance.MusicVolume = 1;
			SoundManager.Instance.StopSEN();
			SoundManager.Instance.PlayMusic(musicId);
			SoundManager.Instance.PlaySFX(58, 1);
			
			// Turn On ON-default texture
			uObject.GetComponent<UI_Button>().RelatedObject.SetActiveRecursively(false);
		}
	}
	#endregion
	
	#region - Receive Mouse Touch Event -
	/// <summary> Receive mouse / touch event </summary>
	public void ReceiveMouseTouchEvent(UI_BaseClass UI_Object, MouseOrTouchEvent mouseOrTouchEvent)
	{
		// Dispatches on Id, the kind of control, and for shared kinds also on SecondId. Most cases
		// act on only one event type, down or up, so a single tap triggers once. Held controls act
		// on down and drag and release on remove or up.
		switch (UI_Object.Id)
		{
            // Left button
			case 1:
				// Down and drag both hold the direction, so sliding onto the button starts
				// movement; remove is the type UI_BaseClass sends when it cancels a down or drag.
				if (mouseOrTouchEvent.type == MouseOrTouchType.drag || mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					if (!GameSceneManager.Instance.PlayerStart)
						GameSceneManager.Instance.PlayerStart = true;
					MainCharacter.Instance.Left = true;
				}
				else if (mouseOrTouchEvent.type == MouseOrTouchType.remove || mouseOrTouchEvent.type == MouseOrTouchType.up)
				{
					MainCharacter.Instance.Left = false;
				}
				break;
				
            // Right button
			case 2:
				if (mouseOrTouchEvent.type == MouseOrTouchType.drag || mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					if (!GameSceneManager.Instance.PlayerStart)
						GameSceneManager.Instance.PlayerStart = true;
					MainCharacter.Instance.Right = true;
				}
				else if (mouseOrTouchEvent.type == MouseOrTouchType.remove || mouseOrTouchEvent.type == MouseOrTouchType.up)
				{
					MainCharacter.Instance.Right = false;
				}
				break;
				
            // jump button
			case 3:
				// Hold jump button
				if (mouseOrTouchEvent.type == MouseOrTouchType.drag)
				{
					// Drag clears Jump and sets JumpHold, so as with the keyboard, Jump is set by
					// the down event and then replaced by the hold.
					if (!GameSceneManager.Instance.PlayerStart)
						GameSceneManager.Instance.PlayerStart = true;
					MainCharacter.Instance.JumpHold = true;
					MainCharacter.Instance.Jump = false;
				}
				// Jump by press button
				else if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					if (!GameSceneManager.Instance.PlayerStart)
						GameSceneManager.Instance.PlayerStart = true;
					MainCharacter.Instance.Jump = true;
				}
				// Key jump is not pressed
				else if (mouseOrTouchEvent.type == MouseOrTouchType.remove ||
					mouseOrTouchEvent.type == MouseOrTouchType.up)
				{
					MainCharacter.Instance.Jump = MainCharacter.Instance.JumpHold = false;
				}
				break;
				
            // Shoot button
            case 4:
                // down on shoot button
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// Only down fires; drag also clears Shoot, so holding the button does not keep
					// it set.
					if (!GameSceneManager.Instance.PlayerStart)
						GameSceneManager.Instance.PlayerStart = true;
					MainCharacter.Instance.Shoot = true;
				}
				// drag / remove / up on shoot button
				else if (mouseOrTouchEvent.type == MouseOrTouchType.drag ||
					mouseOrTouchEvent.type == MouseOrTouchType.remove ||
					mouseOrTouchEvent.type == MouseOrTouchType.up)
				{
					MainCharacter.Instance.Shoot = false;
				}
				break;
				
            // Restart game
			case 5:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// Resets on down, with no fade or sound.
					GameSceneManager.Instance.ResetGame();
				}
				break;
				
            // Pause, game over and win menu buttons
			case 6:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// SecondId picks the button within the pause, game over and win menus; 4, 7
					// and 9 do nothing here.
					switch (UI_Object.SecondId)
					{
						// Sound SFX_SEN (sources) button
						case 1:
							onChangeVolumeSFX_SEN(UI_Object);
							break;
							
						// Sound music button
						case 2:
							// Music here uses the current level's music id, while the options menu
							// in case 14 uses 0.
							onChangeVolumeMusic(GameSceneManager.Instance.LevelDataObject.MusicId, UI_Object);
							break;
							
						// Resume game button
						case 3:
							SoundManager.Instance.PlaySFX(58, 1);
							StartCoroutine(closePauseMenuAndResume());
							break;
							
						// Check achievements
						case 4:
							break;
							
						// Restart button (GameOver)
						case 5:
							SoundManager.Instance.PlaySFX(58, 1);
							StartCoroutine(closeGameOverMenuAndReset());
							break;
							
						// Next level button (Win menu)
						case 6:
							// Next level goes ahead only when FinishWinMenu returns true; case 8
							// calls the same method and ignores the result.
							if (LevelGUI.Instance.FinishWinMenu())
							{
								SoundManager.Instance.PlaySFX(58, 1);
								StartCoroutine(closeWinMenuAndReset());
							}
							break;
							
						// Share button (Win menu)
						case 7:
							break;
							
						// Skip the score count (Win menu)
						case 8:
							LevelGUI.Instance.FinishWinMenu();
							break;
							
						// Pressed back from pause menu but level finished
						case 9:
							break;
					}
				}
				break;
				
            // Pause button
			case 7:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					pauseGame();
				}
				break;
				
            // Play game button
            case 10:
                if (mouseOrTouchEvent.type == MouseOrTouchType.down)
					{
						SoundManager.Instance.PlaySFX(58, 1);
						// Any open options or social menu is closed before the chapter menu opens.
						StartCoroutine(openChapterSelectMenu());
					}
                break;
				
            // Select level button
            case 11:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					SoundManager.Instance.PlaySFX(59, 1);
					FadeManager.Instance.Fade(new FadeGroups[]{
						FadeGroups.chapterMenuOut, FadeGroups.mainMenuIn
					});
				}
				break;
				
            // Chapter scroller
			case 12:
				// Acts on up, reading the scroller's CurrentItem at release.
				if (mouseOrTouchEvent.type == MouseOrTouchType.up)
				{
					int idx = UI_Object.GetComponent<ItemScroller>().CurrentItem;
					
					// Chapter 0 is always open. Another chapter opens if it exists and its first
					// level, idx * 12 + 1, is unlocked; for idx 2 that checks level 25. A second
					// tap on the same locked chapter also passes.
					if (_prevChapter == idx || idx == 0 || (
						idx < MainManager.Instance.NumberOfChapters &&
						MainManager.Instance.IsLevelUnlocked(idx * 12 + 1)
					))
					{
						SoundManager.Instance.PlaySFX(58, 1);
						// Only indexes 0 to 2 have a fade; any other passing index plays the sound
						// and does nothing else.
						switch (idx)
						{
							// First chapter
							case 0:
								FadeManager.Instance.Fade(new FadeGroups[]{
									FadeGroups.chapterMenuOut, FadeGroups.chapter1In
								});
								break;
								
							// Second chapter
							case 1:
								FadeManager.Instance.Fade(new FadeGroups[]{
									FadeGroups.chapterMenuOut, FadeGroups.chapter2In
								});
								break;
								
							// Third chapter
							case 2:
								FadeManager.Instance.Fade(new FadeGroups[]{
									FadeGroups.chapterMenuOut, FadeGroups.chapter3In
								});
								break;
						}
					}
					else
					{
						_prevChapter = idx;
						SoundManager.Instance.PlaySFX(23, 1);
						// idx is at least 1 here, since idx 0 always passes, so idx - 1 maps
						// chapter 1 to the first entry of ChaptersEffectArr.
						MainMenu.Instance.ChaptersEffectArr[idx-1].StartShake(10, 0.4f);
					}
				}
				break;
				
            // Options button
			case 13:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// The button toggles the options menu and keeps _isOptionsMenuOpen in step
					// with its fade.
					if (_isOptionsMenuOpen)
					{
						SoundManager.Instance.PlaySFX(59, 1);
						
						_isOptionsMenuOpen = false;
						FadeManager.Instance.Fade(new FadeGroups[]{
							FadeGroups.optionsMenuOut
						});
					}
					else
					{
						SoundManager.Instance.PlaySFX(58, 1);
						
						_isOptionsMenuOpen = true;
						FadeManager.Instance.Fade(new FadeGroups[]{
							FadeGroups.optionsMenuIn
						});
					}
				}
				break;
				
            // Options
			case 14:
				// Options items act on up and only while the options menu is open.
				if (mouseOrTouchEvent.type == MouseOrTouchType.up && _isOptionsMenuOpen)
				{
					switch (UI_Object.SecondId)
					{
						// Control editor
						case 0:
							SoundManager.Instance.PlaySFX(58, 1);
							// Control positions are updated, and the controls and visibility
							// slider are set from MainManager.ControlsAlpha, before the editor
							// fades in.
							MainMenu.Instance.UpdateControlInPos();
							MainMenu.Instance.UpdateControlsAlpha(MainManager.Instance.ControlsAlpha);
							MainMenu.Instance.UpdateControlsVisibilitySlider(MainManager.Instance.ControlsAlpha);
							StartCoroutine(openControlEditor());
							break;
						
						// Sound SFX_SEN (sources) button
						case 1:
							onChangeVolumeSFX_SEN(UI_Object);
							break;
							
						// Sound music button
						case 2:
							// Music id 0 is used for this menu, unlike the per-level id in case 6.
							onChangeVolumeMusic(0, UI_Object);
							break;
							
						// Credits button
						case 3:
							SoundManager.Instance.PlaySFX(58, 1);
							Debug.Log("credits!");
					
							break;
					}
				}
				break;
				
            // Social menu button
			case 15:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// Same toggle as the options button, for the social menu.
					if (_isSocialMenuOpen)
					{
						SoundManager.Instance.PlaySFX(59, 1);
						
						_isSocialMenuOpen = false;
						FadeManager.Instance.Fade(new FadeGroups[]{
							FadeGroups.socialMenuOut
						});
					}
					else
					{
						SoundManager.Instance.PlaySFX(58, 1);
						
						_isSocialMenuOpen = true;
						FadeManager.Instance.Fade(new FadeGroups[]{
							FadeGroups.socialMenuIn
						});
					}
				}
				break;
				
            // Social buttons
			case 16:
				// Social items act on up while the social menu is open; the sound plays before
				// SecondId is checked, so unmatched ids still play it.
				if (mouseOrTouchEvent.type == MouseOrTouchType.up && _isSocialMenuOpen)
				{
					SoundManager.Instance.PlaySFX(58, 1);
					switch (UI_Object.SecondId)
					{
						// Facebook button
						case 0:
							Debug.Log("fb");
							break;
							
						// Social leaderboard button
						case 1:
							SocialManager.Instance.ShowLeaderboardUI();
							break;
							
						// Achievements button
						case 2:
							SocialManager.Instance.ShowAchievementUI();
							break;
							
						// Developer site button
						case 3:
							Debug.Log("more games!");
							break;
					}
				}
				break;
				
            // Save control button
			case 17:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					SoundManager.Instance.PlaySFX(59, 1);
					// Control values are handed to MainManager before the editor fades out to the
					// main menu.
					MainMenu.Instance.SendControlValuesToMainManager();
					FadeManager.Instance.Fade(new FadeGroups[]{
						FadeGroups.controlEditorOut, FadeGroups.mainMenuIn
					});
				}
				break;
				
            // Reset control button
			case 18:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					SoundManager.Instance.PlaySFX(58, 1);
					MainMenu.Instance.PutControlsDefaultsValuse();
				}
				break;
				
            // Moving control button
			case 19:
				// Drag scheme for an on-screen control: down grabs it, drag moves it, and any
				// other event on the same button drops it.
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					if (!_movingControlButton)
					{
						// Save reference of moving control
						_movingControlButton = UI_Object as UI_Button;
						// Translate shifts RelatedObject by the button's position minus the
						// pointer's, then the button jumps to the pointer, keeping its z. With the
						// button at x 5 and the pointer at x 3, RelatedObject moves 2 along its
						// own x and the button goes to x 3.
						_movingControlButtonTr = _movingControlButton.transform;
						
						// Ready to get object by touch
						_movingControlButton.RelatedObject.transform.Translate(
							_movingControlButtonTr.position.x - mouseOrTouchEvent.pos.x,
							_movingControlButtonTr.position.y - mouseOrTouchEvent.pos.y,
							0);
						
						// Get the moving control object by touch
						_tVector3 = mouseOrTouchEvent.pos;
						_tVector3.z = _movingControlButtonTr.position.z;
						_movingControlButtonTr.position = _tVector3;
					}
				}
				else if (mouseOrTouchEvent.type == MouseOrTouchType.drag)
				{
					if (_movingControlButton == UI_Object)
					{
						// Only x follows the pointer, so controls slide horizontally.
						_tVector3 = _movingControlButtonTr.position;
						_tVector3.x = mouseOrTouchEvent.pos.x;
						_movingControlButtonTr.position = _tVector3;
					}
				}
				else if (_movingControlButton == UI_Object)
				{
					// On release the button moves to RelatedObject's world x and y, keeping its
					// own z. RelatedObject's local x and y are then reset from
					// CoreManager.Vector3Zero, with its local z kept. Clearing the reference lets
					// a new down grab a control.
					_tTr = _movingControlButton.RelatedObject.transform;
					
					// Mark on z axis the original position
					_tVector3 = _tTr.position;
					_tVector3.z = _movingControlButtonTr.position.z;
					_movingControlButtonTr.position = _tVector3;
					
					// Back to center by local position
					_tVector3 = CoreManager.Vector3Zero;
					_tVector3.z = _tTr.localPosition.z;
					_tTr.localPosition = _tVector3;
					
					_movingControlButton = null;
				}
				break;
				
            // Item scroller
			case 20:
				if (mouseOrTouchEvent.type == MouseOrTouchType.up)
				{
					// Level selection acts on up, using the LevelIcon of the scroller's
					// CurrentItem.
					ItemScroller scroller = UI_Object.GetComponent<ItemScroller>();
					LevelIcon levelIcon = scroller.ItemsArr[scroller.CurrentItem].GetComponent<LevelIcon>();
					
					// Click only if current icon is ready
					if (MainManager.Instance.IsLevelUnlocked(levelIcon.LevelId) ||
						levelIcon.LevelId == _prevLevel)
					{
						// An unlocked level, or a second tap on the same locked one, stops source
						// sounds, stores the level as the main menu focus and loads its scene.
						SoundManager.Instance.StopSEN();
						SoundManager.Instance.PlaySFX(58, 1);
						MainManager.Instance.MainMenuFocusLevel = levelIcon.LevelId;
						MainManager.Instance.LoadScene(levelIcon.LevelName);
					}
					else
					{
						// A first tap on a locked level records it, plays a different sound and
						// shakes the icon; bonus levels also fade the how-to-unlock panel in and
						// out.
						_prevLevel = levelIcon.LevelId;
						SoundManager.Instance.PlaySFX(23, 1);
						levelIcon.MyEffect.StartShake(10, 0.4f);
						
						if (MainManager.Instance.LevelTypesArr[levelIcon.LevelId] == LevelType.Bonus)
						{
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.howUnlockBonusIn, FadeGroups.howUnlockBonusOut
							});
						}
					}
				}
				break;
				
            // Close chapter menu button
			case 21:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					SoundManager.Instance.PlaySFX(59, 1);
					// SecondId here counts chapters from 1, while the chapter scroller's
					// CurrentItem counts from 0.
					switch(UI_Object.SecondId)
					{
						// First chapter
						case 1:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.chapter1Out, FadeGroups.chapterMenuIn
							});
							break;
							
						// Second chapter
						case 2:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.chapter2Out, FadeGroups.chapterMenuIn
							});
							break;
							
						// Third chapter
						case 3:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.chapter3Out, FadeGroups.chapterMenuIn
							});
							break;
					}
				}
				break;
				
			// Control editor visibility slider
			case 22:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// Same grab and release scheme as case 19; while the slider is held, each drag
					// applies SliderValue as the controls' alpha.
					if (!_movingSlider)
					{
						// Save reference of slider
						_movingSlider = UI_Object as UI_Slider;
					}
				}
				else if (mouseOrTouchEvent.type == MouseOrTouchType.drag)
				{
					if (_movingSlider == UI_Object)
					{
						MainMenu.Instance.UpdateControlsAlpha(_movingSlider.SliderValue);
					}
				}
				else if (_movingSlider == UI_Object)
				{
					_movingSlider = null;
				}
				break;
				
			// App store
			case 23:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					SoundManager.Instance.PlaySFX(58, 1);
					Debug.Log("appstore");
				}
				break;
			
			// Select Gun
			case 24:
				// Opens on up, after closing any open options or social menu.
				if (mouseOrTouchEvent.type == MouseOrTouchType.up)
				{
					SoundManager.Instance.PlaySFX(58, 1);
					StartCoroutine(openGunMenu());
				}
				break;
				
			// Close gun menu
			case 25:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// SecondId 0 unlocks the gun, which enables the X key in Update, and disables
					// the gun menu button; other ids just close.
					if (UI_Object.SecondId == 0)
					{
						SoundManager.Instance.PlaySFX(58, 1);
						PurchaseManager.Instance.GunUnlocked = true;
						MainMenu.Instance.GunMenuBtn.SetEnable(false);
					}
					else
					{
						SoundManager.Instance.PlaySFX(59, 1);
					}
					
					// When IsComeFromGameScene is set, it is cleared and the current chapter from
					// ChaptersItemScroller fades in; otherwise the main menu does.
					if (MainManager.Instance.IsComeFromGameScene)
					{
						MainManager.Instance.IsComeFromGameScene = false;
						switch (MainMenu.Instance.ChaptersItemScroller.CurrentItem)
						{
							// First chapter
							case 0:
								FadeManager.Instance.Fade(new FadeGroups[]{
									FadeGroups.gunMenuOut, FadeGroups.chapter1In
								});
								break;
								
							// Second chapter
							case 1:
								FadeManager.Instance.Fade(new FadeGroups[]{
									FadeGroups.gunMenuOut, FadeGroups.chapter2In
								});
								break;
								
							// Third chapter
							case 2:
								FadeManager.Instance.Fade(new FadeGroups[]{
									FadeGroups.gunMenuOut, FadeGroups.chapter3In
								});
								break;
						}
					}
					else	// Main menu
					{
						FadeManager.Instance.Fade(new FadeGroups[]{
							FadeGroups.gunMenuOut, FadeGroups.mainMenuIn
						});
					}
				}
				break;
				
			// Skip story
			case 26:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
                    // The button's own StorySceneBase component performs the skip.
                    UI_Object.GetComponent<StorySceneBase>().SkipStory();
				}
				break;
				
			// Close rate menu
			case 27:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// SecondId 0 marks the game as rated; either choice then continues to the
					// chapter shown by ChaptersItemScroller.
					if (UI_Object.SecondId == 0)	// rate
					{
						SoundManager.Instance.PlaySFX(58, 1);
						
						MainManager.Instance.IsRated = true;
						Debug.Log("open rate menu");
					}
					else
					{
						SoundManager.Instance.PlaySFX(59, 1);
					}
					
					// Continue to chapter
					switch (MainMenu.Instance.ChaptersItemScroller.CurrentItem)
					{
						// First chapter
						case 0:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.rateMenuOut, FadeGroups.chapter1In
							});
							break;
							
						// Second chapter
						case 1:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.rateMenuOut, FadeGroups.chapter2In
							});
							break;
							
						// Third chapter
						case 2:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.rateMenuOut, FadeGroups.chapter3In
							});
							break;
					}
				}
				break;
				
			// Close purchase menu
			case 28:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// Either choice continues to the current chapter, as in case 27.
					if (UI_Object.SecondId == 0)	// View app store
					{
						SoundManager.Instance.PlaySFX(58, 1);
						Debug.Log("appstore");
					}
					else
					{
						SoundManager.Instance.PlaySFX(59, 1);
					}
					
					// Continue to chapter
					switch (MainMenu.Instance.ChaptersItemScroller.CurrentItem)
					{
						// First chapter
						case 0:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.purchaseMenuOut, FadeGroups.chapter1In
							});
							break;
							
						// Second chapter
						case 1:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.purchaseMenuOut, FadeGroups.chapter2In
							});
							break;
							
						// Third chapter
						case 2:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.purchaseMenuOut, FadeGroups.chapter3In
							});
							break;
					}
				}
				break;
				
			// Close item unlocked
			case 29:
				if (mouseOrTouchEvent.type == MouseOrTouchType.down)
				{
					// Continues to the chapter at ChaptersItemScroller.CurrentItem; indexes
					// outside 0 to 2 start no fade.
					SoundManager.Instance.PlaySFX(58, 1);
					
					// Continue to chapter
					switch (MainMenu.Instance.ChaptersItemScroller.CurrentItem)
					{
						// First chapter
						case 0:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.itemUnlockedOut, FadeGroups.chapter1In
							});
							break;
							
						// Second chapter
						case 1:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.itemUnlockedOut, FadeGroups.chapter2In
							});
							break;
							
						// Third chapter
						case 2:
							FadeManager.Instance.Fade(new FadeGroups[]{
								FadeGroups.itemUnlockedOut, FadeGroups.chapter3In
							});
							break;
					}
				}
				break;
		}
	}
    #endregion
}
