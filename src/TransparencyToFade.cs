/*
 * Fades Sprite's alpha linearly to EndAlpha over Duration, keeping the other colour channels.
 * Update steps a working colour by rate times frame time, and OnFadeFinished applies the exact end
 * colour.
 */
using UnityEngine;

[System.Serializable]
public class TransparencyToData : FadeData
{
	public float EndAlpha;
}

public class TransparencyFade : FadeBase
{
	public TransparencyToData[] TransparencyToDataArr;
	
	public PackedSprite Sprite;
	
	private float _fadeSpeed;
	private Color _endColor;
	private Color _fadingColor;
	
	private TransparencyToData _transparencyToData;

	public override void Start()
	{
		base.Start();
	}

	protected override void StartFadeSimpleEvent(FadeData fadeData)
	{
		_transparencyToData = (TransparencyToData)fadeData;

		// Alpha 1 to 0 over 0.5 s gives -2 per second; the rate uses the alpha at fade start.
		_fadeSpeed = (_transparencyToData.EndAlpha - Sprite.color.a) / _transparencyToData.Duration;
		
		_fadingColor = _endColor = Sprite.color;
		_endColor.a = _transparencyToData.EndAlpha;
	}
	
	private void Update()
	{
		_fadingColor.a += _fadeSpeed * Time.deltaTime;
		Sprite.SetColor(_fadingColor);
	}

	public override void OnFadeFinished()
	{
		base.OnFadeFinished();
		
		Sprite.SetColor(_endColor);
	}

	protected override FadeData SearchDataGroups(FadeGroups fadeGroup)
	{
		foreach (TransparencyToData transparencyToData in TransparencyToDataArr)
		{
			if (fadeGroup == transparencyToData.MyFadeGroup)
			{
				return transparencyToData;
			}
		}

		return null;
	}
}
