using UnityEngine;

/// <summary>
/// Trigger that enables its targets (IEnableObject) when the hero enters and disables them when he
/// leaves.
/// </summary>
public class Enabler : MonoBehaviour
{
	public GameObject[] TargetsArr;

	private IEnableObject[] _targetsArr;

	private void Awake()
	{
		_targetsArr = new IEnableObject[TargetsArr.Length];
		for (int i = 0; i < TargetsArr.Length; i++)
		{
			//We should not use GetComponent<IEnableObject>() in .Net 2.0
			_targetsArr[i] = TargetsArr[i].GetComponent(typeof(IEnableObject)) as IEnableObject;
		}
	}

	#region - On Trigger Enter / Exit -
	private void OnTriggerEnter(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.MainCharacterTag))
		{
			for (int i = 0; i < _targetsArr.Length; i++)
			{
				_targetsArr[i].SetEnable(true);
			}
		}
	}

	private void OnTriggerExit(Collider c)
	{
		if (c.CompareTag(GameSceneManager.Instance.MainCharacterTag))
		{
			for (int i = 0; i < _targetsArr.Length; i++)
			{
				_targetsArr[i].SetEnable(false);
			}
		}
	}
	#endregion
}
