/*
 * Spins the object about its z axis while a matching fade runs. StartFadeSimpleEvent stores the
 * group's data. Update, enabled by FadeBase only for that fade's Duration, turns the object by
 * Speed degrees per second, and the angle reached stays when the fade ends.
 */
using UnityEngine;

[System.Serializable]
public class RotateByFadeData : FadeData
{
    public float Speed;
}

public class RotateByFade : FadeBase
{
	public RotateByFadeData[] RotateByFadeDataArr;
	
	#region internal transform

	private Transform _transform;
	
	public override void Start()
	{
		base.Start();
		
		_transform = transform;
	}

	#endregion
	
	private float _fadeSpeed;
	private float _currentSize;

	private RotateByFadeData _rotateByFadeData;

	protected override void StartFadeSimpleEvent(FadeData fadeData)
	{
		_rotateByFadeData = (RotateByFadeData)fadeData;
	}
	
	private void Update()
	{
        _transform.Rotate(new Vector3(0.0f, 0.0f, _rotateByFadeData.Speed * Time.deltaTime));
	}

	public override void OnFadeFinished()
	{
		base.OnFadeFinished();
	}

	protected override FadeData SearchDataGroups(FadeGroups fadeGroup)
	{
        foreach (RotateByFadeData rotateByFadeData in RotateByFadeDataArr)
		{
			if (fadeGroup == rotateByFadeData.MyFadeGroup)
			{
                return rotateByFadeData;
			}
		}

		return null;
	}
}
