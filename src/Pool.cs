using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out copies of one element prefab, making a new copy only when every copy is in use.
/// </summary>
public class Pool : MonoBehaviour
{
	public Fish ElementPrefab;

	private List<Fish> _elementsList = new List<Fish>();

	/// <summary>
	/// Readies a free element with the arguments its own Ready expects and returns its collider.
	/// </summary>
	public Collider Ready(params object[] arg)
	{
		Fish tElement = null;
		for (int i = 0; i < _elementsList.Count && tElement == null; i++)
		{
			if (_elementsList[i].Free)
			{
				tElement = _elementsList[i];
			}
		}
		if (tElement == null)
		{
			tElement = Instantiate(ElementPrefab) as Fish;
			_elementsList.Add(tElement);
		}
		tElement.Free = false;
		return tElement.Ready(arg);
	}
}
