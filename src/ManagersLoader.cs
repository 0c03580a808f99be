/*
 * Creates the managers prefab, kept across scene loads, when no MainManager exists.
 */
using UnityEngine;

public class ManagersLoader : MonoBehaviour
{
	public GameObject ManagersPrefab;
	
	void Awake()
	{
		if(!MainManager.Instance)
			DontDestroyOnLoad(Instantiate(ManagersPrefab));
	}
}
