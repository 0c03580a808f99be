using UnityEngine;

/// <summary>
/// Background fish for FishPlaceHolder: CountPerItem hidden copies of each prefab, made in Awake
/// and kept as children so they live as long as the scene holding the pool. An element's id is its
/// index; the copies of item i are ids i * CountPerItem to (i + 1) * CountPerItem - 1.
/// </summary>
public class ElementsPool : MonoBehaviour
{
	public Fish[] ElementPrefabsArr;	// one prefab for each item id
	public int CountPerItem;

	private Fish[] _elementsArr;

	void Awake()
	{
		Transform tTransform = transform;
		_elementsArr = new Fish[ElementPrefabsArr.Length * CountPerItem];
		for (int i = 0; i < _elementsArr.Length; i++)
		{
			_elementsArr[i] = Instantiate(ElementPrefabsArr[i / CountPerItem]) as Fish;
			_elementsArr[i].transform.parent = tTransform;
			_elementsArr[i].Free = true;
		}
	}

	/// <summary>
	/// Shows a free copy of the item at pos and rot and returns its id, or -1 when every copy of
	/// that item is in use.
	/// </summary>
	public int ReadyElementFish(int itemId, Vector3 pos, Quaternion rot)
	{
		for (int i = itemId * CountPerItem; i < (itemId + 1) * CountPerItem; i++)
		{
			if (_elementsArr[i].Free)
			{
				_elementsArr[i].Free = false;
				_elementsArr[i].Ready(pos, rot);
				return i;
			}
		}
		return -1;
	}

	public void FreeElementFish(int id)
	{
		_elementsArr[id].Free = true;
	}

	public void FreeAll()
	{
		for (int i = 0; i < _elementsArr.Length; i++)
		{
			_elementsArr[i].Free = true;
		}
	}
}
