/*
 * Resizes Sprite linearly to the group's EndSize over Duration. StartFadeSimpleEvent computes a
 * per-second rate from the current size, and Update adds rate times frame time. OnFadeFinished
 * sets EndSize exactly, removing any error from the frame steps.
 */
using UnityEngine;

[System.Serializable]
public class SpriteScaleToFadeData : FadeData
{
	public Vector2 EndSize;
}

public class SpriteScaleToFade : FadeBase
{
	public SpriteScaleToFadeData[] SpriteScaleToFadeDataArr;
	
	public PackedSprite Sprite;
	
	private Vector2 _fadeSpeed;
	private Vector2 _currentSize;

	private SpriteScaleToFadeData _spriteScaleToFadeData;

	public override void Start()
	{
		base.Start();
	}

	protected override void StartFadeSimpleEvent(FadeData fadeData)
	{
		_spriteScaleToFadeData = (SpriteScaleToFadeData)fadeData;

		// Width 100 to 200 over 2 s gives 50 per second. A Duration of 0 makes the rate infinite,
		// but iOnFadeFinished then runs without waiting and sets EndSize before any Update.
		_fadeSpeed.x = (_spriteScaleToFadeData.EndSize.x - Sprite.width) / _spriteScaleToFadeData.Duration;
		_fadeSpeed.y = (_spriteScaleToFadeData.EndSize.y - Sprite.height) / _spriteScaleToFadeData.Duration;
		
		_currentSize.x = Sprite.width;
        _currentSize.y = Sprite.height;
	}
	
	private void Update()
	{
		_currentSize += _fadeSpeed * Time.deltaTime;
		Sprite.SetSize(_currentSize.x, _currentSize.y);
	}

	public override void OnFadeFinished()
	{
		base.OnFadeFinished();
		
        Sprite.SetSize(_spriteScaleToFadeData.EndSize.x, _spriteScaleToFadeData.EndSize.y);
	}

	protected override FadeData SearchDataGroups(FadeGroups fadeGroup)
	{
		foreach (SpriteScaleToFadeData spriteScaleToFadeData in SpriteScaleToFadeDataArr)
		{
			if (fadeGroup == spriteScaleToFadeData.MyFadeGroup)
			{
				return spriteScaleToFadeData;
			}
		}

		return null;
	}
}
