/*
 * Drives the worm boss fight as a chain of numbered actions. startAction plays one action, usually
 * sending every part along an animation from a start position with a camera shake and a sound. It
 * then asks WaitManager to call it again with the next id after the action's duration. Ids 90 to
 * 93 are decision points that pick the next move from hurt state, remaining life, chance and the
 * character's side of HorinoztalCenter. OnUpHit costs one life, updates the life bar and starts a
 * blink. A Reset game state restarts the fight.
 */
using UnityEngine;

public class WormBoss : PauseableObject
{
	public WormPartHitObject[] PartsArr;
	public PackedSprite[] AllSprArr;
	
	public int MaxLife;
	public float WormZ;
	
	/// <summary>
	/// Indexed directly by action id, so entries up to 23 are read; Start sets every z to WormZ.
	/// </summary>
	public Vector3[] WormStartPosArr;
	/// <summary>
	/// Part i starts its move PartsTimeOffset * i after the head, so the body trails behind it.
	/// </summary>
	public float PartsTimeOffset;
	
	public float StartWaitDuration;
    public float HorinoztalCenter;
	
	public float DelayBetweenAttacks;
	public float ShakeAmount;
	
	/// <summary>
	/// Alpha of the blink colour; blinking alternates it with opaque white.
	/// </summary>
	public float HurtBlinkValue;
	public float BlinkDuration;
	private bool _blinking = false;
	
	private PackedSprite _headSpr;
	
	/// <summary>
	/// Ring of four move slots. moveWorm fills one slot, and the parts read it later by index,
	/// after their delays. Each action therefore advances to the next slot instead of overwriting
	/// data that a trailing part has yet to read.
	/// </summary>
	private int _lastFreeMoveDataIndex;
	private WormBossMoveData[] _moveDatasArr;
	
	private Color _mainColor = Color.white;
	private Color _blinkColor;
	
	private int _curLife;
	private int _blinkCount;
	
	private float _wormGoOutDuration;
	
	private bool _isHurt;
	public bool IsHurt
	{
		get
		{
			return _isHurt;
		}
	}
	
	public WormBossMoveData[] MoveDatasArr
	{
		get
		{
			return _moveDatasArr;
		}
	}
	
	/// <summary>
	/// Flip-flop across the 7, 8, 9, 10 loop. Starting false, 8 goes to 9, and 10 then goes to 91,
	/// so a hurt worm runs both side moves once before reaching 91.
	/// </summary>
	private bool _isPlayedBothAngryAnim;
	
	private Transform _characterTransform;
	
	protected override void Start()
	{
		base.Start();
		
		_headSpr = PartsArr[0].GetComponent<PackedSprite>();
		
		_curLife = MaxLife;
		LevelGUI.Instance.UpdateBossLifeBar(1.0f);
		
		// Time until the last part starts moving: 5 parts with an offset of 0.1 give 0.4.
		_wormGoOutDuration = (PartsArr.Length - 1) * PartsTimeOffset;
		
		_characterTransform = MainCharacter.Instance.transform;
		
		_moveDatasArr = new WormBossMoveData[4];
		
		_blinkColor = _mainColor;
		_blinkColor.a = HurtBlinkValue;
		
		for (int i = 0; i < WormStartPosArr.Length; i++)
		{
			WormStartPosArr[i].z = WormZ;
		}
		
		WaitManager.Instance.Wait(StartWaitDuration, startAction, 0);
	}
	
	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		
		switch (state)
		{
			case GameState.Reset:
			{
				resetMe();
				break;
			}
		}
	}
	
	private void resetMe()
	{
		_isHurt = _isPlayedBothAngryAnim = _blinking = false;
		_blinkCount = 0;
		
		for (int i = 0; i < AllSprArr.Length; i++)
		{
			AllSprArr[i].SetColor(_mainColor);
		}
		
		_curLife = MaxLife;
		LevelGUI.Instance.UpdateBossLifeBar(1.0f);

		// Rewind, Sample and Stop leave each clip posed at its first frame; the part's parent is
		// then parked at x -1000 until a move places it.
		for (int i = 0; i < PartsArr.Length; i++)
		{
			PartsArr[i].MyAnimation.Rewind();
			PartsArr[i].MyAnimation.Sample();
			PartsArr[i].MyAnimation.Stop();
			PartsArr[i].ParentTr.position = new Vector3(-1000.0f, 0.0f, 0.0f);
		}
		
		WaitManager.Instance.Wait(StartWaitDuration, startAction, 0);
	}
	
	public bool OnUpHit()
	{
		// The hit particle appears halfway between the character and the last part.
		GameSceneManager.Instance.PlayHitParticle((_characterTransform.position + PartsArr[PartsArr.Length - 1].PublicTransform.position) / 2.0f);
		
		_isHurt = true;
		
		_curLife--;
		// With MaxLife 6, the first hit leaves 5 lives and shows 5/6 of the bar.
		LevelGUI.Instance.UpdateBossLifeBar(_curLife / (float)MaxLife);
		
		SoundManager.Instance.PlaySFX(68);
		
		StartBlink();
		
		return false;
	}
	
	private void moveWorm(string moveAnimName, Vector3 startPos, out float actionDuration)
	{
		_moveDatasArr[_lastFreeMoveDataIndex].MoveAnimName = moveAnimName;
		_moveDatasArr[_lastFreeMoveDataIndex].StartPos = startPos;
		
		// The action's length is the head clip's length; callers add _wormGoOutDuration when the
		// action must also wait for the last part.
		actionDuration = PartsArr[0].MyAnimation[_moveDatasArr[_lastFreeMoveDataIndex].MoveAnimName].length;
		
		for (int i = 0; i < PartsArr.Length; i++)
		{
			// Only the slot index is passed, so each part reads the slot's data when its own delay
			// ends.
			WaitManager.Instance.Wait(PartsTimeOffset * i, PartsArr[i].Move, _lastFreeMoveDataIndex);
		}
	}
	
	private void IncreaseFreeMoveDataIndex()
	{
		if (_lastFreeMoveDataIndex < _moveDatasArr.Length - 1)
		{
			_lastFreeMoveDataIndex++;
		}
		else
		{
			_lastFreeMoveDataIndex = 0;
		}
	}

	public void StartBlink()
	{
		_blinking = true;
		
		blinkColorChange(_blinkCount);
	}
	
	public void StopBlink()
	{
		_blinking = false;
		
		for (int i = 0; i < AllSprArr.Length; i++)
		{
			AllSprArr[i].SetColor(_mainColor);
		}
	}
	
	/// <summary>
	/// Each step runs only while blinking and when its count matches _blinkCount; it then bumps the
	/// count and schedules the next step. A StartBlink during a blink runs count N at once, so the
	/// old pending callback for N finds N+1 and stops. Odd counts show white, even counts the blink
	/// colour.
	/// </summary>
	private void blinkColorChange(int count)
	{
		if (_blinking && count == _blinkCount)
		{
			for (int i = 0; i < AllSprArr.Length; i++)
			{
				AllSprArr[i].SetColor((count % 2 == 1) ? _mainColor : _blinkColor);
			}
			
			WaitManager.Instance.Wait(BlinkDuration, blinkColorChange, ++_blinkCount);
		}
	}
	
	private int moveBaseOnLife()
	{
		// Uses integer half, so with MaxLife 5 the late moves start at 2 lives. The late moves are
		// 12 or 18; earlier moves depend on the character's side, and each pair is picked at even
		// odds.
		if (_curLife <= MaxLife / 2)
		{
			return (Random.value < 0.5f) ? 12 : 18;
		}
		else
		{
			if (_characterTransform.position.x < HorinoztalCenter)
			{
				return (Random.value < 0.5f) ? 3 : 4;
			}
			else
			{
				return (Random.value < 0.5f) ? 5 : 6;
			}
		}
	}
	
	private void startAction(int actionId)
	{
		// Zero life is acted on only at these ids, so a running move finishes first. At that point
		// the level ends unless the character is dead, and no further action is scheduled.
		if ((_curLife <= 0) &&
			(actionId == 7 || actionId == 9 || actionId == 90 || actionId == 91))
		{
			if (!MainCharacter.Instance.IsDead)
			{
				GameSceneManager.Instance.EndLevel();
			}
			
			return;
		}
		
		// Advances the slot before any move, so the previous action's slot stays intact for parts
		// still waiting.
		IncreaseFreeMoveDataIndex();
		
		switch (actionId)
		{
			// 90 follows each attack. If OnUpHit set _isHurt, the hurt head goes to side move 7 or
			// 9 by the character's side; otherwise it bites and picks a new attack.
			case 90:
			{
				if (_isHurt)
				{
					_headSpr.PlayAnim("hurt");
					actionId = (_characterTransform.position.x < HorinoztalCenter) ? 7 : 9;
				}
				else
				{
					_headSpr.PlayAnim("bite");
					actionId = moveBaseOnLife();
				}
				
				break;
			}
			
			// 91 ends a hurt sequence: it clears hurt and blink, bites, and picks a new attack.
			case 91:
			{
				_headSpr.PlayAnim("bite");
						
				_isHurt = false;
				StopBlink();
				
				actionId = moveBaseOnLife();
						
				break;
			}
			
			// 92 and 93 follow the late moves 12 and 18, choosing a follow-up by the character's
			// side.
			case 92:
			{
				actionId = (_characterTransform.position.x < HorinoztalCenter) ? 14 : 15;
				
				break;
			}
				
			case 93:
			{
				actionId = (_characterTransform.position.x < HorinoztalCenter) ? 21 : 20;
				
				break;
			}
		}
		
		float actionDuration;
		int nextActionId;
		
		switch (actionId)
		{
			// Intro: shakes and waits DelayBetweenAttacks, then runs the first attack, 1.
			case 0:
			{
				actionDuration = DelayBetweenAttacks;
				
				CameraController.Instance.Shake(ShakeAmount, 3.0f);
							
				SoundManager.Instance.PlaySFX(65);
				
				nextActionId = 1;
				
				break;
			}
			
			case 1:
			{
				_headSpr.PlayAnim("bite");
				
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_a", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
						
				SoundManager.Instance.PlaySFX(65);
				
				nextActionId = 90;
				
				break;
			}

			// 3 to 6 are the early attacks: 3 and 5 use WormMove_a with the head set left, and 4
			// and 6 use WormMove_b set right, each from its own start position.
			case 3:
			{
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_a", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
				
				SoundManager.Instance.PlaySFX(65);

				nextActionId = 90;
				
				break;
			}
				
			case 4:
			{
				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_b", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
						
				SoundManager.Instance.PlaySFX(65);
				
				nextActionId = 90;
				
				break;
			}
				
			case 5:
			{
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_a", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
						
				SoundManager.Instance.PlaySFX(65);
				
				nextActionId = 90;
				
				break;
			}
				
			case 6:
			{
				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_b", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
						
				SoundManager.Instance.PlaySFX(65);
				
				nextActionId = 90;
				
				break;
			}

			// 7 and 9 also end the hurt state and blink; they wait only for the head clip, so 8 or
			// 10 starts as soon as the head finishes.
			case 7:
			{
				_isHurt = false;
				StopBlink();

				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_c", WormStartPosArr[actionId], out actionDuration);
				
				nextActionId = 8;

				break;
			}
				
			case 8:
			{
				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_d", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
				
				SoundManager.Instance.PlaySFX(66);

				nextActionId = (_isPlayedBothAngryAnim) ? 91 : 9;
				_isPlayedBothAngryAnim = !_isPlayedBothAngryAnim;
				break;
			}
				
			case 9:
			{
				_isHurt = false;
				StopBlink();

				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_e", WormStartPosArr[actionId], out actionDuration);
				
				nextActionId = 10;
				
				break;
			}

			case 10:
			{
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_f", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
				
				SoundManager.Instance.PlaySFX(66);

				nextActionId = (_isPlayedBothAngryAnim) ? 91 : 7;
				_isPlayedBothAngryAnim = !_isPlayedBothAngryAnim;
				break;
			}

			// 12 and 18 wait only for the head's clip before their decision point, 92 or 93.
			case 12:
			{
				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_g", WormStartPosArr[actionId], out actionDuration);
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
						
				SoundManager.Instance.PlaySFX(65);
				
				nextActionId = 92;
				
				break;
			}

			case 14:
			{
				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_h", WormStartPosArr[actionId], out actionDuration);
				
				nextActionId = 16;
				
				break;
			}

			case 15:
			{
				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_i", WormStartPosArr[actionId], out actionDuration);
				
				nextActionId = 17;
				
				break;
			}

			case 16:
			{
				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_j", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
				
				SoundManager.Instance.PlaySFX(66);

				nextActionId = 90;
				
				break;
			}

			case 17:
			{
				PartsArr[0].SetDir(true);
				
				moveWorm("WormMove_j", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
				
				SoundManager.Instance.PlaySFX(66);

				nextActionId = 90;
				
				break;
			}

			case 18:
			{
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_k", WormStartPosArr[actionId], out actionDuration);
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
						
				SoundManager.Instance.PlaySFX(65);
				
				nextActionId = 93;
				
				break;
			}

			case 20:
			{
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_l", WormStartPosArr[actionId], out actionDuration);
				
				nextActionId = 22;
				
				break;
			}

			case 21:
			{
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_m", WormStartPosArr[actionId], out actionDuration);
				
				nextActionId = 23;
				
				break;
			}

			case 22:
			{
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_n", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
				
				SoundManager.Instance.PlaySFX(66);

				nextActionId = 90;
				
				break;
			}

			case 23:
			{
				PartsArr[0].SetDir(false);
				
				moveWorm("WormMove_n", WormStartPosArr[actionId], out actionDuration);
				actionDuration += _wormGoOutDuration;
				CameraController.Instance.Shake(ShakeAmount, 2.0f);
				
				SoundManager.Instance.PlaySFX(66);

				nextActionId = 90;
				
				break;
			}

			default:
			{
				actionDuration = -1.0f;
				nextActionId = -1;
				
				Debug.LogError("wrong actionId: " + actionId);
				
				break;
			}
		}
		
		// Apart from Start and resetMe, this is the only call that schedules startAction.
		WaitManager.Instance.Wait(actionDuration, startAction, nextActionId);
	}
}
