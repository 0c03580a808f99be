// Replacement of the sprite package (SpriteManager): SpriteBase plays the sprite's named frame animations with time.
using System.Collections.Generic;
using UnityEngine;

public class SpriteBase : SpriteRoot
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);
	public delegate void AnimFrameDelegate(SpriteBase sprite, int frame);

	public int defaultAnim;
	// Set by the layout (PackedSprite.AddAnim); index = order added.
	public List<UVAnimation> animations = new List<UVAnimation>();

	private UVAnimation _cur;
	private bool _animating;
	private float _frameTime;
	private AnimCompleteDelegate _animComplete;
	private AnimFrameDelegate _animFrame;

	public int CurAnimIndex => _cur.index;

	public UVAnimation GetCurAnim() { return _cur; }

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { _animComplete = del; }
	public void SetAnimFrameDelegate(AnimFrameDelegate del) { _animFrame = del; }

	// Plays the default animation, unless one was played before the sprite started.
	public override void Start()
	{
		if (Started) return;
		base.Start();
		if (_cur.name == null) PlayAnim(defaultAnim);
	}

	// Starts the animation from its first frame.
	public void PlayAnim(int index)
	{
		if (index >= animations.Count) return;
		_cur = animations[index];
		_frameTime = 0f;
		_animating = true;
		setFrame(0);
	}

	public void PlayAnim(string name)
	{
		int index = animations.FindIndex(a => a.name == name);
		if (index >= 0) PlayAnim(index);
	}

	// Plays the animation unless it is already playing.
	public void DoAnim(string name)
	{
		if (!_animating || _cur.name != name) PlayAnim(name);
	}

	public void PauseAnim() { _animating = false; }

	public void SetCurFrame(int index) { _cur.curFrame = index; }

	// Frames advance at the animation's frame rate; a looping one wraps, another stops on its last frame and calls the complete delegate.
	protected void Update()
	{
		if (!_animating) return;
		_frameTime += Time.deltaTime;
		while (_animating && _cur.framerate > 0f && _frameTime >= 1f / _cur.framerate)
		{
			_frameTime -= 1f / _cur.framerate;
			if (_cur.curFrame + 1 < _cur.frameCount || _cur.loop)
				setFrame((_cur.curFrame + 1) % _cur.frameCount);
			else
			{
				_animating = false;
				_animComplete?.Invoke(this);
			}
		}
	}

	private void setFrame(int frame)
	{
		_cur.curFrame = frame;
		_animFrame?.Invoke(this, frame);
	}
}

// A named frame animation; a value, so a cloned sprite keeps its own current frame.
public struct UVAnimation
{
	public string name;
	public int index, frameCount;
	public float framerate;
	public bool loop;
	internal int curFrame;

	public int GetCurPosition() { return curFrame; }
}
